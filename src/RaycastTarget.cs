using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Deriving from Graphic makes the element a raycast target; with an empty mesh it receives presses
/// without drawing anything.
/// </summary>
public class RaycastTarget : Graphic, IPointerDownHandler {
    public EventTrigger.TriggerEvent OnDown;

    public void OnPointerDown(PointerEventData eventData) {
        Debug.Log("Hit");
        OnDown.Invoke(eventData);
    }

    protected override void OnPopulateMesh(VertexHelper vh) {
        vh.Clear();
    }
}
