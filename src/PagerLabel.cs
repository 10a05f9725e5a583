/*
 * Displays the current page as 1-based "n/total" text. It subscribes to a pager's OnPageChanged in
 * Start and shows the starting page right away.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Text ) )]
public class PagerLabel : MonoBehaviour
{
	public GameObject pagerComponent;

	Text txt;
	int pages;

	void Start ()
	{
		HorizontalScrollPager pager = pagerComponent.GetComponent<HorizontalScrollPager>();
					
		if( pager != null )
		{
			pager.OnPageChanged += OnPageChanged;
			// The total is read once here, so later changes to the pager's page count are not
			// shown.
			pages = pager.pages;
		}

		txt = gameObject.GetComponent<Text>();
		OnPageChanged( pager != null ? pager.startingPage : 0 );
	}
	
	void OnPageChanged( int index )
	{
		txt.text = ( index + 1 ) + "/" + pages;
	}
}
