/*
 * Wraps one level entry of a pack's config dictionary. The constructor copies the name, the scene
 * name and the state out of that dictionary. GetSaveLevelInformation writes the current values
 * back into the same dictionary object and returns it. The pack that owns the dictionary therefore
 * sees the changes without any copying.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace EscapeEngine {
	public class GameLevel 
	{
		#region vars:

		private Dictionary<string, object>	configDictionary;

		private string 						levelName;

		private string 						levelSceneName;

		private	LevelState 					currentLevelState;

		#endregion

		public GameLevel(Dictionary<string, object> levelConfig) 
		{
			configDictionary = levelConfig;

			levelName	 = levelConfig["LevelName"] as string;

			levelSceneName	= levelConfig["LevelSceneName"] as string;

			// The stored string must match a LevelState member name exactly, or Enum.Parse throws.
			currentLevelState = (LevelState)Enum.Parse(typeof(LevelState), levelConfig["LevelState"] as string);

		}

		#region properties :
		public string LevelName
		{
			get
			{
				return this.levelName;
			}

			set
			{
				this.levelName = value;
			}
		}

		public string LevelSceneName
		{
			get
			{
				return this.levelSceneName;
			}
		}

		public LevelState CurrentLevelState
		{
			get
			{
				return this.currentLevelState;
			}

			set
			{
				this.currentLevelState = value;
			}
		}
		#endregion

		#region public methods:
		public Dictionary<string, object> GetSaveLevelInformation()
		{
			configDictionary["LevelName"] 		= this.levelName;
			configDictionary["LevelSceneName"] 	= this.levelSceneName;
			// The state is stored as its enum name so that the constructor's Enum.Parse can read
			// it back.
			configDictionary["LevelState"] 		= this.currentLevelState.ToString();
			return	this.configDictionary;
		}
		#endregion
	}
}
