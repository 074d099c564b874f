/*
 * Raycast filter that rejects every point, so UI graphics on this object never catch clicks.
 */
using UnityEngine;

public class UIClickDis : MonoBehaviour,ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
