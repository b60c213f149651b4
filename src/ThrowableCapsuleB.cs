using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

public class ThrowableCapsuleB : ThrowableItem {
    [SerializeField] private GameObject shieldPrefab;
    [SerializeField] private float shieldDuration;

    protected override void Start() {
        base.Start();
    }

    protected override void UseThrowable() {
        // Run by the game controller, so the shield still ends when the capsule is destroyed on
        // leaving view.
        GameController.Instance.StartCoroutine(ShieldCoroutine());
    }

    /// <summary>
    /// Attaches a shield to Alex, disables punching and makes Alex invincible for shieldDuration.
    /// Afterwards both are restored.
    /// </summary>
    IEnumerator ShieldCoroutine() {
        GameObject shield = Instantiate(shieldPrefab, AKUtils.Alex().transform);
        AKUtils.AlexPunchController().enabled = false;
        GameController.Instance.SetInvincible(true, false);
        yield return new WaitForSeconds(shieldDuration);
        Destroy(shield);
        AKUtils.AlexPunchController().enabled = true;
        GameController.Instance.SetInvincible(false);
    }
}
