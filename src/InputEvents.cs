/*
 * Relays EventSystem pointer and drag callbacks on this object to delegates that other code can
 * subscribe to. Each callback passes along the event data and the layer name of the object
 * currently hit by the raycast. Handlers are added with SubscribeToInputManager and removed with
 * the matching unsubscribe call. The layer is only worked out when the event has at least one
 * subscriber.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputEvents : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	public System.Action<object, string>	PointerDown;
	public System.Action<object, string>	PointerUp;
	public System.Action<object, string>	BeginDrag;
	public System.Action<object, string>	Drag;
	public System.Action<object, string>	EndDrag;

	/// <summary>
	/// Holds the last computed layer name and is overwritten on every relayed event. The handlers
	/// share it only as a scratch value.
	/// </summary>
	string		layer;

	public void SubscribeToInputManager(System.Action<object, string> onPointerDown = null, 
	                                    System.Action<object, string> onPointerUp = null,
	                                    System.Action<object, string> onBeginDrag = null,
	                                    System.Action<object, string> onDrag = null,
	                                    System.Action<object, string> onEndDrag = null)
	{
		// A null argument leaves that delegate unchanged, because combining a delegate with null
		// has no effect.
		PointerDown += onPointerDown;
		PointerUp += onPointerUp;
		BeginDrag += onBeginDrag;
		Drag += onDrag;
		EndDrag += onEndDrag;
	}

	public void UnSubscribeToInputManager(	System.Action<object, string> onPointerDown = null, 
	                                    System.Action<object, string> onPointerUp = null,
	                                    System.Action<object, string> onBeginDrag = null,
	                                    System.Action<object, string> onDrag = null,
	                                    System.Action<object, string> onEndDrag = null)
	{
		// Removal only works with a delegate equal to one that was added. A newly written lambda
		// with the same body removes nothing.
		PointerDown -= onPointerDown;
		PointerUp -= onPointerUp;
		BeginDrag -= onBeginDrag;
		Drag -= onDrag;
		EndDrag -= onEndDrag;
	}

	#region IPointerDownHandler implementation
	public void OnPointerDown (PointerEventData eventData)
	{
		if (PointerDown != null)
		{
			layer = LayerMask.LayerToName( eventData.pointerCurrentRaycast.gameObject.layer );
			PointerDown(eventData, layer);
		}
	}
	#endregion

	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData)
	{
		if (PointerUp != null)
		{
			// The pointer can be released or dragged over empty space, so an empty string is
			// passed when the raycast hit no object.
			layer = eventData.pointerCurrentRaycast.gameObject != null ? LayerMask.LayerToName( eventData.pointerCurrentRaycast.gameObject.layer ) : string.Empty;
			PointerUp(eventData, layer);
		}
	}
	#endregion

	#region IBeginDragHandler implementation
	public void OnBeginDrag (PointerEventData eventData)
	{
		if (BeginDrag != null)
		{
			layer = LayerMask.LayerToName( eventData.pointerCurrentRaycast.gameObject.layer );
			BeginDrag(eventData, layer);
		}
	}
	#endregion

	#region IDragHandler implementation
	public void OnDrag (PointerEventData eventData)
	{
		if (Drag != null)
		{
			layer = eventData.pointerCurrentRaycast.gameObject != null ? LayerMask.LayerToName( eventData.pointerCurrentRaycast.gameObject.layer ) : string.Empty;
			Drag(eventData, layer);
		}
	}
	#endregion

	#region IEndDragHandler implementation
	public void OnEndDrag (PointerEventData eventData)
	{
		if (EndDrag != null)
		{
			layer = eventData.pointerCurrentRaycast.gameObject != null ? LayerMask.LayerToName( eventData.pointerCurrentRaycast.gameObject.layer ) : string.Empty;
			EndDrag(eventData, layer);
		}
	}
	#endregion
}
