/*
 * Removes its own GameObject 0.2 seconds after it starts, so every instance lives only briefly.
 */
using UnityEngine;

public class BoomS : MonoBehaviour
{
    void Start()
    {
        Invoke("Remove",0.2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Remove()
    {
        Destroy(gameObject);
    }
}
