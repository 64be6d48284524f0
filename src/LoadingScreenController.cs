/*
 * Parents the loading screen to a camera found in the scene, 50 units up at unit scale, enabling
 * the blackout while it exists and disabling it on destroy.
 */
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		this.transform.parent	= GameObject.FindObjectOfType<Camera>().transform;
		
		this.transform.localPosition = Vector3.zero + Vector3.up*50;
		this.transform.localScale 	 = Vector3.one;
		
		BlackoutController.SetEnableBlackout(true);
	}
	//destroy controller 
	void OnDestroy()
	{
		BlackoutController.SetEnableBlackout(false);
		this.gameObject.SetActive(false);
	}
}
