/*
 * Grows a vertical column downward by cloning the middle piece. Start silently fills it up to
 * minPieces. Once the object is visible and the dungeon camera has stopped moving, the Active
 * coroutine adds one clone every fallDelay seconds until maxPieces. Each clone is placed at the
 * bottom piece's position and ordered after the previous middle piece. The bottom piece is then
 * pushed down by displacement, and every collected animator is resynced to the first one so all
 * segments play in phase.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcidFountain : MonoBehaviour
{

    [SerializeField] private GameObject topPiece;
    [SerializeField] private GameObject midPiece;
    [SerializeField] private GameObject bottomPiece;

    [SerializeField] private float displacement = 1f;
    [SerializeField] private int minPieces;
    [SerializeField] private int maxPieces;
    [SerializeField] private float fallDelay;
    [SerializeField] private float afterCameraDelay;
    [SerializeField] private AbstractSoundSwap fallSfx;
    [SerializeField] private bool stopSfxAtEnd = false;

    private DungeonCameraController dungeonCamera;

    private bool visible = false;
    private bool ready = false;

    /// <summary>
    /// Starts at 3, the same floor that OnValidate enforces for minPieces. It grows by displacement
    /// per clone, so with displacement 1 and minPieces 5, Start adds two clones.
    /// </summary>
    private float currentPieces = 3;

    private readonly List<Animator> animators = new List<Animator>();

    private Transform lastMidTransform;

    private AudioSource audioSource;

    RandomLoopedSound loopedSound;

    void Start()
    {
        audioSource = GetComponentInChildren<AudioSource>();
        loopedSound = GetComponentInChildren<RandomLoopedSound>();
        // The random loop stays silent until Active begins, after the post-camera delay.
        if (loopedSound)
        {
            loopedSound.enabled = false;
        }
        dungeonCamera = FindObjectOfType<DungeonCameraController>();

        if (topPiece.TryGetComponent<Animator>(out Animator anim))
        {
            animators.Add(anim);
        }

        if (midPiece.TryGetComponent<Animator>(out Animator anim2))
        {
            animators.Add(anim2);
        }

        if (bottomPiece.TryGetComponent<Animator>(out Animator anim3))
        {
            animators.Add(anim3);
        }

        lastMidTransform = midPiece.transform;

        InstantiateMinPieces();
    }

    private void OnBecameVisible()
    {
        // Outside classic mode, the column only counts as visible once the scene transition has
        // finished.
        if (!Singleton<ModeSwapManager>.Instance.classicMode)
        {
            StartCoroutine(WaitUntilAlexControlAndSetVisible());
        }
        else
        {
            visible = true;
        }
    }

    private void OnBecameInvisible()
    {
        visible = false;
    }

    IEnumerator WaitUntilAlexControlAndSetVisible()
    {
        // Skips one frame before polling the transition flag.
        yield return null;
        yield return new WaitUntil(() => SceneTransitionIn.Instance.TransitionFinished);
        visible = true;
    }

    private void Update()
    {
        // ready is set inside Active and never cleared, so the growth sequence starts only once
        // per object.
        if (visible && !dungeonCamera.Moving() && !ready)
        {
            StartCoroutine(Active());
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void InstantiateMinPieces()
    {
        // Builds the initial column without fall sounds.
        while (currentPieces < minPieces)
        {
            InstantiateMidPiece(false);
        }
    }

    IEnumerator Active()
    {
        ready = true;
        yield return new WaitForSeconds(afterCameraDelay);
        if (loopedSound)
        {
            loopedSound.enabled = true;
        }

        while (currentPieces < maxPieces)
        {
            InstantiateMidPiece();
            yield return new WaitForSeconds(fallDelay);
        }

        if (stopSfxAtEnd && audioSource)
        {
            audioSource.Stop();
        }
    }

    private void InstantiateMidPiece(bool playSound = true)
    {
        GameObject pieceInstance = Instantiate(midPiece, bottomPiece.transform.position, Quaternion.identity, transform);
        // Keeps clones ordered in the hierarchy, each right after the previous middle piece.
        pieceInstance.transform.SetSiblingIndex(lastMidTransform.GetSiblingIndex() + 1);
        lastMidTransform = pieceInstance.transform;
        // Moving the bottom piece down makes the next clone spawn one step lower.
        bottomPiece.transform.Translate(0, -displacement, 0);

        if (pieceInstance.TryGetComponent<Animator>(out Animator anim))
        {
            animators.Add(anim);
            MatchAnimationTime();
        }
        currentPieces += displacement;

        // Restarts the source on each clone so every fall plays its clip from the start.
        if (playSound && audioSource && fallSfx && fallSfx.Clip())
        {
            audioSource.Stop();
            audioSource.clip = fallSfx.Clip();
            audioSource.Play();
        }
    }

    private void MatchAnimationTime()
    {
        if (animators.Count > 0)
        {
            AnimatorStateInfo referenceInfo = animators[0].GetCurrentAnimatorStateInfo(0);
            // Keeps only the fraction of the current cycle, so a normalized time of 3.25 becomes
            // 0.25.
            float referenceTime = referenceInfo.normalizedTime % 1;
            for (int i = 1; i < animators.Count; i++)
            {
                // Index 0 is the reference animator; every other animator is set to its time on
                // layer 0.
                animators[i].Play(0, 0, referenceTime);
            }
        }
    }

    void OnValidate()
    {
        if (minPieces < 3)
        {
            minPieces = 3;
        }
    }
}
