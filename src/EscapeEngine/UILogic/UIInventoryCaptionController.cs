using UnityEngine;

namespace EscapeEngine.UILogic
{
	/// <summary>
	/// Controls the caption of inventory 
	/// </summary>
	public class UIInventoryCaptionController : MonoBehaviour 
	{
		
		private void Start()
		{	// Set name for curent Level
			// A negative pack or level index means no level is selected, so a generic caption is
			// used and GetActualLevel is not called.
			if (MonoSingleton<PackConfigManager>.Instance.ActualPackIndex < 0 || 
				MonoSingleton<PackConfigManager>.Instance.ActualLevelIndex<0)
			{
				gameObject.GetComponent<UILabel>().text = "Inventory";
			}
			else
				gameObject.GetComponent<UILabel>().text = MonoSingleton<PackConfigManager>.Instance.GetActualLevel().LevelName;
		}
	}
}
