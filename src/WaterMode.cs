/*
 * A water entry zone. When walking Alex enters, it plays the dip sound and underwater ambience,
 * turns on the sound-effect low-pass and optional music, and replaces Alex with the water form at
 * the same spot. A falling Alex only makes a splash.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class WaterMode : MonoBehaviour {
    [SerializeField] GameObject alexWaterPrefab;
    [SerializeField] ParticlesSwap dipParticles;
    [SerializeField] bool playWaterMusic = true;

    private RandomSoundSwap dipSound;

    void Start() {
        dipSound = GetComponent<RandomSoundSwap>();
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.TryGetComponent(out AlexMovementController alex)) {
            AudioManager.Instance.PlaySound(dipSound.Clip());
            AudioManager.Instance.PlayUnderwaterAmbient();
            AudioManager.Instance.EnableSfxLowpass();
            if (playWaterMusic) {
                AudioManager.Instance.PlayUnderwaterMusic();
            }

            dipParticles.Spawn(alex.transform.position);
            // The music choice is stored on SceneLoader for use outside this object.
            SceneLoader.WaterModePlayMusic = playWaterMusic;
            // The position read on the next line is still valid, because Destroy applies at the
            // end of the frame.
            Destroy(collider.gameObject);
            Instantiate(alexWaterPrefab, collider.transform.position, new Quaternion());
        } else if (collider.TryGetComponent(out AlexFallingController alexFalling)) {
            dipParticles.Spawn(alexFalling.transform.position);
        }
    }
}
