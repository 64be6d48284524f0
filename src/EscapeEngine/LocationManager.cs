namespace EscapeEngine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Keeps the stack of visited locations: switching shows the new one and hides the one before,
    /// PopLocation goes back. Both raise OnSwitchLocationEvent with the location now shown.
    /// </summary>
    public class LocationManager : MonoSingleton<LocationManager>
    {
        private readonly Stack<Location> locations = new Stack<Location>();

        public event Action<Location> OnSwitchLocationEvent;

        public void SwitchToLocation(Location location)
        {
            if (locations.Count > 0)
                locations.Peek().gameObject.SetActive(false);
            locations.Push(location);
            ShowLocation(location);
        }

        /// <summary>
        /// Goes back to the previous location; nothing happens on the root.
        /// </summary>
        public void PopLocation()
        {
            if (locations.Count == 0 || locations.Peek().IsRoot)
                return;
            locations.Pop().gameObject.SetActive(false);
            ShowLocation(locations.Peek());
        }

        private void ShowLocation(Location location)
        {
            location.gameObject.SetActive(true);
            if (OnSwitchLocationEvent != null)
                OnSwitchLocationEvent(location);
        }
    }
}
