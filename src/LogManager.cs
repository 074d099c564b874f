/*
 * Scene singleton offering Add for log text; Awake keeps the first instance as Ins.
 */
using UnityEngine;

public class LogManager : MonoBehaviour
{

    public static LogManager Ins;

    GameObject group;
    GameObject textItem;
    void Awake()
    {
        if (!Ins)
        {
            Ins = this;
        }
    }

    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Add(string info) {

       
    }
}
