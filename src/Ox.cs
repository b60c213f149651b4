/*
 * Runs the ox boss: once enabled it charges, gaining speed each physics step in CurrentDirection,
 * and a Boss Boundary hit stuns it for stunTime. Only while stunned is it killable and harmless,
 * and afterwards it faces and heads the opposite way. Its acceleration rises as it loses life.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

public class Ox : MonoBehaviour {

	[Header("AI")]
	[SerializeField][Tooltip("Minimum acceleration when Ox's life is full")] private float minAcceleration;
	[SerializeField][Tooltip("Maximum acceleration when Ox's life decreseases to 1 hit left")] private float maxAcceleration;
	[SerializeField] private float stunTime;

	[Header("Sound")]
	[SerializeField] private AbstractSoundSwap battleMusic;
	[SerializeField] private AbstractSoundSwap victoryMusic;
	[SerializeField] private AbstractSoundSwap runSfx;
	[SerializeField] private AbstractSoundSwap wallHitSfx;

	public bool Active { get; set; }
	public HorizontalDirection CurrentDirection { get; set; }

	private Rigidbody2D rb;
	private MortalDanger mortalDanger;
	private Killable killable;
	private int initialLife;
	private Animator animator;
	private AudioSource audioSource;

	private bool quittingApp;
	private bool running;

	private void Awake() {
		rb = GetComponent<Rigidbody2D>();
		mortalDanger = GetComponentInChildren<MortalDanger>();
		killable = GetComponentInChildren<Killable>();
		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();
	}

	private void Start() {
		initialLife = killable.life;

		// The ox is invulnerable until its first stun; initialLife must be read before any damage
		// for Acceleration to scale.
		killable.enabled = false;

		AudioManager.Instance.PlayTripleMusic(battleMusic);
	}

	private void OnEnable() {
		Destroy(GetComponent<RandomLoopedSound>());
		AKUtils.PlaySoundIfNotNull(audioSource, runSfx);
		animator.SetBool("run", true);
		Run();
	}

	private void FixedUpdate() {
		// Acceleration is added once per fixed step without deltaTime, so the gain per second
		// depends on the fixed timestep.
		if (running && !PauseManager.Instance.Paused) {
			if (CurrentDirection == HorizontalDirection.Left) {
				IncreaseSpeed(-Acceleration());
			}
			else if (CurrentDirection == HorizontalDirection.Right) {
				IncreaseSpeed(Acceleration());
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collider) {
		// The enabled check is needed because Unity sends trigger callbacks to disabled scripts
		// too.
		if (enabled && collider.CompareTag("Boss Boundary")) {
			CameraShake.Instance.Shake();
			StartCoroutine(StunCoroutine());
		}
	}

	private void OnApplicationQuit() {
		quittingApp = true;
	}

	private void OnDestroy() {
		if (!quittingApp && !SceneLoader.Instance.LoadingLevel) {
			AudioManager.Instance.PlayOneShotDualMusic(victoryMusic);
		}
	}

	private IEnumerator StunCoroutine() {
		// The direction is saved because EnableStun sets it to None; a stun that began with None
		// ends without DisableStun.
		HorizontalDirection previousDirection = CurrentDirection;

		EnableStun();
		yield return new WaitForSeconds(stunTime);

		if (previousDirection == HorizontalDirection.Left) {
			DisableStun(HorizontalDirection.Right);
		}
		else if (previousDirection == HorizontalDirection.Right) {
			DisableStun(HorizontalDirection.Left);
		}
	}

	private void EnableStun() {
		running = false;
		CurrentDirection = HorizontalDirection.None;

		// Only horizontal speed is cleared, so vertical motion keeps its current velocity.
		rb.velocity = new Vector2(0, rb.velocity.y);

		killable.enabled = true;
		mortalDanger.enabled = false;

		animator.SetBool("stun", true);
		animator.SetBool("run", false);
		AKUtils.PlaySoundIfNotNull(audioSource, wallHitSfx);
	}

	private void DisableStun(HorizontalDirection direction) {
		killable.enabled = false;
		mortalDanger.enabled = true;
		CurrentDirection = direction;
		// The flip is requested only when the new direction is Left.
		transform.localScale = AKUtils.FlipSizeX(transform.localScale, direction == HorizontalDirection.Left);

		animator.SetBool("stun", false);
		animator.SetBool("run", true);
		AKUtils.PlaySoundIfNotNull(audioSource, runSfx);
	}

	private void IncreaseSpeed(float speedIncrement) {
		rb.velocity = new Vector2(rb.velocity.x + speedIncrement, rb.velocity.y);
	}

	private float Acceleration() {
		// Interpolates linearly from minAcceleration at full life to maxAcceleration at one life
		// left; e.g. initialLife 5, min 0.1 and max 0.5 give a 0.1 step, so at life 2 it returns
		// 0.1 + 0.1 * 3 = 0.4.
		float accelerationDelta = (maxAcceleration - minAcceleration) / (initialLife - 1);
		float lifeReached = initialLife - killable.life;
		return minAcceleration + accelerationDelta * lifeReached;
	}

	public void Run() {
		running = true;
	}
}
