/*
 * A serializable gameplay action that logs MessageText and passes it to
 * MentorController.ShowInstruction when invoked.
 */
using UnityEngine;

namespace EscapeEngine
{
	[System.Serializable]
	public class ShowMessageAction : GameplayAction 
	{
		[SerializeField]
		public string MessageText;
		public ShowMessageAction()
		{
		}

		public override void Invoke()
		{
			Debug.Log("Show message: " + MessageText);
			MentorController.ShowInstruction(MessageText);
		}
	}
}
