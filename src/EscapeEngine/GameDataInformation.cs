/*
 * Loads the game's settings plist and keeps the ad flag from it in memory. If the file is missing,
 * a bundled default text asset is copied to that path first, so the read that follows always has a
 * file. The constructor reads the flag and then writes it straight back, which rewrites the file
 * as an XML plist. Later changes to IsAdEnable stay in memory until WriteFileInformation is called
 * again.
 */
namespace EscapeEngine
{
	using System.Collections.Generic;
	using PlistCS;
	using System.IO;
	using UnityEngine;

	#region OBJ's info class

	public class GameDataInformation
    {
		#region vars:
		private Dictionary<string, object>	configDic;

		private bool 						isAdEnable;

		#endregion

		#region inits: 
		public GameDataInformation(){
			// Must run before readPlist, because that call reads from this same path.
			CheckIfFileExists(GameConstants.PathGameDataInformation);
			
			configDic = (Dictionary<string, object>)Plist.readPlist(GameConstants.PathGameDataInformation);

			ReadFileInformation();
			WriteFileInformation();
		}
		#endregion

		#region properties : 
		public bool IsAdEnable
		{
			get
			{
				return this.isAdEnable;
			}

			set
			{
				this.isAdEnable = value;
			}
		}
		#endregion

		#region private methods :
		private void CheckIfFileExists(string strDataPath)
		{
			
			if(!File.Exists(strDataPath))
			{
				// The resource name is the file name without its extension, so a path ending in
				// "Settings.plist" loads "Configs/Settings".
				TextAsset textAsset = (TextAsset)Resources.Load("Configs/" +  Path.GetFileNameWithoutExtension(strDataPath), typeof(TextAsset));
				File.WriteAllText(strDataPath, textAsset.text);
				Resources.UnloadAsset(textAsset);
			}
			
		}

		private void ReadFileInformation()
		{
			// Throws if the key is absent or if its string is not a bool such as "True".
			this.isAdEnable			= bool.Parse(configDic["IsAdEnable"] as string);

		}
		#endregion
		#region public methods :
		public void WriteFileInformation()
		{
			// bool.ToString gives "True" or "False", which bool.Parse in ReadFileInformation
			// accepts.
			configDic["IsAdEnable"]			= this.isAdEnable.ToString();

			Plist.writeXml( configDic, GameConstants.PathGameDataInformation );
		}

		#endregion
    }
	#endregion
}
