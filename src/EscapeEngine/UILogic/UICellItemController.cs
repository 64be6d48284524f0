using UnityEngine;
namespace EscapeEngine.UILogic
{
	/// <summary>
	/// Each inventory cell controller implementation
	/// </summary>
	public class UICellItemController : MonoBehaviour 
	{
		/// <summary>
		/// cell_start is the field's default value, so InitCell's first SetCellState(cell_empty) is
		/// not skipped by the same-state check.
		/// </summary>
		public enum CellVisualState 
		{
			cell_start = 0,
			cell_empty,
			cell_full,
			cell_selected
		};

		//UISprite that draw a selected state of object. This sprite  and must create red border for cell
		[SerializeField]
		private UISprite selectedSpriteMask;

		//UISprite that draw a full state of cell. This sprite  will create gray filling for a cell
		[SerializeField]
		private UISprite fullSpriteMask;

		//UISprite That draw an empty state of cell. This sprite will create gray border for an cell only
		[SerializeField]
		private UISprite emptySpriteMask;

		//Cell state
		private CellVisualState currentCellState;

		//Inventory item object
		private InventoryObject inventoryObjectInCell;

		//Private member for testing only 
		private int objectInCellID;

		//Mask Proportion for Visual Element (Can be adadapt for Margins between and inside cell)
		private const float PROPORTION_FOR_EMPTY_MASK_HEIGHT=0.92727274f; 
		private const float PROPORTION_FOR_EMPTY_MASK_POSITION=0.04f; 
		private const float PROPORTION_FOR_SELECTED_MASK_HEIGHT=0.9f; 
		private const float PROPORTION_FOR_SELECTED_MASK_POSITION=0.04f; 
		/// <summary>
		/// The full mask is taller than the cell and 8 wider, so the filling overhangs the border.
		/// For a cell 100 high: empty mask 93 high raised 4, selected 90 raised 4, full 118 raised
		/// 8.
		/// </summary>
		private const float PROPORTION_FOR_FULL_MASK_HEIGHT=1.18181818182f; 
		private const float PROPORTION_FOR_FULL_MASK_POSITION=0.08f; 

		/// <summary>
		/// Init cell with default parameters
		/// </summary>
		public void InitCell() 
		{
			UISprite cellSprite = gameObject.GetComponent<UISprite>();
			
			//Init gray mask
			emptySpriteMask.width  = cellSprite.width - 2;
			emptySpriteMask.height = Mathf.RoundToInt(cellSprite.height*PROPORTION_FOR_EMPTY_MASK_HEIGHT);
			emptySpriteMask.gameObject.transform.localPosition = Vector3.zero + (PROPORTION_FOR_EMPTY_MASK_POSITION * cellSprite.height*Vector3.up); 
			
			//Init red mask
			selectedSpriteMask.width  = cellSprite.width - 5;
			selectedSpriteMask.height = Mathf.RoundToInt(cellSprite.height*PROPORTION_FOR_SELECTED_MASK_HEIGHT);
			selectedSpriteMask.gameObject.transform.localPosition = Vector3.zero + (PROPORTION_FOR_SELECTED_MASK_POSITION*cellSprite.height*Vector3.up);
			
			//Init colored mask
			fullSpriteMask.width  = cellSprite.width + 8 ;
			fullSpriteMask.height = Mathf.RoundToInt(cellSprite.height*PROPORTION_FOR_FULL_MASK_HEIGHT);
			fullSpriteMask.gameObject.transform.localPosition = Vector3.zero + PROPORTION_FOR_FULL_MASK_POSITION*cellSprite.height*Vector3.up;

			//Set state to empty
			SetCellState(CellVisualState.cell_empty);
			
			
			// Create a collider bounds to click on object 
			Vector2 clickAreaSize = Vector2.zero;
			// The click area copies the selected mask's size, so it must be set after that mask is
			// resized above.
			clickAreaSize.x = selectedSpriteMask.gameObject.GetComponent<UISprite>().width;
			clickAreaSize.y = selectedSpriteMask.gameObject.GetComponent<UISprite>().height;
			
			gameObject.GetComponent<BoxCollider>().size = clickAreaSize;
		}
		
		
		/// <summary>
		/// Put item in ceell
		/// </summary>
		/// <param name="item">Item.</param>
		public void PutObjectInCell(InventoryObject item)
		{
			// A cell counts as full only when it is in the full or selected state and also holds
			// an object.
			if (IsCellFull()) 
			{
				Debug.Log ("Cell is full, can't add new object");
				return;
			}
			
			//Change parent of object
			item.transform.position = gameObject.transform.position;
			item.transform.localPosition+=Vector3.up*3f;//word around to avoid fake z-front
			
			inventoryObjectInCell = item;
		}
		
		public InventoryObject GetObjectFromCell()
		{
			return inventoryObjectInCell;
		}
		
		public void RemoveInventoryObjectInformation()
		{
			inventoryObjectInCell = null;
		}
		
		/// <summary>
		/// Set cell state 
		/// </summary>
		/// <param name="cellState">Cell state.</param>
		public void SetCellState(CellVisualState cellState)
		{
			// Setting the current state again does nothing, so the masks are toggled only on a
			// real change.
			if (currentCellState==cellState) 
			{
				return;//exit cell is in the same state
			}
			
			currentCellState = cellState;
			
			switch(currentCellState)
			{
			case CellVisualState.cell_empty:
				
				selectedSpriteMask.enabled = false;
				fullSpriteMask.enabled = false;
				emptySpriteMask.enabled = true;
				break;
				
			case CellVisualState.cell_full:
				
				selectedSpriteMask.enabled = false;
				fullSpriteMask.enabled = true;
				emptySpriteMask.enabled = false;
				break;
				
			case CellVisualState.cell_selected :
				
				selectedSpriteMask.enabled = true;
				fullSpriteMask.enabled = true;
				emptySpriteMask.enabled = false;
				break;
			// cell_start lands here: the state is stored, but the masks keep their previous
			// visibility.
			default: Debug.Log ("Incorrect cell visual state");
				break;
			}
		}
		
		/// <summary>
		/// Get current cell type
		/// </summary>
		/// <returns>Cell type.</returns>
		public CellVisualState GetCellState()
		{
			return currentCellState;
		}
		
		/// <summary>
		/// Check is cell full 
		/// </summary>
		/// <returns><c>true</c>, if cell full, <c>false</c> otherwise.</returns>
		public bool IsCellFull()
		{
			if(currentCellState==CellVisualState.cell_full || currentCellState==CellVisualState.cell_selected)
				if(inventoryObjectInCell != null)
				{
				return true;
				}
			return false;
		}
		
		
		/// <summary>
		/// User handle click on cell
		/// </summary>
		private void OnClick()
		{
			// Clicks on a cell without an object are ignored.
			if(inventoryObjectInCell==null)
			{
				return;
			}
			inventoryObjectInCell.OnClick();
		}
	}
}
