/*
 * Pans the camera by dragging with the right mouse button or with a single touch. Both handlers
 * run every frame and share the drag start fields. Each one rebuilds the camera position from the
 * press point and clamps it to a box centred on the world origin, sized by the range collider.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    Vector3 dragStartPos;
    Vector3 dragMousePos;
    Vector3 newPos;
    public BoxCollider2D range;
    public bool isMoving = false;

    void Start()
    {
        newPos = transform.position;
    }

    void HandleCameraMove()
    {
        isMoving = false;
        if (Input.GetMouseButtonDown(1))
        {
            // The drag is measured from where the camera and pointer were at press time, not frame
            // to frame, so every frame recomputes the position from that one start point.
            dragStartPos = transform.position;
            dragMousePos = Input.mousePosition;
        }
        if (Input.GetMouseButton(1))
        {
            Vector3 pos = Input.mousePosition;

            Vector3 p = dragStartPos;

            // Screen pixels map to world units at 0.01 each. Dragging 200 pixels right moves the
            // camera 2 units right, in the same direction as the pointer.
            p.x += (pos - dragMousePos).x * 0.01f;
            p.y += (pos - dragMousePos).y * 0.01f;

            // Each axis is clamped to plus or minus half the collider size; a 20 by 10 size keeps
            // x in -10..10 and y in -5..5. Only size is read, so the collider's offset and
            // transform do not shift this box.
            if (p.x <= -range.size.x / 2)
            {
                p.x = -range.size.x / 2;
            }
            if (p.x >= range.size.x / 2)
            {
                p.x = range.size.x / 2;
            }
            if (p.y <= -range.size.y / 2)
            {
                p.y = -range.size.y / 2;
            }
            if (p.y >= range.size.y / 2)
            {
                p.y = range.size.y / 2;
            }

            transform.position = p;
            isMoving = true;
        }
    }

    void HandleTouchMove()
    {
        // Only a single touch pans; with two or more fingers the camera stays where it is.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                dragStartPos = transform.position;
                dragMousePos = touch.position;
            }
            // Began and Moved are separate phases, so the first frame of a touch only records the
            // start. Stationary frames leave the camera where the last Moved frame put it.
            if (touch.phase == TouchPhase.Moved)
            {
                Vector3 pos = touch.position;

                Vector3 p = dragStartPos;

                p.x += (pos - dragMousePos).x * 0.01f;
                p.y += (pos - dragMousePos).y * 0.01f;

                if (p.x <= -range.size.x / 2)
                {
                    p.x = -range.size.x / 2;
                }
                if (p.x >= range.size.x / 2)
                {
                    p.x = range.size.x / 2;
                }
                if (p.y <= -range.size.y / 2)
                {
                    p.y = -range.size.y / 2;
                }
                if (p.y >= range.size.y / 2)
                {
                    p.y = range.size.y / 2;
                }

                transform.position = p;
                isMoving = true;
            }
        }
    }

    void Update()
    {
        HandleCameraMove();
        HandleTouchMove();
    }
}
