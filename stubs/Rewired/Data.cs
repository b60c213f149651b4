// Stand-in for the input library's (Rewired) data side: UserData (the actions and the default
// keyboard map, which the game's own data fills), the scene's InputManager component that starts
// the input from it and has the scene's UserDataStore load the saved maps, and the UserDataStore
// base that the game's store derives from.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired.Data
{
    public class UserData
    {
        public readonly List<InputAction> actions = new List<InputAction>();
        public readonly List<ActionElementMap> keyboardMap = new List<ActionElementMap>();
    }

    public abstract class UserDataStore : MonoBehaviour
    {
        public abstract void Save();
        public abstract void Load();
    }
}

namespace Rewired
{
    /// <summary>The scene object that starts the input; it stays loaded across scenes, and a second one removes itself.</summary>
    public class InputManager : MonoBehaviour
    {
        private static InputManager running;
        public Data.UserData userData;

        private void Awake()
        {
            if (running)
            {
                Destroy(gameObject);
                return;
            }
            running = this;
            DontDestroyOnLoad(gameObject);
            ReInput.Initialize(userData);
            GetComponent<Data.UserDataStore>()?.Load();
        }
    }
}
