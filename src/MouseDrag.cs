/*
 * Lets the object be dragged with the mouse. OnMouseDrag moves it to the cursor at its current
 * depth. Clamp then keeps it inside the main camera's view, inset by half its RectTransform size
 * so the whole rectangle stays visible.
 */
using UnityEngine;

public class MouseDrag : MonoBehaviour
{
    void OnMouseDrag()
    {
        Vector3 screenPlanePosition = Camera.main.WorldToScreenPoint(transform.position);
        // Reusing the object's own screen depth makes ScreenToWorldPoint land on the object's
        // plane.
        Vector3 tempMousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPlanePosition.z);
        Vector3 objPosition = Camera.main.ScreenToWorldPoint(tempMousePosition);
        objPosition.z = transform.position.z;
        transform.position = objPosition;
        Clamp();
    }
    void Clamp()
    {
        var asizeDelta = GetComponent<RectTransform>().sizeDelta;
        Vector2 min = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        Vector2 max = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
        min.x += asizeDelta.x / 2;
        min.y += asizeDelta.y / 2;
        max.x -= asizeDelta.x / 2;
        max.y -= asizeDelta.y / 2;
        var pos = transform.position;
        pos.x = Mathf.Clamp(pos.x, min.x, max.x);
        pos.y = Mathf.Clamp(pos.y, min.y, max.y);
        transform.position = pos;
    }
}
