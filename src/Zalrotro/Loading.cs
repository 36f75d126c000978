using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Zalrotro
{
    public class Loading : MonoBehaviour
    {
        private AsyncOperation asynchOperation;
        public Text LoadingPercentage;
        public Image LoadingFiller;
        public bool ShowAds;

        /// <summary>
        /// This method is used to loadup another scene.
        /// </summary>
        /// <param name="SceneName"> Scene name to be loaded.  It should be among all Buildsetting of the game.</param>
        public void LoadScene(string SceneName)
        {
            if (SceneName == "Gameplay")
            {
                ShowAds = true;
            }
            else
            {
                ShowAds = false;
            }

            asynchOperation = SceneManager.LoadSceneAsync(SceneName);
        }

        /// <summary>
        /// This method is used to loadup another scene.
        /// </summary>
        /// <param name="SceneIndex"> Scene to be loaded.  int is the index of build setting of the game.</param>
        public void LoadScene(int SceneIndex)
        {
            if (System.IO.Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(SceneIndex)) == "Gameplay")
            {
                ShowAds = true;
            }
            else
            {
                ShowAds = false;
            }

            asynchOperation = SceneManager.LoadSceneAsync(SceneIndex);
        }


        // Update is called once per frame
        void Update()
        {
            if (asynchOperation != null)
            {
                // The format pads the number, so 0.05 progress shows as "05.0 %". Unity keeps
                // progress at about 0.9 while activation is pending, so the display can stop near
                // 90.
                LoadingPercentage.text = (asynchOperation.progress * 100).ToString("00.0") + " %" ;
                LoadingFiller.fillAmount = asynchOperation.progress;

                // This runs again on every frame after progress passes 0.5, so OnLoadingGameplay
                // is called many times during one load.
                if (asynchOperation.progress > 0.5f && ShowAds)
                {
					if (AdsManager.Instance != null) {
						AdsManager.Instance.OnLoadingGameplay ();
					}
                    
                }
            }
        }
    }
}
