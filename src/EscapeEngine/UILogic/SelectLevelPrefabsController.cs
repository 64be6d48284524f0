/*
 * Runs a horizontal carousel that shows a window of consecutive levels from the full list on a
 * fixed array of prefabs plus one spare. Start picks the first level of the window.
 * MovePrefabsToSide shifts the window by one and, with animation on, loads the incoming level into
 * the spare just past the edge. Update slides all objects over moveTime, then rotates the spare
 * into the array and snaps the positions back into place.
 */
using UnityEngine;


namespace EscapeEngine.UILogic
{
	public class SelectLevelPrefabsController : MonoBehaviour
	{
		[SerializeField] GameObject[] prefabLevelList;
		[SerializeField] GameObject additionalLevelPrefab;
		
		[SerializeField] bool useAnimation;
		
		[SerializeField] float minXPosition					= -250;
		[SerializeField] float maxXPosition					= 250;

		[SerializeField] float distanceBetweenPrefabs		= 250;
		[SerializeField] float moveTime						= 0.5f;
		int activePrefabsCount								= 3;

		float leftTime;
		float currentStep;

		bool isMoveLeft;
		bool isMove;

		bool wasInit;

		int levelsCount;

		int startPrefabsIndex;
		public int StartPrefabIndex
		{
			get{	return this.startPrefabsIndex;		}
		}



		public	void Start()
		{
			if(this.wasInit == true)
				return;

			// A forced index from GameManager overrides the last completed level and is reset to
			// -1 below, so it applies only once.
			this.startPrefabsIndex			= MonoSingleton<PackConfigManager>.Instance.GetLastCompletedFullLevelIndex();

			if(MonoSingleton<GameManager>.Instance.forcedUIStartLevelIndex != -1)
				this.startPrefabsIndex		= MonoSingleton<GameManager>.Instance.forcedUIStartLevelIndex;

			// This keeps the window full. With 10 levels and a start of 8, count is 1, which is
			// below 3, so the start becomes 7.
			int count						=  MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - 1 - this.startPrefabsIndex;
			if(count < activePrefabsCount)
				this.startPrefabsIndex		= MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - activePrefabsCount;

			for(int i = 0; i < this.prefabLevelList.Length; i++)
				LoadLevelInformation(this.prefabLevelList[i], this.startPrefabsIndex + i);

			MonoSingleton<GameManager>.Instance.forcedUIStartLevelIndex		= -1;
			this.wasInit					= true;
		}


		public	void MovePrefabsToSide(int nextLevelIndex, bool bMoveToLeft)
		{
			// Requests made during a slide are dropped until Update finishes the current one.
			if(this.isMove == true)
				return;

			if(bMoveToLeft)
			{
				if(this.startPrefabsIndex >= MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - this.activePrefabsCount)
					return;
				
				if(this.useAnimation == false)
				{
					for(int i = 0; i < this.prefabLevelList.Length; i++)
						this.LoadLevelInformation(this.prefabLevelList[i], nextLevelIndex + i);

					this.startPrefabsIndex							= nextLevelIndex;
					return;
				}

				// Moving left brings in a new level on the right. That level is nextLevelIndex +
				// 2, the last slot of the window, and the spare is placed one spacing past the
				// last prefab.
				this.LoadLevelInformation(this.additionalLevelPrefab, nextLevelIndex + 2);
				this.startPrefabsIndex									= nextLevelIndex;

				this.additionalLevelPrefab.transform.localPosition		= this.prefabLevelList[this.prefabLevelList.Length - 1].transform.localPosition + Vector3.right * this.distanceBetweenPrefabs;
			}

			if(!bMoveToLeft)
			{
				if(this.startPrefabsIndex == 0)
					return;
				
				if(this.useAnimation == false)
				{
					for(int i = 0; i < this.prefabLevelList.Length; i++)
						this.LoadLevelInformation(this.prefabLevelList[i], nextLevelIndex + i);

					this.startPrefabsIndex							= nextLevelIndex;
				
					return;
				}

				// Moving right brings in nextLevelIndex itself, one spacing before the first
				// prefab.
				this.LoadLevelInformation(this.additionalLevelPrefab, nextLevelIndex);
				this.startPrefabsIndex									= nextLevelIndex;
				
				this.additionalLevelPrefab.transform.localPosition		= this.prefabLevelList[0].transform.localPosition + Vector3.left * this.distanceBetweenPrefabs;
			}

			this.leftTime					= this.moveTime;
			this.isMoveLeft					= bMoveToLeft;
			this.isMove						= true;
		}


		void LoadLevelInformation(GameObject levelUIObject, int levelIndex)
		{
			levelUIObject.GetComponent<LevelUIClickController>().CurrentLevelIndex	= levelIndex;

			LevelUIController levelController			= levelUIObject.GetComponent<LevelUIController>();

			GameLevel level						= MonoSingleton<PackConfigManager>.Instance.GetFullLevelList()[levelIndex];

			// If the level has a state not listed here, SetLevelState is not called, so the prefab
			// keeps its previous UI state.
			switch(level.CurrentLevelState)
			{
			case LevelState.Level_Lock:
				levelController.SetLevelState(UILevelState.level_Lock);
				break;
			case LevelState.Level_Close:
				levelController.SetLevelState(UILevelState.level_Close);
				break;
			case LevelState.Level_Open:
				levelController.SetLevelState(UILevelState.level_Open);
				break;
			case LevelState.Level_Complete:
				levelController.SetLevelState(UILevelState.level_Complete);
				break;
			}

			levelController.SetBackgroundImage(level.LevelSceneName, true);
			levelController.SetLevelCaption(level.LevelName);
		}


		void Update()
		{
			if(this.isMove == false)
				return;

			// Each frame moves a share of one spacing. For example, 250 × (0.02 / 0.5) = 10 units.
			// The last frame can overshoot, and the snap below corrects it.
			this.currentStep					= (Time.deltaTime / this.moveTime) * this.distanceBetweenPrefabs;
			this.leftTime						-= Time.deltaTime;

			for(int i = 0; i < this.prefabLevelList.Length; i++)
			{
				if(this.isMoveLeft)
					this.prefabLevelList[i].transform.localPosition				+= Vector3.left * this.currentStep;
				else
					this.prefabLevelList[i].transform.localPosition				+= Vector3.right * this.currentStep;
			}

			if(this.isMoveLeft)
				this.additionalLevelPrefab.transform.localPosition				+= Vector3.left * this.currentStep;
			else
				this.additionalLevelPrefab.transform.localPosition				+= Vector3.right * this.currentStep;
			
			if(leftTime <= 0)
			{
				this.isMove						= false;

				GameObject temp;
				Vector3 tempPosition;

				// Rotates the references. Moving left, the first prefab becomes the spare and the
				// old spare joins the end; moving right, the reverse happens.
				if(isMoveLeft)
				{
					temp							= this.prefabLevelList[0];
					
					for(int i = 0; i < this.prefabLevelList.Length - 1; i++)
						this.prefabLevelList[i]		= this.prefabLevelList[i+1];
					
					this.prefabLevelList[this.prefabLevelList.Length - 1]			= this.additionalLevelPrefab;
					this.additionalLevelPrefab		= temp;
				}
				else
				{
					temp							= this.prefabLevelList[this.prefabLevelList.Length - 1];

					for(int i = this.prefabLevelList.Length - 1; i > 0; i--)
						this.prefabLevelList[i]		= this.prefabLevelList[i - 1];

					this.prefabLevelList[0]			= this.additionalLevelPrefab;
					this.additionalLevelPrefab		= temp;
				}

				// Snaps each slot to a step of distanceBetweenPrefabs from minXPosition, with the
				// last slot set to maxXPosition. With three slots and the defaults, that gives
				// -250, 0 and 250.
				tempPosition								= this.prefabLevelList[0].transform.localPosition;
				tempPosition.x								= this.minXPosition;

				for(int i = 0; i < this.prefabLevelList.Length - 1; i++)
				{
					this.prefabLevelList[i].transform.localPosition				= tempPosition;

					tempPosition.x												+= this.distanceBetweenPrefabs;
				}

				tempPosition.x												= this.maxXPosition;
				this.prefabLevelList[this.prefabLevelList.Length - 1].transform.localPosition		= tempPosition;
			}
		}
	}
}
