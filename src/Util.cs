using UnityEngine;
using UnityEngine.UI;
/**
 * 工具类
 */
public class Util 
{
    static public float Magnitude(Vector2 point1, Vector2 point2)
    {
        return (point1 - point2).magnitude;
    }
}
