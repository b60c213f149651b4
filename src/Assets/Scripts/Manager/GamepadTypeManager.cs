/*
 * Tracks which kind of controller player 0 last used and broadcasts it as a GamepadType. Awake
 * registers with Rewired's last-active-controller-changed event. Each change, and each OnEnable,
 * passes a controller name to ActiveControllerEvent. That method stores the name in the static
 * currentControllerName, matches lowercase substrings to pick a type, caches the type and invokes
 * gamepadChangedDelegate. Any name that matches no key becomes Keyboard. CurrentGamepad returns
 * the cached type and falls back to Keyboard before any event.
 */
using Rewired;
using Rewired.Integration.UnityUI;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Manager
{
    public class GamepadTypeManager : Singleton<GamepadTypeManager>
    {
        /// <summary>
        /// Static, so the last name outlives this instance, and the OnEnable of a later instance
        /// replays it instead of querying Rewired.
        /// </summary>
        public static string currentControllerName;
        private const string JOYCON = "joy-con";
        private const string NINTENDO = "nintendo";
        private const string PROCONTROLLER = "pro controller";
        private const string XINPUT = "xinput";
        private const string SONY = "sony";
        private const string PLAYSTATION = "playstation";
        private const string DUALSENSE = "dualsense";
        private Player player;
        private PlayerActiveControllerChangedDelegate activeControllerDelegate;
        /// <summary>
        /// Null until the first classification. CurrentGamepad turns null into Keyboard.
        /// </summary>
        private GamepadType? currentGamepadType;
        public GamepadChangedDelegate gamepadChangedDelegate;
        public delegate void GamepadChangedDelegate(GamepadType gamepadType);

        public enum GamepadType
        {
            NintendoSwitch,
            MicrosoftXbox,
            SonyPlayStationDualShock,
            SonyPlayStationDualSense,
            Keyboard
        }

        protected override void Awake()
        {
            base.Awake();

            player = ReInput.players.GetPlayer(0);
            activeControllerDelegate = ActiveControllerEvent;
            player.controllers.AddLastActiveControllerChangedDelegate(activeControllerDelegate);
        }

        private void OnEnable()
        {
            // Handles three cases in order. With nothing used yet and no stored name, Keyboard is
            // broadcast directly and the cached type is left unset. A stored name takes priority
            // over Rewired's last active controller. Otherwise the last active controller's name
            // is classified.
            if (player.controllers.GetLastActiveController() == null && currentControllerName == null)
            {
                gamepadChangedDelegate?.Invoke(GamepadType.Keyboard);
            }
            else if (currentControllerName != null)
            {
                ActiveControllerEvent(currentControllerName);
            }
            else
            {
                ActiveControllerEvent(player.controllers.GetLastActiveController().name);
            }     
        }

        private void Update()
        {
            // Debug aid: a long press of "UI Pause" logs the stored controller name.
            if (player.GetButtonLongPressDown("UI Pause"))
            {
                Debug.Log("GAMEPAD DETECTED: " + currentControllerName);
            }
        }

        private void OnDestroy()
        {
            // Unregisters the delegate instance kept from Awake.
            player.controllers.RemoveLastActiveControllerChangedDelegate(activeControllerDelegate);
        }

        /// <summary>
        /// Adapter for Rewired's delegate signature. A null controller produces no update.
        /// </summary>
        private void ActiveControllerEvent(Player player, Controller controller)
        {
            if (controller != null)
            {
                ActiveControllerEvent(controller.name);
            }
        }

        private void ActiveControllerEvent(string controllerName)
        {
            currentControllerName = controllerName;

            // Order matters. For example, "Sony DualSense" lowercases to "sony dualsense", which
            // contains both "dualsense" and "sony". Testing dualsense before sony/playstation
            // yields SonyPlayStationDualSense rather than DualShock.
            if (ControllerPlatform(JOYCON) || ControllerPlatform(NINTENDO) || ControllerPlatform(PROCONTROLLER))
            {
                currentGamepadType = GamepadType.NintendoSwitch;
                gamepadChangedDelegate?.Invoke(GamepadType.NintendoSwitch);
            }
            else if (ControllerPlatform(XINPUT))
            {
                currentGamepadType = GamepadType.MicrosoftXbox;
                gamepadChangedDelegate?.Invoke(GamepadType.MicrosoftXbox);
            }
            else if (ControllerPlatform(DUALSENSE))
            {
                currentGamepadType = GamepadType.SonyPlayStationDualSense;
                gamepadChangedDelegate?.Invoke(GamepadType.SonyPlayStationDualSense);
            }
            else if (ControllerPlatform(SONY) || ControllerPlatform(PLAYSTATION))
            {
                currentGamepadType = GamepadType.SonyPlayStationDualShock;
                gamepadChangedDelegate?.Invoke(GamepadType.SonyPlayStationDualShock);
            }
            else
            {
                currentGamepadType = GamepadType.Keyboard;
                gamepadChangedDelegate?.Invoke(GamepadType.Keyboard);
            }
        }

        private bool ControllerPlatform(string key)
        {
            // Reached only when a null name was stored. The first of the player's controllers then
            // supplies the name, and First throws if the player has no controllers.
            if (currentControllerName == null)
            {
                currentControllerName = player.controllers.Controllers.First().name;
            }

            // The match is a case-insensitive substring test: "Pro Controller" becomes "pro
            // controller" and matches PROCONTROLLER.
            return currentControllerName.ToLower().Contains(key);
        }

        public void LogCurrentGamePad()
        {
            if (player != null)
            {
                Debug.Log(player.controllers.GetLastActiveController().name);
            }
        }

        /// <summary>
        /// Once the Keyboard default is filled in, it stays cached until a real controller event
        /// replaces it.
        /// </summary>
        public GamepadType CurrentGamepad()
        {
            if (!currentGamepadType.HasValue)
            {
                currentGamepadType = GamepadType.Keyboard;
            }
            return currentGamepadType.Value;
        }
    }
}
