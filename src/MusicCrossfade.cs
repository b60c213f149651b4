/*
 * When the player enters the trigger, starts a crossfade to crossfadeMusic if none is already
 * playing. While the player stays inside, the crossfade amount follows the player's horizontal
 * position across the box. The amount only ever rises, so walking back does not undo the fade.
 */
using UnityEngine;

public class MusicCrossfade : MonoBehaviour
{
    [SerializeField] private AudioClip crossfadeMusic = null;
    [SerializeField] private float delay = 0;

    private float distance = 0;
    private float highestCrossfadeValue;

    // Start is called before the first frame update
    void Start()
    {
        // Half the box's world width: lossyScale x times half the collider's size.x.
        distance = transform.lossyScale.x * (gameObject.GetComponent<BoxCollider2D>().size.x / 2);
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !AudioManager.Instance.IsPlayingCrossfade())
        {
            AudioManager.Instance.PlayMusicCrossFade(crossfadeMusic, delay);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Measured from the transform, not the collider offset: -1 at the left edge and +1 at
            // the right. With distance 5 and the player 2.5 right of centre this gives 0.5, and
            // the next line turns that into 0.75.
            float crossfadeValue = (collision.transform.position.x - transform.position.x) / distance;
            crossfadeValue = (crossfadeValue + 1) / 2;

            // highestCrossfadeValue starts at 0 and is never lowered, so only increases reach
            // AudioManager.
            if (crossfadeValue > highestCrossfadeValue)
            {
                AudioManager.Instance.MusicCrossfade(crossfadeValue);
                highestCrossfadeValue = crossfadeValue;
            }
        }
    }
}
