/*
 * Forwards a pointer press on this object to the click UnityEvent, whose handlers are set in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
public class MyButtons : MonoBehaviour, IPointerDownHandler
{
    public UnityEvent click;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        click.Invoke();
    }
}
