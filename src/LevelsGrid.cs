/*
 * Fills a GridLayoutGroup with one cell per level, split into page-sized groups. Build destroys
 * existing children and widens this rect to fit all groups side by side. It then adds a numbered,
 * clickable button for each available level, a locked cell for each remaining level, and empty
 * cells to pad the last group. Clicking a button invokes OnLevelSelected with its 1-based level
 * number.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class LevelsGrid : MonoBehaviour
{
	[Tooltip( "Prefab for level selection button" )]
	public GameObject buttonLevelSelect;
	
	[Tooltip( "Prefab for locked level" )]
	public GameObject levelLocked;
	
	[Tooltip( "Prefab for empty level" )]
	public GameObject levelEmpty;
	
	public UnityAction<int> OnLevelSelected;

	[Tooltip( "Build on start" )]
	public bool buildOnStart = true;

	[Tooltip( "Total levels count" )]
	public int levelsCount = 100;
	
	[Tooltip( "Available levels count" )]
	public int levelsAvailable = 50;
	
	[Tooltip( "Button columns per page" )]
	public int columns = 4;
	
	void Start ()
	{
		if( buildOnStart )
		{
			Build();
		}
	}
	
	public void Build()
	{
		// Children are removed back to front so the indices stay valid during the loop and the old
		// cells are gone before new ones are added.
		for( int i = gameObject.transform.childCount - 1; i >=0; --i )
		{
			DestroyImmediate( gameObject.transform.GetChild(i).gameObject );
		}
		
		GridLayoutGroup grid = gameObject.GetComponent<GridLayoutGroup>();
		
		//size fix
		int rows = grid.constraintCount;
		int groupCapacity = rows * columns;
		// For example, 100 levels with 4 rows and 4 columns give a capacity of 16, so 7 groups.
		int groups = Mathf.CeilToInt( (float)levelsCount / groupCapacity );
		
		// The width covers every column of every group, minus the trailing spacing.
		float sizeX = ( grid.cellSize.x + grid.spacing.x ) * groups * columns - grid.spacing.x;
		RectTransform rTrans = (RectTransform)this.transform;
		rTrans.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, sizeX );

		//order
		Debug.Log( "Levels: " + levelsCount );
		// Cells are added row by row across all groups; the index formula gives each group a
		// consecutive block of rows*columns levels.
		for( int i = 0; i < rows; ++i )
		{

			for( int j = 0; j < groups; ++j )
			{
				for( int k = 0; k < columns; ++k )
				{
					// For example, with 4 rows and 4 columns, row 1, group 2, column 3 gives
					// 3+32+4+1 = 40.
					int index = k + j * groupCapacity + i * columns + 1;
					GameObject levelButton;
					if( index > levelsCount )
					{
						levelButton = Instantiate<GameObject>( levelEmpty );

					}
					else if( index <= levelsAvailable )
					{
						levelButton = Instantiate<GameObject>( buttonLevelSelect );
						
						Text btnLabel = levelButton.transform.GetChild(0).GetComponent<Text>();
						btnLabel.text = index.ToString();
						// Three-digit numbers may overflow the label horizontally, with the
						// best-fit maximum size set to 130.
						if( index > 99 )
						{
							btnLabel.horizontalOverflow = HorizontalWrapMode.Overflow;
							btnLabel.resizeTextMaxSize = 130;
						}

						// Copied into a local so each listener captures its own level number.
						int levelIndexLocal = index;
						levelButton.GetComponent<Button>().onClick.AddListener
						(
							()=>
							{
								if( OnLevelSelected != null )
									OnLevelSelected( levelIndexLocal ); 
							}
						);
					}
					else
					{
						levelButton = Instantiate<GameObject>( levelLocked );
					}

					levelButton.transform.SetParent( this.transform, false );
				}
			}

		}
	}
}
