namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// A view of the level. The root location is the first one shown, when the level starts.
    /// </summary>
    public class Location : MonoBehaviour
    {
        [SerializeField]
        public bool isRoot;

        public bool IsRoot
        {
            get { return isRoot; }
        }

        private void Start()
        {
            if (isRoot)
                MonoSingleton<LocationManager>.Instance.SwitchToLocation(this);
        }
    }
}
