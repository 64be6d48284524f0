/*
 * A serializable gameplay action that logs a line and shows the game's mentor through
 * MentorController when invoked.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class ShowMentor : GameplayAction 
	{
		[SerializeField]
		public string MessageText;
		public ShowMentor()
		{
		}

		public override void Invoke()
		{
			Debug.Log("Show mentor");
			MentorController.ShowGameMentor();
		}
	}
}
