/*
 * InitVungleAd starts the Vungle ad SDK with its Android and iOS app ID strings.
 */
using UnityEngine;

public class VungleController
{
	public void InitVungleAd()
	{
		Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);
	}
}
