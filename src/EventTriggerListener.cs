using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Takes the pointer clicks on its GameObject and hands them on to onPointerClick.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public System.Action<GameObject, PointerEventData> onPointerClick;

    /// <summary>
    /// The listener on the object, added first where there is none.
    /// </summary>
    public static EventTriggerListener GetListener(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }

        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onPointerClick != null)
        {
            onPointerClick(gameObject, eventData);
        }
    }
}
