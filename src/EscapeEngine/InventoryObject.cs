namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// An object that can be picked up into the inventory. Whether it is active is saved to
    /// SavedData/InventoryObjects/ID.xml.
    /// </summary>
    public class InventoryObject : MonoBehaviour
    {
        [SerializeField]
        public ObjectID ID = new ObjectID();

        public void Save()
        {
            InventoryObjectSerialization serialization = new InventoryObjectSerialization();
            serialization.ID = ID.ID;
            serialization.IsActive = gameObject.activeSelf;
            serialization.WriteFile(XmlFile.SavedDataPath("InventoryObjects", ID.ID));
        }

        public void Restore(InventoryObjectSerialization serialization)
        {
            gameObject.SetActive(serialization.IsActive);
        }

        /// <summary>
        /// A click in the level picks the object up; a click in its inventory cell selects it, and a
        /// second one deselects it.
        /// </summary>
        public void OnClick()
        {
            Inventory inventory = MonoSingleton<Inventory>.Instance;
            if (System.Array.IndexOf(inventory.AddedInventoryObjects, this) < 0)
                inventory.AddObject(this);
            else
                inventory.SelectObject(this);
        }
    }
}
