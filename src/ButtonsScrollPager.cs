/*
 * Extends the horizontal pager so that a short drag that starts and ends over a button acts as a
 * click on that button instead of a page snap. The first drag event of a gesture records the
 * pointer's world position. On drag end, the distance travelled decides whether the click is
 * forwarded or the base pager's snap runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonsScrollPager : HorizontalScrollPager, IEndDragHandler, IDragHandler
{
	Vector2 startPos;
	float maxDistance = 1.0f;
	bool startDragFlag = false;

	private bool buttonHandle( PointerEventData eventData )
	{
		// Cleared here so the next gesture records a fresh start position.
		startDragFlag = false;

		float distance = Vector2.Distance( startPos,  (Vector2)Camera.main.ScreenToWorldPoint( eventData.position ) );
		
		// Movement under one world unit counts as a tap. For example, ending 0.4 units from the
		// start forwards the click, while 1.5 units lets the pager snap.
		if( distance < maxDistance )
		{
			GameObject selectedObject = eventData.pointerPressRaycast.gameObject;

			if( selectedObject != null )
			{
				// The Button is looked up on the parent of the raycast hit, so the hit object is
				// expected to be a child of the button, such as its label.
				Button btn = selectedObject.transform.parent.GetComponent<Button>();

				if( btn != null )
				{
					btn.OnPointerClick( eventData );
					return true;
				}
			}
		}

		return false;
	}
	
	private void StartDrag( PointerEventData eventData )
	{
		if( !startDragFlag )
		{
			startDragFlag = true;
			startPos = Camera.main.ScreenToWorldPoint( eventData.position );
		}
	}


	public new void OnEndDrag( PointerEventData eventData )
	{
		if( !buttonHandle( eventData ))
		{
			base.OnEndDrag( eventData );
		}
	}
	
	public void OnDrag( PointerEventData eventData )
	{
		StartDrag( eventData );
		base.OnDrag( eventData );
	}
}
