// Stand-in for the input library's UI input module (Rewired.Integration.UnityUI): each frame,
// while its EventSystem is the current one, it sends Move (with the input module's repeat delay),
// and Submit to the selected object from the actions "UI Horizontal Axis", "UI Vertical Axis"
// and "UI Confirm" of player 0.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : UIBehaviour
    {
        /// <summary>Seconds before a held direction repeats, then between repeats (the input module's defaults).</summary>
        private const float RepeatDelay = 0.5f, RepeatRate = 0.1f;
        private MoveDirection heldDirection = MoveDirection.None;
        private float nextMoveTime;

        private void Update()
        {
            EventSystem system = GetComponent<EventSystem>();
            if (!system || EventSystem.current != system) return;
            GameObject selected = system.currentSelectedGameObject;
            Player player = ReInput.players.GetPlayer(0);
            if (player.GetButtonDown("UI Confirm") && selected) EventSystem.Execute<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData()));
            MoveDirection direction = Direction(player.GetAxis("UI Horizontal Axis"), player.GetAxis("UI Vertical Axis"));
            if (direction == MoveDirection.None)
            {
                heldDirection = MoveDirection.None;
                return;
            }
            float now = Runtime.unscaledTime;
            if (direction == heldDirection && now < nextMoveTime) return;
            nextMoveTime = now + (direction == heldDirection ? RepeatRate : RepeatDelay);
            heldDirection = direction;
            if (!selected) return;
            AxisEventData data = new AxisEventData { moveDir = direction };
            foreach (UnityEngine.UI.Selectable s in selected.components.OfType<UnityEngine.UI.Selectable>().ToList())
            {
                if (s.isActiveAndEnabled) s.OnMove(data);
            }
        }

        private static MoveDirection Direction(float x, float y)
        {
            if (System.Math.Abs(x) < 0.5f && System.Math.Abs(y) < 0.5f) return MoveDirection.None;
            if (System.Math.Abs(x) >= System.Math.Abs(y)) return x > 0 ? MoveDirection.Right : MoveDirection.Left;
            return y > 0 ? MoveDirection.Up : MoveDirection.Down;
        }
    }
}
