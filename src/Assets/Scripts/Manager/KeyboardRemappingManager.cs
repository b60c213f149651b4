/*
 * Runs keyboard rebinding for player 0 through Rewired InputMappers. StartListening turns the
 * requested KeyboardActions into Rewired actions via the serialized name table, remembers the
 * calling selector and disables UI navigation. After 0.1 s of real time it starts one mapper per
 * action, each replacing that action's first binding in the first keyboard map. A captured key
 * updates the selector's sprite and stores the key code for every action of the selector in
 * OptionsManager.KeyboardMap. A stopped mapper cancels the selector and restores navigation 0.1 s
 * later. Any gamepad-type broadcast stops and discards all mappers.
 */
using Rewired;
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Rewired.Integration.UnityUI;
using System;
using Assets.Scripts.ScriptableObjects;

namespace Assets.Scripts.Manager
{
    public class KeyboardRemappingManager : Singleton<KeyboardRemappingManager>
    {
        #region Fields
        /// <summary>
        /// Static mirror of the EventSystem's enabled state, so other code can check whether UI
        /// navigation is on. It is true until the first remap.
        /// </summary>
        public static bool UIActive { get; private set; } = true;

        /// <summary>
        /// Table from KeyboardAction to Rewired action name. Requested actions missing from it are
        /// skipped silently by FindAll.
        /// </summary>
        [SerializeField] private List<ActionName> actionNames;
        [SerializeField] private KeySpriteMapping keySpriteMapping;
        public KeySpriteMapping KeySpriteMapping => keySpriteMapping;
        private Player player;
        private ControllerMap keyboardMap;
        private KeyboardRemappingSelector selector;

        private readonly List<InputMapper> inputMappers = new();

        private EventSystem eventSystem;
        public KeyboardKeyMapped keyboardKeyMappedDelegate;
        public delegate void KeyboardKeyMapped();

        [Serializable]
        private class ActionName
        {
            public KeyboardAction action;
            public string name;
        }
        #endregion

        #region EventsMethods
        protected override void Awake()
        {
            base.Awake();

            player = ReInput.players.GetPlayer(0);
            keyboardMap = KeyboardMap();
            // Requires GamepadTypeManager.Instance to exist already. Every broadcast, including
            // Keyboard, aborts remapping.
            Singleton<GamepadTypeManager>.Instance.gamepadChangedDelegate += StopRemapping;
        }
        #endregion

        #region CallbackMethods
        private bool IsElementAllowed(ControllerPollingInfo controllerInfo)
        {
            // Only keys that KeySpriteMapping allows can be captured. The mapper ignores other
            // keys.
            return KeySpriteMapping.IsKeyAllowed(controllerInfo.keyboardKey);
        }

        #endregion

        #region NormalMethods
        public void StartListening(List<KeyboardAction> actions, KeyboardRemappingSelector keyboardRemappingSelector)
        {
            // This local list shadows the field of the same name and keeps only the entries whose
            // action was requested.
            List<ActionName> actionNames = this.actionNames.FindAll(x => actions.Contains(x.action));
            List<InputAction> actionsToRemap = new List<InputAction>(actionNames.Count);
            foreach (ActionName actionName in actionNames)
            {
                // ActionNameToAction returns null when no Rewired action has this name.
                actionsToRemap.Add(ActionNameToAction(actionName.name));
            }
            selector = keyboardRemappingSelector;
            StartCoroutine(StartListeningDelayed(actionsToRemap));
        }

        private IEnumerator StartListeningDelayed(List<InputAction> actionsToRemap)
        {
            // Rebuilding the list replaces mappers from any earlier call. Mapper i is later
            // started for action i, so both lists have the same length.
            CreateInputMappers(actionsToRemap.Count);
            SetUINavigationState(false);
            // The wait uses real time, so it also passes while the game is paused with timeScale
            // 0.
            yield return new WaitForSecondsRealtime(0.1f);
            for (int i = 0; i < actionsToRemap.Count; ++i)
            {
                inputMappers[i].Start(new InputMapper.Context()
                {
                    actionId = actionsToRemap[i].id,
                    controllerMap = keyboardMap,
                    actionRange = AxisRange.Full,
                    actionElementMapToReplace = keyboardMap.ElementMapsWithAction(actionsToRemap[i].id).First()
                }
                );
            }
        }

        /// <summary>
        /// Runs on the StoppedEvent of each mapper. With several mappers, each one cancels the
        /// selector and schedules its own UI reactivation.
        /// </summary>
        private void OnStopped(InputMapper.StoppedEventData data)
        {
            selector.CancelRemapping();
            StartCoroutine(ActivateUIDelayed());
        }

        private IEnumerator ActivateUIDelayed()
        {
            yield return new WaitForSecondsRealtime(0.1f);
            SetUINavigationState(true);
            // Returns focus to the selector that started the remap.
            GetEventSystem().SetSelectedGameObject(selector.gameObject);
        }

        private InputAction ActionNameToAction(string actionName)
        {
            InputAction action = null;
            // There is no break, so if names repeat the last match wins. The result is null when
            // nothing matches.
            foreach (InputAction inputAction in Rewired.ReInput.mapping.Actions)
            {
                if (inputAction.name == actionName)
                {
                    action = inputAction;
                }    
            }
            return action;
        }

        private ControllerMap KeyboardMap()
        {
            // Uses the first keyboard map of player 0. First throws if the player has none.
            return player.controllers.maps.GetAllMaps(ControllerType.Keyboard).First();
        }

        private void OnInputMapped(InputMapper.InputMappedEventData eventData)
        {
            // Every action associated with the selector receives the same key code.
            selector.UpdateSprite(eventData.actionElementMap.keyboardKeyCode);
            foreach (KeyboardAction action in selector.AssociatedActions)  
            {
                OptionsManager.KeyboardMap.SetKeyCode(action, eventData.actionElementMap.keyboardKeyCode);
            }
        }

        private void SetUINavigationState(bool state)
        {
            UIActive = state;
            GetEventSystem().enabled = state;
        }

        private EventSystem GetEventSystem()
        {
            if (eventSystem == null)
            {
                // The search is cached. A null field, including a destroyed EventSystem that
                // compares equal to null, triggers a new search.
                eventSystem = FindObjectOfType<EventSystem>();
            }
            return eventSystem;
        }

        private void CreateInputMappers(int count)
        {
            inputMappers.Clear();
            for (int i = 0; i < count; ++i)
            {
                InputMapper inputMapper = new InputMapper();
                inputMapper.options.ignoreMouseXAxis = true;
                inputMapper.options.ignoreMouseYAxis = true;
                // Modifier keys such as Shift can be bound alone and bound at once (hold duration
                // 0), but no key combined with a modifier is accepted.
                inputMapper.options.allowKeyboardModifierKeyAsPrimary = true;
                inputMapper.options.allowKeyboardKeysWithModifiers = false;
                inputMapper.options.holdDurationToMapKeyboardModifierKeyAsPrimary = 0;
                inputMapper.options.timeout = 0;
                // With conflict checking off, a key may end up bound to several actions.
                inputMapper.options.checkForConflicts = false;
                inputMapper.InputMappedEvent += OnInputMapped;
                inputMapper.StoppedEvent += OnStopped;
                inputMapper.options.isElementAllowedCallback = IsElementAllowed;
                inputMappers.Add(inputMapper);
            }
        }

        /// <summary>
        /// The gamepad type is ignored: any broadcast stops every mapper and empties the list.
        /// </summary>
        private void StopRemapping(GamepadTypeManager.GamepadType gamepadType)
        {
            foreach (InputMapper inputMapper in inputMappers)
            {
                inputMapper?.Stop();
            }
            inputMappers.Clear();
        }
        #endregion
    }
}
