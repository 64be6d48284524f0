using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// Cell builder class creates cells for inventory in gameplay menu(Screen) take scheme
	/// |__________|
	/// |__________|
	/// |__________|
	/// |__________|
	/// 
	/// </summary>
	public class InventoryCellBuilder : MonoBehaviour 
	{
		//Each cell height will be delta between top and bottom panel and sum of cells borders. All other rules will be set by designer. 
		[SerializeField]
		private UISprite backgroundPanel;
		[SerializeField]
		private UISprite topPanelTarget;
		[SerializeField]
		private UISprite bottomPanelTarget;
		
		//Cell borders.
		[SerializeField]
		private GameObject cellPrefab;
		
		//Cells settings 
		//Vertikal lenght of cells
		[SerializeField]
		private int cellDYOffset;
		[SerializeField]
		private int cellCount = 6;
		//Horizontal offsets for cell width
		[SerializeField]
		private int cellWidthBgOffset = 4;

		public List<UICellItemController>  BuildCellsUIAndGetList()
		{
			List<UICellItemController> cellList = new List<UICellItemController>();
			//Initialize the panel width 
			bottomPanelTarget.width = backgroundPanel.width - cellWidthBgOffset*2;
			
			//Initialize cells width and height 
			Vector3 lastCellBotomPosition = topPanelTarget.transform.localPosition + Vector3.down*(topPanelTarget.height/2);
			// A cellCount of zero returns an empty list and never reaches the division by
			// cellCount.
			for(int k=0;k<cellCount;k++)
			{
				GameObject cell = GameObject.Instantiate(cellPrefab) as GameObject;
				cell.transform.parent = this.gameObject.transform;
				// Setting transform.parent keeps world scale and rotation, so the prefab's local
				// values are reapplied after reparenting.
				cell.transform.localScale = cellPrefab.transform.localScale;
				cell.transform.localRotation = cellPrefab.transform.localRotation;
				
				//Cell width
				cell.GetComponent<UISprite>().width  = backgroundPanel.width - cellWidthBgOffset*2;
				//Cell height
				cell.GetComponent<UISprite>().height = (int)(1+GetSpaceHeightForCells()/cellCount);
                //Lokal position for object
				cell.transform.localPosition = lastCellBotomPosition + Vector3.down*(cell.GetComponent<UISprite>().height/2) + Vector3.down*k*(cell.GetComponent<UISprite>().height + cellDYOffset);



				//Initialize cell state 
				cell.GetComponent<UICellItemController>().InitCell();
				cellList.Add(cell.GetComponent<UICellItemController>());
			}
			return cellList;
		}
		
		/// <summary>
		/// Get the height of space where cells will note take each 
		/// </summary>
		/// <returns>The height for cells.</returns>
		private float  GetSpaceHeightForCells()
		{
			float topPanelBottomBorderPoint = topPanelTarget.transform.localPosition.y - topPanelTarget.height/2;
			float bottomPanelTopBorderPoint = bottomPanelTarget.transform.localPosition.y + bottomPanelTarget.height/2;
			// Span from the top panel's lower edge to the bottom panel's upper edge, minus the
			// cellCount-1 gaps. Abs keeps it positive whichever panel sits higher.
			return  Mathf.Abs(bottomPanelTopBorderPoint - topPanelBottomBorderPoint) - cellDYOffset*(cellCount-1);
		}
	}
}
