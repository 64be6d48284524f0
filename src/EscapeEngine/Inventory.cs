namespace EscapeEngine
{
    using System.Collections.Generic;
    using UnityEngine;
    using EscapeEngine.UILogic;

    /// <summary>
    /// The level's inventory: its cells come from the level's InventoryCellBuilder, and each added
    /// object takes the first free cell.
    /// </summary>
    public class Inventory : MonoSingleton<Inventory>
    {
        private List<UICellItemController> cells;
        private readonly List<InventoryObject> addedObjects = new List<InventoryObject>();
        private InventoryObject selectedObject;

        /// <summary>
        /// The level's inventory objects, inactive ones too.
        /// </summary>
        public InventoryObject[] InventoryObjects
        {
            get { return (InventoryObject[])FindObjectsOfTypeAll(typeof(InventoryObject)); }
        }

        /// <summary>
        /// The objects in the inventory, in the order they were added.
        /// </summary>
        public InventoryObject[] AddedInventoryObjects
        {
            get { return addedObjects.ToArray(); }
        }

        private List<UICellItemController> Cells
        {
            get
            {
                if (cells == null)
                    cells = FindObjectOfType<InventoryCellBuilder>().BuildCellsUIAndGetList();
                return cells;
            }
        }

        // Builds the cells when the level starts, so they show empty before the first pick-up.
        private void Start()
        {
            cells = Cells;
        }

        public void AddObject(InventoryObject inventoryObject)
        {
            foreach (UICellItemController cell in Cells)
            {
                if (!cell.IsCellFull())
                {
                    cell.PutObjectInCell(inventoryObject);
                    cell.SetCellState(UICellItemController.CellVisualState.cell_full);
                    addedObjects.Add(inventoryObject);
                    return;
                }
            }
            Debug.Log("Inventory is full");
        }

        public void RemoveObject(InventoryObject inventoryObject)
        {
            UICellItemController cell = FindCell(inventoryObject);
            if (cell != null)
            {
                cell.RemoveInventoryObjectInformation();
                cell.SetCellState(UICellItemController.CellVisualState.cell_empty);
            }
            addedObjects.Remove(inventoryObject);
            if (selectedObject == inventoryObject)
                selectedObject = null;
        }

        /// <summary>
        /// Selects the object in its cell, or deselects it when it is already selected.
        /// </summary>
        public void SelectObject(InventoryObject inventoryObject)
        {
            if (selectedObject != null && selectedObject != inventoryObject)
                FindCell(selectedObject).SetCellState(UICellItemController.CellVisualState.cell_full);
            bool select = selectedObject != inventoryObject;
            selectedObject = select ? inventoryObject : null;
            FindCell(inventoryObject).SetCellState(select ? UICellItemController.CellVisualState.cell_selected : UICellItemController.CellVisualState.cell_full);
        }

        private UICellItemController FindCell(InventoryObject inventoryObject)
        {
            return Cells.Find(cell => cell.GetObjectFromCell() == inventoryObject);
        }
    }
}
