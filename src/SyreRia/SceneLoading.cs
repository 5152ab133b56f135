using UnityEngine;

namespace SyreRia
{
    /// <summary>The loading view: shown while a scene loads, its bar follows the load's progress.</summary>
    public class SceneLoading : MonoBehaviour
    {
        [SerializeField]
        private ProgressBar progressBar;

        private bool following;

        public void ProgressSceneLoad()
        {
            gameObject.SetActive(true);
            progressBar.setValue(0f);

            if (!following)
            {
                following = true;
                GALROREL.I.Screens.ProgressEvent += onProgress;
            }
        }

        private void onProgress(float progress)
        {
            if (this != null)
            {
                progressBar.setValue(progress, true);
            }
        }

        private void OnDestroy()
        {
            if (following)
            {
                GALROREL.I.Screens.ProgressEvent -= onProgress;
            }
        }
    }
}
