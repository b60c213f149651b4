/*
 * Punchable effect. When punched, it sets the duration on Alex's freeze controller, enables it and
 * plays the effect sound. Nothing happens when there is no freeze controller.
 */
using UnityEngine;

public class Freezer : MonoBehaviour, IPunchable
{
    [SerializeField]
    private float duration;

    [SerializeField]
    private AbstractSoundSwap effectSound;

    public void OnPunch() {
        if (AKUtils.AlexFreezeController()) {
            AKUtils.AlexFreezeController().Duration = duration;
            AKUtils.AlexFreezeController().enabled = true;
            AudioManager.Instance.PlaySound(effectSound);
        }
    }
}
