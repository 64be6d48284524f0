/*
 * Runs a carousel of level cards over the full level list from PackConfigManager. prefabLevelList
 * holds the visible cards, filled with consecutive levels from startPrefabsIndex, and
 * additionalLevelPrefab is a spare card. Without animation a move just reloads the visible cards.
 * With animation the spare is filled and placed just off one edge, and Update slides every card
 * one spacing over moveTime. The array then rotates, so the spare becomes visible and the card
 * pushed out becomes the new spare.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class WalkthroughsPrefabsController : MonoBehaviour
	{
        [SerializeField]
        private GameObject[] prefabLevelList;
        [SerializeField]
        private GameObject additionalLevelPrefab;
        [SerializeField]
        private float minXPosition = -250f;
        [SerializeField]
        private float maxXPosition = 250f;
        [SerializeField]
        private float distanceBetweenPrefabs = 250f;
        [SerializeField]
        private float moveTime = 0.5f;
        [SerializeField]
        private bool useAnimation = false;

        /// <summary>
        /// leftTime counts down the slide and isMoveLeft gives its direction. isMove blocks new
        /// moves until Update finishes.
        /// </summary>
        private float leftTime;
        private float currentStep;
        private bool isMoveLeft;
        private bool isMove;
        private bool wasInit;

		private int levelsCount;

		/// <summary>
		/// This window width is used for clamping and edge checks; it is separate from
		/// prefabLevelList.Length, which sets how many cards are loaded.
		/// </summary>
		private int activePrefabsCount = 3;
		private int startPrefabsIndex;

		public int StartPrefabIndex
		{
			get
			{
				return startPrefabsIndex;
			}
		}

		/// <summary>
		/// With no video watched (-1) the window starts at the last completed level. After video n
		/// it starts at n - 1, so the watched level is the second card; after video 0 it starts at
		/// 0.
		/// </summary>
		public void Init()
		{
			if (MonoSingleton<GameManager>.Instance.CurrentVideoIndex == -1)
			{
				startPrefabsIndex = MonoSingleton<PackConfigManager>.Instance.GetLastCompletedFullLevelIndex();
			}
			else
			{
				if (MonoSingleton<GameManager>.Instance.CurrentVideoIndex == 0)
				{
					startPrefabsIndex = 0;
				}
				else
				{
						startPrefabsIndex = MonoSingleton<GameManager>.Instance.CurrentVideoIndex - 1;
				}
			}

			// Clamp so the window does not run past the list. With 10 levels and start 8, count is
			// 1, so start becomes 7.
			var count = MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - 1 - startPrefabsIndex;
			if (count < activePrefabsCount)
				startPrefabsIndex = MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - activePrefabsCount;
				

			for (var i = 0; i < prefabLevelList.Length; i++)
				LoadLevelInformation(prefabLevelList[i], startPrefabsIndex + i);
		}

        /// <summary>
        /// bMoveToLeft true slides the cards left to reveal a later level (the right arrow passes
        /// start + 1); false slides them right toward earlier levels. A call during a slide, or at
        /// either edge, does nothing.
        /// </summary>
        public void MovePrefabsToSide(int nextLevelIndex, bool bMoveToLeft)
        {
            if (isMove)
                return;

			if (bMoveToLeft)
			{
				if (startPrefabsIndex >= MonoSingleton<PackConfigManager>.Instance.GetFullLevelList().Count - activePrefabsCount)
					return;

				if (!useAnimation)
				{
					for (var i = 0; i < prefabLevelList.Length; i++)
					{
						LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
					}
					startPrefabsIndex = nextLevelIndex;
					return;
				}
				// The spare gets level start + 2, the one that will show at the right end, and
				// sits one spacing right of the last card so it slides into view.
				LoadLevelInformation(additionalLevelPrefab, nextLevelIndex + 2);
				startPrefabsIndex = nextLevelIndex;
                additionalLevelPrefab.transform.localPosition = prefabLevelList[prefabLevelList.Length - 1].transform.localPosition + Vector3.right * distanceBetweenPrefabs;
			}
			if (!bMoveToLeft)
			{
				if (startPrefabsIndex == 0)
					return;
				if (!useAnimation)
				{
					for (var i = 0; i < prefabLevelList.Length; i++)
					{
						LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
					}
					startPrefabsIndex = nextLevelIndex;
					return;
				}
				// For a rightward slide the spare holds the new first level and starts one spacing
				// left of the first card.
				LoadLevelInformation(additionalLevelPrefab, nextLevelIndex);
				startPrefabsIndex = nextLevelIndex;
                additionalLevelPrefab.transform.localPosition = prefabLevelList[0].transform.localPosition + Vector3.left * distanceBetweenPrefabs;
			}
            // Only the animated branches get here; the others returned after reloading the cards.
            leftTime = moveTime;
            isMoveLeft = bMoveToLeft;
            isMove = true;
        }

		private void LoadLevelInformation(GameObject levelUIObject, int levelIndex)
		{
            levelUIObject.GetComponent<WalkthroughsUIClickController>().CurrentLevelIndex = levelIndex;
            var walkController = levelUIObject.GetComponent<WalkthroughsUIController>();
			var packLevel = MonoSingleton<PackConfigManager>.Instance.GetFullLevelList()[levelIndex];
			
			switch (packLevel.CurrentLevelState)
			{
				case LevelState.Level_Lock:
					walkController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Lock);	
					break;
				case LevelState.Level_Close:
					walkController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Close);	
					break;
				case LevelState.Level_Open:
					walkController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Open);	
					break;
				case LevelState.Level_Complete:
					walkController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Complete);	
					break;
			}
			
			string strAtlasName = packLevel.LevelSceneName;
			walkController.SetBackgroundImage(strAtlasName, true);
			walkController.SetCaption(packLevel.LevelName);
		}
        
        private void Update()
        {
            if (!isMove)
                return;

            // Each frame moves deltaTime/moveTime of one spacing. For example, 0.05 s of a 0.5 s
            // move with spacing 250 is 25 units. The last frame may overshoot, which the snap
            // below corrects.
            currentStep = Time.deltaTime / moveTime * distanceBetweenPrefabs;
            leftTime -= Time.deltaTime;
            for (int i = 0; i < prefabLevelList.Length; i++)
            {
                if (isMoveLeft)
                    prefabLevelList[i].transform.localPosition += Vector3.left * currentStep;
                else
                    prefabLevelList[i].transform.localPosition += Vector3.right * currentStep;
            }
            if (isMoveLeft)
                additionalLevelPrefab.transform.localPosition += Vector3.left * currentStep;
            else
                additionalLevelPrefab.transform.localPosition += Vector3.right * currentStep;
            if (leftTime <= 0)
            {
                isMove = false;
                GameObject temp;
                // In a left slide the first card leaves and becomes the spare, and the spare joins
                // at the end; a right slide mirrors this.
                if (isMoveLeft)
                {
                    temp = prefabLevelList[0];
                    for (int i = 0; i < prefabLevelList.Length - 1; i++)
                    {
                        prefabLevelList[i] = prefabLevelList[i + 1];
                    }
                    prefabLevelList[prefabLevelList.Length - 1] = additionalLevelPrefab;
                    additionalLevelPrefab = temp;
                }
                else
                {
                    temp = prefabLevelList[prefabLevelList.Length - 1];
                    for (int i = prefabLevelList.Length - 1; i > 0; i--)
                    {
                        prefabLevelList[i] = prefabLevelList[i - 1];
                    }
                    prefabLevelList[0] = additionalLevelPrefab;
                    additionalLevelPrefab = temp;
                }
                // Snaps cards from minXPosition in spacing steps and puts the last card at
                // maxXPosition, keeping the first card's Y and Z. With the defaults and three
                // cards this gives -250, 0, 250.
                Vector3 newLocalPosition = prefabLevelList[0].transform.localPosition;
                newLocalPosition.x = minXPosition;

                for (int i = 0; i < prefabLevelList.Length - 1; i++)
                {
                    prefabLevelList[i].transform.localPosition = newLocalPosition;
                    newLocalPosition.x += distanceBetweenPrefabs;
                }
                newLocalPosition.x = maxXPosition;
                prefabLevelList[prefabLevelList.Length - 1].transform.localPosition = newLocalPosition;
            }
        }
    }
}
