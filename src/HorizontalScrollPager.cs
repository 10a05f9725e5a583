/*
 * Snaps a horizontally scrolled content transform to evenly spaced page positions. Build computes
 * one local position per page, each a viewport width further left, and jumps to the selected page.
 * Dragging stops any animation; ending a drag picks the nearest page and sets a flag that
 * FixedUpdate uses to ease the content toward it. PageSelect, PageNext and PagePrev choose pages
 * directly, and OnPageChanged reports the new index. Build must run before any drag end or page
 * call, since it fetches the ScrollRect and fills the position list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class HorizontalScrollPager : MonoBehaviour, IEndDragHandler, IDragHandler
{
	[Tooltip( "Scrollable object" )]
	public Transform content;

	[Tooltip( "Total number of pages" )]
	public int pages = 1;

	[Tooltip( "Build on start" )]
	public bool buildOnStart = true;

	[Tooltip( "Which page to start on" )]
	public int startingPage;

	[Tooltip( "Scroll animation speed" )]
	public float animationSpeed = 10.0f;

	public UnityAction<int> OnPageChanged;

	ScrollRect scrollRect;
	List<Vector3> pagesPositions;
	Vector3 selectedPagePosition;
	bool animationFlag;
	int selectedPage;

	void Start ()
	{
		selectedPage = startingPage;
		
		if( buildOnStart )
		{
			Build();
		}
	}
	
	void FixedUpdate()
	{
		if( animationFlag )
		{
			// Lerping by a fraction of the remaining gap each step gives an ease-out. Within 0.001
			// the position is set exactly and the animation stops.
			content.localPosition = Vector3.Lerp( content.localPosition, selectedPagePosition, animationSpeed * Time.deltaTime );
			
			if( Vector3.Distance( content.localPosition, selectedPagePosition ) < 0.001f )
			{
				animationFlag = false;
				content.localPosition = selectedPagePosition;
			}
		}
	}
	
	public void OnEndDrag( PointerEventData eventData )
	{
		if( scrollRect.horizontal )
		{
			animationFlag = true;
			selectedPagePosition = GetPagePosition( content.localPosition, pagesPositions );
			
			if( OnPageChanged != null )
				OnPageChanged( selectedPage );
		}
	}
	
	public void OnDrag( PointerEventData eventData )
	{
		animationFlag = false;
	}
	
	public void Build()
	{
		scrollRect = GetComponent<ScrollRect>();
		// With inertia off, the content does not keep gliding after release while the snap
		// animation moves it.
		scrollRect.inertia = false;

		pagesPositions = new List<Vector3>();
		Debug.Log( "Build" );
		// Content starts offset left by half this object's sizeDelta width, and that position
		// becomes page 0.
		content.localPosition = new Vector2( -transform.GetComponent<RectTransform>().sizeDelta.x / 2.0f, 0.0f );
		animationFlag = false;
		
		if( pages > 0 )
		{
			Vector3 first = content.localPosition;
			// For example, 3 pages on a 500-wide rect give x positions first, first-500 and
			// first-1000.
			Vector3 last = content.localPosition + Vector3.left * ( ( pages - 1 ) * ((RectTransform)transform).rect.width );
			
			for( int i = 0; i < pages; ++i )
			{
				// With a single page, time stays 0, which avoids dividing by zero.
				float time = pages > 1 ? (float)i / ( pages - 1 ) : 0.0f;
				pagesPositions.Add( Vector3.Lerp( first, last, time ) );
			}
		}
		
		// selectedPage comes from startingPage and indexes the list built above.
		selectedPagePosition = pagesPositions[selectedPage];
		content.localPosition = selectedPagePosition;
	}
	
	/// <summary>
	/// Walks the positions in order while the distance keeps shrinking and stops at the first
	/// increase, counting steps into selectedPage. Because the pages lie on a line, the first
	/// minimum is the nearest page. For example, distances 300, 100, 400 give page 1.
	/// </summary>
	private Vector3 GetPagePosition( Vector3 start, List<Vector3> positions )
	{
		Vector3 nearestPos = Vector3.zero;
		float dist = Mathf.Infinity;
		selectedPage = -1;
		foreach( Vector3 pos in pagesPositions )
		{
			float d = Vector3.Distance( start, pos );
			if( d < dist )
			{
				dist = d;
				nearestPos = pos;
				++selectedPage;
			}
			else
			{
				break;
			}
		}
		return nearestPos;
	}

	/// <summary>
	/// Shared by the public page methods. It starts the animation and notifies listeners but does
	/// not check the index itself.
	/// </summary>
	void PageSet( int index )
	{
		animationFlag = true;
		selectedPagePosition = pagesPositions[index];
		selectedPage = index;
		
		if( OnPageChanged != null )
			OnPageChanged( selectedPage );
	}

	public void PageSelect( int index )
	{
		if( index < 0 || index >= pages )
			return;

		PageSet( index );
	}

	public void PageNext( bool continuousMode = true )
	{
		int next = selectedPage + 1;

		// In continuous mode, stepping past the last page wraps to page 0; otherwise the call does
		// nothing.
		if( next >= pages )
		{
			if( continuousMode )
			{
				next = 0;
			}
			else
			{
				return;
			}
		}
		
		PageSet( next );
	}
	
	public void PagePrev( bool continuousMode = true )
	{
		int prev = selectedPage - 1;
		
		// In continuous mode, stepping before page 0 wraps to the last page; otherwise the call
		// does nothing.
		if( prev < 0 )
		{
			if( continuousMode )
			{
				prev = pages - 1;
			}
			else
			{
				return;
			}
		}
		
		PageSet( prev );
	}
}
