/*
 * Loads scenes and carries the player's position across them in static state.
 * LoadTransitionToLevel is the common path. It ignores calls while a load is pending, clears
 * per-level start data when the scene changes and records whether the player is leaving a shop. It
 * then either plays the out transition while loading asynchronously with activation held back, or
 * loads synchronously. LoadSceneAfterTransition later releases the held scene. On each scene's
 * Start the loader finds the camera and transitions, moves or respawns the player through
 * RelocateAlex, and starts the in transition one frame later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using Assets.Scripts.UI;

namespace Assets.Scripts.Manager
{
    public class SceneLoader : Singleton<SceneLoader>
    {
        public static string NextLevel { get; set; }
        /// <summary>
        /// Respawn point; null means none. It is cleared whenever a different scene loads, so it
        /// takes effect only when the same scene is reloaded.
        /// </summary>
        public static Vector3? SafePosition { get; set; }
        public static bool SafePositionWaterMode { get; set; }
        public static bool SafePositionBottomLevel { get; set; }
        public static bool WaterModePlayMusic { get; set; }
        public static bool ComingFromShop { get; private set; }
        /// <summary>
        /// Set when a load begins and never reset to false in this class.
        /// </summary>
        public bool LoadingLevel { get; private set; }
        [SerializeField] private GameObject alexWaterPrefab;
        [SerializeField] private GameObject loadingScreen;
        private AircraftCamera aircraftCamera;
        private SceneTransitionIn sceneTransitionIn;
        private SceneTransitionOut sceneTransitionOut;
        private AsyncOperation preloadedScene;

        // This values are stored between scenes to allow transitions into levels preserving alex position
        private static Vector3 previousSceneAlexPosition;
        /// <summary>
        /// A one-shot flag: RelocateAlex consumes it on the next scene's Start.
        /// </summary>
        private static bool loadPreviousAlexPosition = false;

        private IEnumerator Start()
        {
            aircraftCamera = FindObjectOfType<AircraftCamera>();
            sceneTransitionIn = FindObjectOfType<SceneTransitionIn>();
            sceneTransitionOut = FindObjectOfType<SceneTransitionOut>();

            // Runs before the in transition, so the player is already placed when the scene is
            // revealed.
            RelocateAlex();

            if (sceneTransitionIn)
            {
                // One frame lets every other Start in the scene run, such as subscribers to the
                // transition's finished event, before the transition begins.
                yield return null;
                sceneTransitionIn.StartTransition();
            }
        }

        public void RelocateAlex()
        {
            // A position saved before a shop trip takes priority over SafePosition.
            if (loadPreviousAlexPosition)
            {
                loadPreviousAlexPosition = false;
                // The camera's colliders are switched off for 0.1 s while the player is moved.
                StartCoroutine(CameraCollidersBlinkCoroutine());
                AKUtils.Alex().transform.position = previousSceneAlexPosition;
            }
            else if (SafePosition != null)
            {
                // With an AircraftCamera, only the camera's x moves to the safe point, and this
                // branch leaves the player where it is.
                if (aircraftCamera)
                {
                    aircraftCamera.transform.position = new(SafePosition.Value.x, aircraftCamera.transform.position.y, aircraftCamera.transform.position.z);
                }
                else
                {
                    // z is forced to 0 before the point is used.
                    SafePosition = new(SafePosition.Value.x, SafePosition.Value.y, 0);
                    // If the respawn point is in water and the current player has no swim
                    // controller, the player is replaced by the water prefab, whose swim
                    // controller is enabled only in classic mode. Underwater music plays only when
                    // WaterModePlayMusic is set, but the ambient sound and the SFX low-pass always
                    // start.
                    if (SafePositionWaterMode && !AKUtils.AlexSwimController())
                    {
                        Destroy(AKUtils.Alex());
                        Instantiate(alexWaterPrefab, SafePosition.Value, Quaternion.identity);
                        AKUtils.AlexSwimController().enabled = ModeSwapManager.Instance.classicMode;
                        if (WaterModePlayMusic)
                        {
                            AudioManager.Instance.PlayUnderwaterMusic();
                        }
                        AudioManager.Instance.PlayUnderwaterAmbient();
                        AudioManager.Instance.EnableSfxLowpass();
                        if (SafePositionBottomLevel)
                        {
                            // The bottom-level setup plays underwater music whether or not
                            // WaterModePlayMusic is set.
                            StartCoroutine(WaitAndInitializeAtBottomLevel());
                        }
                    }
                    else
                    {
                        AKUtils.Alex().transform.position = SafePosition.Value;
                    }
                }
                GameController.Instance.StartInvincibilityCoroutine();
                // Cloth.ClearTransformMotion keeps the teleport from feeding a sudden jump into
                // the cloth simulation.
                AKUtils.Alex().GetComponentInChildren<Cloth>()?.ClearTransformMotion();
            }
        }

        /// <summary>
        /// The same scene name is passed on, so without debug the start data such as SafePosition
        /// survives the reload.
        /// </summary>
        public void ReloadLevel(bool debug = false)
        {
            if (debug)
            {
                CleanStartingParameters();
                ShopInterior.CleanBoughtItems();
                EglePuzzle.startFree = false;
            }

            LoadLevel(SceneManager.GetActiveScene().name);
        }

        public void LoadLevel(string sceneName)
        {
            // Clearing the out transition forces a synchronous load. The field stays null on this
            // loader until the next scene's Start finds it again.
            sceneTransitionOut = null;
            LoadTransitionToLevel(sceneName);
        }

        public void LoadShopLevel()
        {
            if (ModeSwapManager.Instance.classicMode)
            {
                LoadTransitionToLevel("shop_classic", true, false);
            }
            else
            {
                LoadTransitionToLevel("shop", true, false);
            }
        }

        public void LoadTransitionToLevel(string sceneName, bool saveAlexPosition, bool loadAlexPosition)
        {
            // The flag is static, so it carries into the next scene's RelocateAlex.
            loadPreviousAlexPosition = loadAlexPosition;
            if (saveAlexPosition)
            {
                previousSceneAlexPosition = AKUtils.Alex().transform.position;
            }
            LoadTransitionToLevel(sceneName);
        }

        public void LoadInterstitialMap(string sceneName)
        {
            // Stored for LoadNextLevel and PreloadNextLevel, which the interstitial map can call
            // later.
            NextLevel = sceneName;
            if (ModeSwapManager.Instance.classicMode)
            {
                LoadTransitionToLevel("interstitial_map_classic");
            }
            else
            {
                LoadTransitionToLevel("interstitial_map");
            }
        }

        public void LoadNextLevel()
        {
            LoadTransitionToLevel(NextLevel);
        }

        public void LoadTransitionToLevel(string sceneName)
        {
            // This is added to avoid double Alex spawn on bug scene load
            if (!LoadingLevel)
            {
                // Examples: shop to level_1 clears the start data and sets ComingFromShop while
                // keeping bought items. level_1 to level_2 clears ComingFromShop and bought items.
                // level_1 to shop keeps the items. Reloading the same scene keeps the start data
                // and items.
                string currentSceneName = SceneManager.GetActiveScene().name;

                // Delete starting parameters in case of new level
                if (currentSceneName != sceneName)
                {
                    CleanStartingParameters();
                    if (IsShopLevel(currentSceneName))
                    {
                        ComingFromShop = true;
                    }
                    else
                    {
                        ComingFromShop = false;
                        if (!IsShopLevel(sceneName))
                        {
                            ShopInterior.CleanBoughtItems();
                        }
                    }
                }
                else
                {
                    ComingFromShop = false;
                }

                // On this path activation waits until LoadSceneAfterTransition or
                // LoadPreloadedLevel allows it.
                if (sceneTransitionOut)
                {
                    sceneTransitionOut.StartTransition();
                    PreloadLevel(sceneName);
                }
                else
                {
                    if (VibrationManager.Instance)
                    {
                        VibrationManager.Instance.StopVibration();
                    }
                    SceneManager.LoadScene(sceneName);
                }
                // Also set after the synchronous LoadScene, which completes on the next frame, so
                // repeated calls in this frame are ignored.
                LoadingLevel = true;
            }
        }

        public void LoadMainMenu()
        {
            LoadTransitionToLevel(DemoMode.DemoModeEnabled ? "demo_menu" : "main_menu");
        }

        public void LoadSceneAfterTransition()
        {
            LoadPreloadedLevel();
        }

        private IEnumerator CameraCollidersBlinkCoroutine()
        {
            // GetComponentsInParent includes the camera's own colliders and those of its
            // ancestors.
            Collider2D[] cameraColliders = Camera.main.GetComponentsInParent<Collider2D>();
            foreach (Collider2D camCollider in cameraColliders)
            {
                camCollider.enabled = false;
            }
            yield return new WaitForSeconds(0.1f);
            foreach (Collider2D camCollider in cameraColliders)
            {
                camCollider.enabled = true;
            }
        }

        /// <summary>
        /// The water-mode and music flags are not reset. They matter only while SafePosition is
        /// set.
        /// </summary>
        private void CleanStartingParameters()
        {
            SafePosition = null;
            DungeonCameraController.ClearPosition();
            SafePositionBottomLevel = false;
        }

        private IEnumerator WaitAndInitializeAtBottomLevel()
        {
            yield return new WaitForEndOfFrame();
            FindObjectOfType<BottomLevel>()?.CameraToBottomLevel();
            AudioManager.Instance.PlayUnderwaterMusic();
            AudioManager.Instance.PlayUnderwaterAmbient();
        }

        private bool IsShopLevel(string levelName)
        {
            return levelName == "shop" || levelName == "shop_classic";
        }

        #region Async scene loading
        public void PreloadNextLevel()
        {
            PreloadLevel(NextLevel);
        }

        public void PreloadLevel(string levelName)
        {
            // With activation off, Unity loads the scene in the background but holds it (progress
            // stops at 0.9) until allowSceneActivation becomes true.
            preloadedScene = SceneManager.LoadSceneAsync(levelName);
            preloadedScene.allowSceneActivation = false;
        }

        /// <summary>
        /// Requires an earlier PreloadLevel call, since preloadedScene is otherwise unset.
        /// </summary>
        public void LoadPreloadedLevel()
        {
            LoadingLevel = true;

            if (loadingScreen != null) { loadingScreen.SetActive(true); }
            StartCoroutine(WaitAndLoadPreloadedLevel());
        }

        private IEnumerator WaitAndLoadPreloadedLevel()
        {
            // The one-frame yield gives the loading screen a frame to appear before the scene
            // activates.
            yield return null;
            if (VibrationManager.Instance)
            {
                VibrationManager.Instance.StopVibration();
            }
            preloadedScene.allowSceneActivation = true;
        }

        #endregion
    
    }
}
