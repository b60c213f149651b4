/*
 * Scripts the grizzly bear encounter as a chain of callbacks. A player trigger walks Alex in, and
 * the monkey turns and talks. It then runs along two waypoints while Alex walks to his mark, and
 * it climbs, after which the bear appears and speaks after a delay. Update steps the monkey toward
 * funkyMonkeyTarget and fires afterMovementAction on arrival, so each leg hands control to the
 * next. BeginFight arms the bear, the monkey and its thrower and starts fight music, and once the
 * bear object is destroyed the victory jingle plays and the onigiri is revealed.
 */
using UnityEngine;

public class GrizzlyBearCinematic : MonoBehaviour {

	[Header("Alex")]
	[SerializeField] private Transform alexFirstTarget;
	[SerializeField] private Transform alexSecondTarget;

	[Header("Funky Monkey")]
	[SerializeField] private GameObject funkyMonkey;
	[SerializeField] private Transform funkyMonkeyFirstTarget;
	[SerializeField] private Transform funkyMonkeySecondTarget;
	[SerializeField] private Transform funkyMonkeyThirdTarget;
	[SerializeField] private float funkyMonkeySpeed;

	[Header("Grizzly Bear")]
	[SerializeField] private GameObject grizzlyBear;
	[SerializeField] private float grizzlyBearDialogueDelay;

	[Header("Sound")]
	[SerializeField] private AbstractSoundSwap funkyMonkeyClimbSound;
	[SerializeField] private AbstractSoundSwap fightMusic;
	[SerializeField] private AbstractSoundSwap victoryJingle;

	[Header("Other")]
	[SerializeField] private EndOfLevel onigiri;

	private Collider2D triggerCollider;
	private Thrower funkyMonkeyThrower;
	private Animator funkyMonkeyAnimator;

	/// <summary>
	/// Null while the monkey stands still; a value makes Update step it toward that point every
	/// frame.
	/// </summary>
	private Vector3? funkyMonkeyTarget;
	/// <summary>
	/// Invoked on each arrival; FunkyMonkeyEndsDialogue and FunkyMonkeyReachesFirstTarget replace
	/// it with the callback for the next leg.
	/// </summary>
	private System.Action afterMovementAction;

	private Dialogue funkyMonkeyDialogue;

	private Dialogue grizzlyBearDialogue;
	private Animator grizzlyBearAnimator;

	private AudioSource funkyMonkeyAudioSource;

	private void Awake() {
		triggerCollider = GetComponent<Collider2D>();

		funkyMonkeyThrower = funkyMonkey.GetComponent<Thrower>();
		funkyMonkeyAnimator = funkyMonkey.GetComponent<Animator>();
		funkyMonkeyDialogue = funkyMonkey.GetComponentInChildren<Dialogue>();
		funkyMonkeyAudioSource = funkyMonkey.GetComponent<AudioSource>();

		grizzlyBearAnimator = grizzlyBear.GetComponent<Animator>();
		grizzlyBearDialogue = grizzlyBear.GetComponentInChildren<Dialogue>();

		// The onigiri stays hidden until the bear is gone, and the monkey cannot throw until
		// BeginFight.
		onigiri.gameObject.SetActive(false);
		funkyMonkeyThrower.enabled = false;
	}
	
	private System.Collections.IEnumerator Start() {
		// Waiting one frame lets the bear's own components start while it is still active; it then
		// stays hidden until the monkey reaches its second target.
		yield return null;
		grizzlyBear.SetActive(false);
	}

	private void Update() {
		if (funkyMonkeyTarget != null) {
			MoveFunkyMonkey();
		}

		// Unity's null check is true only once the bear object is destroyed, not merely
		// deactivated; destroying this component makes the reward fire once.
		if (!grizzlyBear) {
			AudioManager.Instance.PlayOneShotDualMusic(victoryJingle);
			onigiri.Appear();
			Destroy(this);
		}
	}

	private void OnTriggerEnter2D(Collider2D collider) {
		// A player carrying AlexCaneOfFlightMovement is ignored; removing the trigger collider
		// keeps the cinematic from starting twice.
		if (collider.CompareTag("Player") && !collider.TryGetComponent(out AlexCaneOfFlightMovement _)) {
			AKUtils.DestroyEnemiesExcepting(grizzlyBear, funkyMonkey);
			Destroy(triggerCollider);
			AKUtils.AlexCinematicMovement().MoveToPosition(alexFirstTarget.position, CinematicMovementType.Walk, AlexReachesFirstTarget);
		}
	}

	public void AlexReachesFirstTarget() {
		funkyMonkeyAnimator.SetTrigger("turn");
		funkyMonkeyDialogue.StartDialogue();
	}

	public void FunkyMonkeyEndsDialogue() {
		funkyMonkeyTarget = funkyMonkeyFirstTarget.position;
		afterMovementAction = FunkyMonkeyReachesFirstTarget;

		funkyMonkeyAnimator.SetTrigger("run");
	}

	private void FunkyMonkeyReachesFirstTarget() {
		funkyMonkeyTarget = funkyMonkeySecondTarget.position;
		afterMovementAction = FunkyMonkeyReachesSecondTarget;

		AKUtils.AlexCinematicMovement().MoveToPosition(alexSecondTarget.position, CinematicMovementType.Walk, null, HorizontalDirection.Left);
	}

	private void FunkyMonkeyReachesSecondTarget() {
		funkyMonkeyAnimator.SetTrigger("climb");
		AKUtils.PlaySoundIfNotNull(funkyMonkeyAudioSource, funkyMonkeyClimbSound);

		grizzlyBear.SetActive(true);
		StartCoroutine(GrizzlyBearDialogue());
	}

	public void FunkyMonkeyFinishedClimbing() {
		// Teleports the monkey to the top of the climb, since MoveFunkyMonkey never takes it to
		// the third target.
		funkyMonkey.transform.position = funkyMonkeyThirdTarget.position;
	}

	private System.Collections.IEnumerator GrizzlyBearDialogue() {
		yield return new WaitForSeconds(grizzlyBearDialogueDelay);
		grizzlyBearDialogue.StartDialogue(true);
	}

	public void BeginFight() {
		grizzlyBearAnimator.SetTrigger("fight");

		// Enables the Killable found through the children search, the GrizzlyBear behaviour and
		// the Killable fetched from the bear itself, then makes the monkey killable and lets it
		// throw.
		grizzlyBear.GetComponentInChildren<Killable>().enabled = true;
		grizzlyBear.GetComponent<GrizzlyBear>().enabled = true;

		grizzlyBear.GetComponent<Killable>().enabled = true;
		funkyMonkey.GetComponent<Killable>().enabled = true;
		funkyMonkeyThrower.enabled = true;

		AudioManager.Instance.PlayTripleMusic(fightMusic);
	}

	private void MoveFunkyMonkey() {
		Vector3 movement = (funkyMonkeyTarget.Value - funkyMonkey.transform.position).normalized * funkyMonkeySpeed * Time.deltaTime;

		// Snaps to the target when the remaining distance is no longer than one step, so it never
		// overshoots; e.g. speed 4 and deltaTime 0.02 give a 0.08 step, and at 0.05 away the
		// monkey lands exactly on the point.
		if (Vector3.Distance(funkyMonkeyTarget.Value, funkyMonkey.transform.position) > movement.magnitude) {
			funkyMonkey.transform.position += movement;
		}
		else {
			funkyMonkey.transform.position = funkyMonkeyTarget.Value;
			// The target is cleared before the callback so that a callback which sets the next
			// target is not overwritten.
			funkyMonkeyTarget = null;
			afterMovementAction?.Invoke();
		}
	}
}
