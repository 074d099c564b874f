/*
 * Health bar that sizes a Scrollbar each frame to the parent Mob's life fraction. Example: 30 of
 * 120 gives 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour
{
    public Mob mob;
    public Scrollbar scrollbar;

    // Start is called before the first frame update
    void Start()
    {
        mob = GetComponentInParent<Mob>();
    }

    // Update is called once per frame
    void Update()
    {
        scrollbar.size = mob.life / mob.attrs.lifeMax;
    }

}
