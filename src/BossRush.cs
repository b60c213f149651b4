/*
 * Runs a boss rush as a chain of fights. Awake takes, for each fight parent, its first Killable as
 * the boss and its first BossBattle as the fight object, and activates only the first fight
 * object. Update polls until the current boss is destroyed, then hides that fight and starts an
 * interlude: the milestone counter rises, the curtain drops and the animals applaud. If fights
 * remain, Alex walks to alexPosition, the next fight parent and later its fight object are
 * activated, and the curtain rises.
 */
using System.Collections;
using UnityEngine;

public class BossRush : MonoBehaviour
{
    [SerializeField] private GameObject[] fightParents;
    [SerializeField] private GameObject animalsParent;
    [SerializeField] private float applauseDesynchronization;
    [SerializeField] private AudioClip applauseSfx;
    [SerializeField] private Animator curtainAnimator;
    [SerializeField] private Animator milestonesAnimator;
    [SerializeField] private float timeBetweenBattles;
    [SerializeField] private float timeForCurtainToGetDown;
    public Transform alexPosition;
    private GameObject[] bosses;
    private GameObject[] fights;
    private int current;
    private Animator[] animalsAnimators;
    private bool alexPositioned;

    private void Awake()
    {
        animalsAnimators = animalsParent.GetComponentsInChildren<Animator>();
        // Keeps the milestone count in the animator if the milestones object is disabled and
        // enabled again.
        milestonesAnimator.keepAnimatorControllerStateOnDisable = true;

        FindBosses();
        FindFights();
        StartFirstFight();
    }

    private void Start()
    {
        // Both flags are static and can carry values from earlier scenes, so the rush starts with
        // them false.
        ModeSwapManager.RetroMode = false;
        ModeSwapManager.ImminentSwap = false;
    }

    private void Update()
    {
        CheckFightFinished();
    }

    private void FindBosses()
    {
        bosses = new GameObject[fightParents.Length];
        for (var i = 0; i < fightParents.Length; i++)
        {
            // Passing true also searches inactive children, so bosses of fights that are not
            // active yet are found.
            bosses[i] = fightParents[i].GetComponentInChildren<Killable>(true).gameObject;
        }
    }

    private void FindFights()
    {
        fights = new GameObject[fightParents.Length];
        for (var i = 0; i < fightParents.Length; i++)
        {
            fights[i] = fightParents[i].GetComponentInChildren<BossBattle>(true).gameObject;
        }
    }

    private void StartFirstFight()
    {
        for (var i = 0; i < fightParents.Length; i++)
        {
            fights[i].SetActive(i == 0);
        }
    }

    private void CheckFightFinished()
    {
        if (current >= fightParents.Length)
        {
            enabled = false;
            return;
        }

        // A destroyed Unity object compares as false, so the fight counts as finished only once
        // its boss object is gone.
        if (bosses[current]) return;
        // current is advanced first, so the coroutines below see the index of the next fight; with
        // 3 fights, killing boss 0 sets it to 1.
        current++;
        fightParents[current - 1].SetActive(false);
        StartCoroutine(TimeBetweenBattles());
    }

    private IEnumerator TimeBetweenBattles()
    {
        milestonesAnimator.SetInteger("milestone", milestonesAnimator.GetInteger("milestone") + 1);
        curtainAnimator.SetBool("down", true);
        StartApplause();

        // After the last fight both branches are skipped, so the curtain stays down and the
        // applause keeps going.
        if (current < fightParents.Length)
        {
            StartCoroutine(WaitForCurtainAndPositionFighters());
        }

        yield return new WaitForSeconds(timeBetweenBattles);

        if (current < fightParents.Length)
        {
            curtainAnimator.SetBool("down", false);
            StopApplause();
            yield return new WaitForSeconds(timeForCurtainToGetDown);
            fights[current].SetActive(true);
        }
    }

    private IEnumerator WaitForCurtainAndPositionFighters()
    {
        yield return new WaitForSeconds(timeForCurtainToGetDown);

        // Position Alex
        alexPositioned = false;
        AKUtils.AlexCinematicMovement()
            .MoveToPosition(alexPosition.position, CinematicMovementType.Walk, AlexPositioned,
                HorizontalDirection.Right, CinematicMovementType.Idle);
        // Wait for Alex to be positioned
        yield return new WaitUntil(() => alexPositioned);

        fightParents[current].SetActive(true);
    }

    private void StartApplause()
    {
        AudioManager.Instance.PlaySound(applauseSfx);

        foreach (var animalAnimator in animalsAnimators)
        {
            StartCoroutine(ApplauseCoroutine(animalAnimator));
        }
    }

    private IEnumerator ApplauseCoroutine(Animator animator)
    {
        // Each animal waits its own random time between 0 and applauseDesynchronization seconds,
        // for example up to 0.5 s, so they do not start in unison.
        yield return new WaitForSeconds(Random.Range(0f, applauseDesynchronization));
        animator.SetBool("applause", true);
    }

    private void StopApplause()
    {
        foreach (var animalAnimator in animalsAnimators)
        {
            animalAnimator.SetBool("applause", false);
        }
    }

    /// <summary>
    /// Completion callback handed to MoveToPosition; setting the flag releases the WaitUntil above.
    /// </summary>
    public void AlexPositioned()
    {
        alexPositioned = true;
    }
}
