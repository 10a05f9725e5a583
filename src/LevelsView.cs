/*
 * Configures a paged level selection view. It sizes itself to one page of rows by columns cells,
 * pushes level counts, prefabs and cell layout into the LevelsGrid on its first child, and sets
 * the pager's page count. Apply derives the cell size from the locked prefab's sprite and can
 * rebuild both the grid and the pager. Build rebuilds them from current settings without resizing.
 * The OnLevelSelected setter forwards the callback to the grid, so button clicks reach whoever
 * assigns it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(ButtonsScrollPager))]
public class LevelsView : MonoBehaviour
{
	[Tooltip( "Total levels count" )]
	public int levelsCount = 100;
	
	[Tooltip( "Available levels count" )]
	public int levelsAvailable = 50;
	
	[Tooltip( "Button columns per page" )]
	public int columns = 4;
	
	[Tooltip( "Button rows per page" )]
	public int rows = 4;
	
	[Tooltip( "Prefab for level selection button" )]
	public GameObject buttonLevelSelect;

	[Tooltip( "Prefab for locked level" )]
	public GameObject levelLocked;

	[Tooltip( "Buttons spacing" )]
	public Vector2 buttonSpacing = Vector2.zero;

	UnityAction<int> onLevelSelected;
	public UnityAction<int> OnLevelSelected
	{
		get { return onLevelSelected; }
		set
		{ 
			// The grid is expected on the first child, so this object needs at least one child.
			LevelsGrid levelsGrid = transform.GetChild(0).GetComponent<LevelsGrid>();
				
			if( levelsGrid != null )
			{
				levelsGrid.OnLevelSelected = value;
			}

			onLevelSelected = value;
		}
	}

	public void Apply( bool build = false )
	{
		// The cell size is the locked prefab's sprite size. For example, 120x120 cells with
		// spacing 10 in a 4x4 page give a 520x520 view.
		Vector2 size = levelLocked.GetComponent<Image>().sprite.rect.size;
		
		RectTransform rTrans = (RectTransform)transform;
		
		rTrans.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, ( size.x + buttonSpacing.x )* columns );
		rTrans.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, ( size.y + buttonSpacing.y ) * rows );

		//Export data
		GameObject parent = transform.GetChild(0).gameObject;
		if( parent != null )
		{
			LevelsGrid levelsGrid = parent.GetComponent<LevelsGrid>();

			if( levelsGrid != null )
			{
				levelsGrid.buttonLevelSelect = buttonLevelSelect;
				levelsGrid.levelLocked = levelLocked;
				levelsGrid.levelsCount = levelsCount;
				levelsGrid.levelsAvailable = levelsAvailable;
				levelsGrid.columns = columns;

				if( build )
				{
					levelsGrid.Build();
				}
			}
			
			GridLayoutGroup grid = parent.GetComponent<GridLayoutGroup>();
			
			if( grid != null )
			{
				grid.spacing = buttonSpacing;
				grid.cellSize = size;
			}
		}

		ButtonsScrollPager pager = gameObject.GetComponent<ButtonsScrollPager>();
		
		if( pager != null )
		{
			int levelsPerPage = rows * columns;
			// The page count is levels divided by page capacity, rounded up; for example, 100
			// levels at 16 per page give 7 pages.
			int groups = Mathf.CeilToInt( (float)levelsCount / levelsPerPage );
			
			pager.pages = groups;
			
			if( build )
			{
				pager.Build();
			}
		}
	}
	
	/// <summary>
	/// Unlike Apply, this leaves the view size, cell layout and page count unchanged.
	/// </summary>
	public void Build()
	{
		Debug.Log( "parent build" );
		GameObject parent = transform.GetChild(0).gameObject;
		if( parent != null )
		{
			LevelsGrid levelsGrid = parent.GetComponent<LevelsGrid>();
			
			if( levelsGrid != null )
			{
				levelsGrid.buttonLevelSelect = buttonLevelSelect;
				levelsGrid.levelLocked = levelLocked;
				levelsGrid.levelsCount = levelsCount;
				levelsGrid.levelsAvailable = levelsAvailable;
				levelsGrid.columns = columns;
				
				levelsGrid.Build();
			}
		}
		
		ButtonsScrollPager pager = gameObject.GetComponent<ButtonsScrollPager>();
		
		if( pager != null )
		{
			pager.Build();
		}
	}
}
