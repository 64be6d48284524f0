namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// An object of the level whose state (active, local position) is saved to
    /// SavedData/GameplayObjects/ID.xml. The state it has when the level starts is its saved state,
    /// recorded by LevelHelper (hidden objects get no Awake).
    /// </summary>
    public class GameplayObject : MonoBehaviour
    {
        [SerializeField]
        public ObjectID ID = new ObjectID();

        private GameplayObjectSerialization savedState;

        /// <summary>
        /// Records the current state as the saved state.
        /// </summary>
        public void RecordSavedState()
        {
            savedState = GetState();
        }

        public void Save()
        {
            GetState().WriteFile(XmlFile.SavedDataPath("GameplayObjects", ID.ID));
        }

        /// <summary>
        /// Writes the state the object had when the level started.
        /// </summary>
        public void SaveSavedState()
        {
            (savedState ?? GetState()).WriteFile(XmlFile.SavedDataPath("GameplayObjects", ID.ID));
        }

        public void Restore(GameplayObjectSerialization serialization)
        {
            gameObject.SetActive(serialization.IsActive);
            transform.localPosition = new Vector3(serialization.X, serialization.Y, serialization.Z);
        }

        private GameplayObjectSerialization GetState()
        {
            GameplayObjectSerialization state = new GameplayObjectSerialization();
            state.ID = ID.ID;
            state.IsActive = gameObject.activeSelf;
            state.X = transform.localPosition.x;
            state.Y = transform.localPosition.y;
            state.Z = transform.localPosition.z;
            return state;
        }
    }
}
