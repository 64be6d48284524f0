/*
 * Holds one pack from the config: its name, whether it is open, and a GameLevel for each entry in
 * "PackLevelsList". GetSavePackInformation writes the fields and every level back into the
 * dictionary the pack was built from and returns it, ready to be saved. Lookups by index return
 * null when the index is past the end of the level list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
	public class GamePack 
	{
		#region vars:

		private Dictionary<string, object> 		configDictionary;

		private string 							packName;

		private bool 							isPackOpen;

		private List<GameLevel> 				levelList;

		#endregion

		#region inits: 

		public GamePack(Dictionary<string, object> packConfig)
		{
			configDictionary	= packConfig;

			packName 			= packConfig["PackName"] as string;

			// Expects "True" or "False" as a string; any other value, or a value that is not a
			// string, makes bool.Parse throw.
			isPackOpen 			= bool.Parse(packConfig["IsPackOpen"] as string);

			// Each element must be a Dictionary<string, object>, or the cast in the loop throws.
			List<object> levelListObj  = (List<object>)packConfig["PackLevelsList"];

			levelList = new List<GameLevel>();

			for(int i=0; i<levelListObj.Count; i++)
			{
				levelList.Add(new GameLevel((Dictionary<string, object>)levelListObj[i]));
			}
		}

		#endregion

		#region properties :
		public string PackName
		{
			get
			{
				return this.packName;
			}

			set
			{
				this.packName = value;
			}
		}

		public bool IsPackOpen
		{
			get
			{
				return this.isPackOpen;
			}

			set
			{
				this.isPackOpen = value;
			}
		}
		#endregion

		#region public methods:
		public Dictionary<string, object> GetSavePackInformation()
		{
			configDictionary["PackName"] 		= this.packName;
			configDictionary["IsPackOpen"] 		= this.isPackOpen.ToString();
			// The levels were built from this list in the same order, so index i puts each level's
			// dictionary back into its own slot.
			for(int i = 0; i <  this.levelList.Count; i++)
			{
				((List<object>) configDictionary["PackLevelsList"])[i] = levelList[i].GetSaveLevelInformation();
			}
			return	this.configDictionary;
		}

		public int GetLevelsCount()
		{
			if(levelList != null)
				return this.levelList.Count;
			Debug.Log("Levels was not loaded for current pack");
			return -1;
		}

		public GameLevel GetLevelByIndex(int index)
		{
			// An index equal to Count, for example 3 in a pack of three levels, takes this branch.
			if (levelList == null || index >= levelList.Count)
			{
				Debug.Log("Incorrect index - more than levels in GamePack");
				return null;
			}
			return levelList[index];

		}
		#endregion
	}
}
