/*
 * On Awake, picks between this GameObject and an optional alternative by platform. On Switch, the
 * alternative is activated and this object deactivated; everywhere else it is the reverse.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Assets.Scripts.Environment
{
    public class NintendoSwitchAlternative : MonoBehaviour
    {
        /// <summary>
        /// FormerlySerializedAs keeps inspector values saved under the name alternative.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("alternative")]
        private GameObject switchAlternative;

        private void Awake()
        {
            if (Application.platform == RuntimePlatform.Switch)
            {
                if(switchAlternative)
                {
                    switchAlternative.SetActive(true);
                }

                gameObject.SetActive(false);
            }
            else
            {
                if (switchAlternative)
                {
                    switchAlternative.SetActive(false);
                }

                gameObject.SetActive(true);
            }
        }
    }
}
