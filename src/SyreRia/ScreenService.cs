using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SyreRia
{
    /// <summary>
    /// Loads the scenes (the game scene of the mode and orientation, the maintenance scene) and knows the screen of the
    /// loaded one.
    /// </summary>
    public class ScreenService : MonoBehaviour, IGalrorelService
    {
        public enum CommonScene
        {
            GameScenePortrait,
            GameSceneLandscape,
            GameSceneAirport,
            GameScenePremium,
            MaintenanceScene
        }

        public enum Orientation
        {
            Portrait,
            Landscape
        }

        public delegate void ProgressDelegate(float progress);
        public delegate void SceneStartDelegate(CommonScene scene);

        public event ProgressDelegate ProgressEvent;
        public event SceneStartDelegate SceneStartEvent;

        private CommonScene currentScene;
        private AbstractScreen currentScreen;
        private GameSceneView gameSceneView;
        private bool pendingSessionExistsError;

        #region Properties
        public CommonScene CurrentScene
        {
            get { return currentScene; }
        }

        public Orientation CurrentOrientation
        {
            get { return Screen.width > Screen.height ? Orientation.Landscape : Orientation.Portrait; }
        }

        /// <summary>
        /// The screen of the loaded game scene; it sets itself when it wakes.
        /// </summary>
        public AbstractScreen CurrentScreen
        {
            get { return currentScreen; }
            set { currentScreen = value; }
        }

        public GameSceneView GameSceneView
        {
            get
            {
                if (gameSceneView == null)
                {
                    gameSceneView = FindObjectOfType<GameSceneView>();
                }
                return gameSceneView;
            }
        }

        /// <summary>
        /// Set when the server refused a session because it is open on another device; the welcome flow clears it.
        /// </summary>
        public bool PendingSessionExistsError
        {
            get { return pendingSessionExistsError; }
            set { pendingSessionExistsError = value; }
        }
        #endregion

        #region IGalrorelService
        public void Initialize()
        {
        }

        public void Clear()
        {
        }
        #endregion

        #region Public
        public void LoadGameScene()
        {
            if (GALROREL.I.IsAirport)
            {
                loadScene(CommonScene.GameSceneAirport);
            }
            else if (GALROREL.I.IsPremium)
            {
                loadScene(CommonScene.GameScenePremium);
            }
            else if (CurrentOrientation == Orientation.Landscape)
            {
                loadScene(CommonScene.GameSceneLandscape);
            }
            else
            {
                loadScene(CommonScene.GameScenePortrait);
            }
        }

        public void LoadMaintenanceScene()
        {
            loadScene(CommonScene.MaintenanceScene);
        }
        #endregion

        #region Private
        private void loadScene(CommonScene scene)
        {
            StartCoroutine(loadSceneRoutine(scene));
        }

        private IEnumerator loadSceneRoutine(CommonScene scene)
        {
            currentScene = scene;

            int frame = Time.frameCount;
            if (ProgressEvent != null)
            {
                ProgressEvent(1f);
            }
            SceneManager.LoadScene(scene.ToString());

            // The scene is there in the next frame, its objects awake and started.
            while (Time.frameCount == frame)
            {
                yield return null;
            }

            // The progress listeners belonged to the scene that was left.
            ProgressEvent = null;

            if (SceneStartEvent != null)
            {
                SceneStartEvent(scene);
            }
        }
        #endregion
    }
}
