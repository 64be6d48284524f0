/*
 * Wraps Vungle video playback behind a small manager hierarchy. On the first play, the component
 * creates an AndroidVungleManager, subscribes to its closed and unavailable callbacks, and relays
 * them through its own delegate fields. On Amazon no ad plays, and the closed callback fires at
 * once. The Android manager starts playback only when Vungle reports an ad ready, then waits on
 * the static VungleManager.OnAdFinishedEvent. Otherwise it reports the ad as unavailable.
 */
using UnityEngine;
using System.Collections.Generic;

public class VungleMenuController : MonoBehaviour
{
	public delegate void OnAdClosed ();
	
	public OnAdClosed OnAdClosedEvent;
	
	public delegate void OnAdUnavailable ();
	
	public OnAdUnavailable OnAdUnavailableEvent;
	
	private VungleMenuManager vungleManager;

	public void PlayVungleVideo ()
	{
		// Amazon skips the ad but still raises the closed callback, so listeners get the same
		// signal they get after a finished ad.
		if (CustomPromotion.Settings.CurrentPlatform == CustomPromotion.Settings.Platform.Amazon)
		{
			if (OnAdClosedEvent != null)
			{
				OnAdClosedEvent ();
			}

			return;
		}

		// The manager is created once and reused. Handlers are attached only here, so repeated
		// plays add no duplicate subscriptions.
		if (vungleManager == null)
		{
			vungleManager = new AndroidVungleManager ();
			
			vungleManager.OnAdClosedEvent += AdClosed;
			vungleManager.OnAdUnavailableEvent += AdIsUnavailable;
		}
		
		vungleManager.PlayAd ();
	}

	/// <summary>
	/// Relays the manager's callback to this component's listeners. When the delegate is null,
	/// nothing happens.
	/// </summary>
	public void AdClosed ()
	{
		if (OnAdClosedEvent != null)
		{
			OnAdClosedEvent ();
		}
	}
	
	public void AdIsUnavailable ()
	{
		if (OnAdUnavailableEvent != null)
		{
			OnAdUnavailableEvent ();
		}
	}

	/// <summary>
	/// Unhooks the handlers so a manager outliving this component does not call back into it, and
	/// clears the manager's own handler from the static ad-finished event.
	/// </summary>
	public void OnDestroy ()
	{
		if (vungleManager != null)
		{
			vungleManager.OnAdClosedEvent -= AdClosed;
			vungleManager.OnAdUnavailableEvent -= AdIsUnavailable;
			vungleManager.Clear ();
		}
	}
}

public class AndroidVungleManager: VungleMenuManager
{
	public override void PlayAd ()
	{
		if (Vungle.isAdvertAvailable ())
		{
			Dictionary<string, object> vungleOptions = new Dictionary<string, object> ();
			vungleOptions.Add ("orientation", true);
			Vungle.playAdWithOptions (vungleOptions);
			// Removing the handler before adding it keeps exactly one ClosedAd subscription on the
			// static event, however many ads are played.
			VungleManager.OnAdFinishedEvent -= ClosedAd;
			VungleManager.OnAdFinishedEvent += ClosedAd;
		}
		else
		{
			UnavailableAd ();
		}
	}
   

	
	public override void UnavailableAd ()
	{
		if (OnAdUnavailableEvent != null)
		{
			OnAdUnavailableEvent ();
		}
	}

	private void ClosedAd (AdFinishedEventArgs obj)
	{
		if (OnAdClosedEvent != null)
		{
			OnAdClosedEvent ();
		}
	}

	public override void Clear()
	{
		VungleManager.OnAdFinishedEvent -= ClosedAd;
	}
}

/// <summary>
/// Base manager with empty virtual hooks. IsAdAvailable returns false unless overridden, and
/// AndroidVungleManager does not override it.
/// </summary>
public class VungleMenuManager
{
	public delegate void OnAdClosed ();
	
	public OnAdClosed OnAdClosedEvent;
	
	public delegate void OnAdUnavailable ();
	
	public OnAdUnavailable OnAdUnavailableEvent;
	
	public virtual void PlayAd ()
	{
	}
	
	public virtual void UnavailableAd ()
	{
	}

	public virtual void Clear ()
	{
	}

	public virtual bool IsAdAvailable ()
	{
		return false;
	}
}

/// <summary>
/// Adds nothing, so PlayAd does nothing and no callback ever fires.
/// </summary>
public class iOSVungleManager : VungleMenuManager
{
}
