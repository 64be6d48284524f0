using UnityEngine;

public class UIChangeLocationButtonController : MonoBehaviour {

	private EscapeEngine.LocationManager _locationManager;

	// Use this for initialization
	public void Awake () {
	   _locationManager = MonoSingleton<EscapeEngine.LocationManager>.Instance;
		_locationManager.OnSwitchLocationEvent+=HandleOnSwitchLocationEvent;

		// Hidden at start; only a switch to a non-root location shows it.
		this.gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if(_locationManager!=null)
		{
			_locationManager.OnSwitchLocationEvent-=HandleOnSwitchLocationEvent;
		}
	}


	/// <summary>
	/// Change the location by pressing of hte button
	/// </summary>
	public void OnClick()
	{
         _locationManager.PopLocation();
	}

	/// <summary>
	/// Handles the switch to "back button pressing" 
	/// </summary>
	/// <param name="location">Location.</param>
	private void HandleOnSwitchLocationEvent(EscapeEngine.Location location)
	{
		// A root location has nothing to pop back to, so the back button stays hidden there.
		if(location.IsRoot)
		{
			this.gameObject.SetActive(false);
		}
		else 
		{
			if(!this.gameObject.activeSelf)
				this.gameObject.SetActive(true);
		}
	}
}
