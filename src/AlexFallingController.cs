/*
 * Plays its sound on spawn and registers StartSwimming with the scene's BottomLevel. When that
 * callback runs, it replaces itself with the swimming prefab and switches the audio to underwater
 * music, ambience and an sfx lowpass.
 */
using UnityEngine;

public class AlexFallingController : MonoBehaviour
{
    [SerializeField] private GameObject alexSwimPrefab;

    private void Start()
    {
        AKUtils.PlaySoundIfNotNull(GetComponent<AudioSource>(), GetComponent<AbstractSoundSwap>());

        FindObjectOfType<BottomLevel>().UseBottomLevel(StartSwimming);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Detaching on the first collision stops the object from following the camera it was
        // created under.
        transform.SetParent(null);
    }

    private void StartSwimming()
    {
        // Destruction is deferred, so the position read on the next line is still valid.
        Destroy(gameObject);
        Instantiate(alexSwimPrefab, transform.position, new Quaternion());

        AudioManager.Instance.PlayUnderwaterMusic();
        AudioManager.Instance.PlayUnderwaterAmbient();
        AudioManager.Instance.EnableSfxLowpass();
    }
}
