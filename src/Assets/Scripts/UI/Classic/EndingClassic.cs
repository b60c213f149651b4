/*
 * Scrolls this object upward every frame and loads the main menu once the limit transform reaches
 * maxLimitPosition.
 */
using Assets.Scripts.Manager;

using UnityEngine;

namespace Assets.Scripts.UI.Classic
{
    public class EndingClassic : MonoBehaviour
    {
        [SerializeField]
        private float speed;

        [SerializeField]
        private Transform limit;

        [SerializeField]
        private float maxLimitPosition;

        private void Update()
        {
            // speed is in units per second along local up, independent of frame rate.
            transform.Translate(0, speed * Time.deltaTime, 0);

            if (limit.position.y >= maxLimitPosition)
            {
                Singleton<SceneLoader>.Instance.LoadMainMenu();
            }
        }
    }
}
