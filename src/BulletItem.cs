/*
 * Homing projectile that steers its velocity toward muBiao on each physics step while follow is
 * set. It counts a hit within 0.1 units and applies -atk through the target's Mob.SetLife. It
 * destroys itself on a hit, when the target is gone, or after 5 seconds at most.
 */
using UnityEngine;

public class BulletItem : MonoBehaviour
{
    protected Rigidbody2D rigidbody2d;
    public float speed = 30f;
    public bool follow;
    public float atk = 1;
    public GameObject muBiao;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
        Init();
    }

    /// <summary>
    /// The first Follow runs here even when follow is false, so a bullet that does not follow keeps
    /// this starting velocity and heading. Subclasses can override this setup.
    /// </summary>
    public virtual void Init()
    {
        Follow();
        Destroy(gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void FixedUpdate()
    {
        if (follow)
        {
            Follow();
        }
    }

    public virtual void Follow()
    {
        // A destroyed target tests false here, and the bullet removes itself shortly after.
        if (!muBiao)
        {
            Destroy(gameObject, 0.1f);
            return;
        }
        Vector2 v = muBiao.transform.position - transform.position;
        rigidbody2d.velocity = v.normalized * speed;
        transform.up = v.normalized;

        if (v.magnitude < 0.1f)
        {
            Hit();
        }
    }

    protected virtual void Hit()
    {
        muBiao.GetComponent<Mob>().SetLife(-atk);
        Destroy(gameObject, 0.01f);
    }

    Vector3 RandomOffset(float maxOffset)
    {
        return new Vector3(Random.Range(-maxOffset, maxOffset), Random.Range(-maxOffset, maxOffset), Random.Range(-maxOffset, maxOffset));
    }
}
