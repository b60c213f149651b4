/*
 * Drives the Janken boss fight as a loop: a timed energy-ball phase, then a run that accelerates
 * until a Boss Boundary trigger, then a bounce that reverses direction and leads to spikes or
 * another ball phase. Outside fury, spikes dropped after a bounce must stop reporting Ready before
 * WaitForSpikes starts the next ball phase. In fury, entered when life falls to lifeLeftForFury,
 * each bounce leads straight to balls while Update drops spikes on its own timer. Thrown balls are
 * tracked so Death can explode them, retract the spikes and hand off to the cinematic.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Manager;
using Assets.Scripts.Projectiles;
using UnityEngine;

public class JankenTheGreat : JankenBoss {

	[Header("Run")]
	[SerializeField] private float acceleration;

	[Header("Energy Ball")]
	[SerializeField] private GameObject energyBallPrefab;
	[SerializeField] private Transform energyBallSpawn;
	[SerializeField] private float throwingDelay;
	[SerializeField] private float throwingDuration;
	[SerializeField] private float throwingDurationFury;
	[SerializeField] private float afterThrowingDelay;

	[Header("Spikes")]
	[SerializeField] private Transform spikesParent;
	[SerializeField] private float furySpikesDelay;

	[Header("Sound")]
	[SerializeField] private AbstractSoundSwap battleMusic;
	[SerializeField] private AbstractSoundSwap victoryMusic;
	[SerializeField] private AbstractSoundSwap throwBallSfx;
	[SerializeField] private AbstractSoundSwap footstepSfx;
	[SerializeField] private AbstractSoundSwap furySfx;
	[SerializeField] private AbstractSoundSwap wallCollision;

	[Header("Other")]
	[SerializeField] private int lifeLeftForFury;
	[SerializeField] private GameObject fightWall;

	private AudioSource audioSource;
	private Killable killable;
	private Animator animator;
	private Rigidbody2D rb;
	private JankenTheGreatCinematic cinematic;

	private bool quittingApp;
	private bool fury;

	/// <summary>
	/// -1 is the starting run and throw direction along x; StopRunning negates it at each bounce.
	/// </summary>
	private int direction = -1;
	/// <summary>
	/// Balls are added in ThrowEnergyBall and removed through EnergyBallDestroyed, so Death reaches
	/// only those still tracked.
	/// </summary>
	private readonly HashSet<JankenEnergyBall> energyBalls = new();

	private bool running;
	/// <summary>
	/// waitingForSpikesNormal is set by a drop and cleared by WaitForSpikes; waitingForSpikesFury
	/// blocks fury drops for furySpikesDelay seconds.
	/// </summary>
	private bool waitingForSpikesNormal;
	private bool waitingForSpikesFury;
	private MovingSpikes[] spikes;

	private void Awake() {
		audioSource = GetComponent<AudioSource>();
		killable = GetComponent<Killable>();
		animator = GetComponent<Animator>();
		rb = GetComponent<Rigidbody2D>();
		cinematic = GetComponentInParent<JankenTheGreatCinematic>();
	}

	private void Start() {
		spikes = spikesParent.GetComponentsInChildren<MovingSpikes>();
		AudioManager.Instance.PlayTripleMusic(battleMusic);

		if (!GameController.Instance.BossRushMode) {
			fightWall.SetActive(true);
		}

		StartCoroutine(EnergyBallCoroutine());
	}

	private void Update() {
		// While running, nothing else is checked, so fury cannot begin and no spikes drop until
		// the boss stops.
		if (running) {
			Run();
			return;
		}
		
		// In fury, every frame retries DropSpikes once the delay has passed; otherwise fury is
		// checked and a pending drop is watched.
		if (fury && !waitingForSpikesFury) {
			DropSpikes();
		}
		else {
			CheckFury();
			WaitForSpikes();
		}
	}

	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.CompareTag("Boss Boundary")) {
			StopRunning();
		}
	}

	private void OnApplicationQuit() {
		quittingApp = true;
	}

	private void OnDestroy() {
		// Victory music plays only for a death during play, not when the app quits or a level load
		// tears the scene down.
		if (!quittingApp && !SceneLoader.Instance.LoadingLevel) {
			AudioManager.Instance.PlayOneShotDualMusic(victoryMusic);
		}

		StopAllCoroutines();
	}

	private void CheckFury() {
		if (!fury && killable.life <= lifeLeftForFury) {
			fury = true;
			animator.SetTrigger("fury");
		}
	}

	private IEnumerator EnergyBallCoroutine() {
		IEnumerator throwingCoroutine = ThrowingCoroutine();
		StartCoroutine(throwingCoroutine);

		// The duration is chosen when the phase begins, so fury entered mid-phase keeps the normal
		// length.
		if (fury) {
			yield return new WaitForSeconds(throwingDurationFury);
		}
		else {
			yield return new WaitForSeconds(throwingDuration);
		}

		// Stopping the stored enumerator ends only the throwing loop; afterThrowingDelay then
		// passes before the run starts.
		StopCoroutine(throwingCoroutine);
		yield return new WaitForSeconds(afterThrowingDelay);
		StartRunning();
	}

	private IEnumerator ThrowingCoroutine() {
		while (true) {
			animator.SetTrigger("energyball");
			yield return new WaitForSeconds(throwingDelay);
		}
	}

	public void ThrowEnergyBall() {
		GameObject energyBall = Instantiate(energyBallPrefab, energyBallSpawn.position, Quaternion.identity);
		// The scale flip is requested only when direction is 1, and the SineProjectile speed takes
		// the sign of direction.
		energyBall.transform.localScale = AKUtils.FlipSizeX(energyBall.transform.localScale, direction == 1);

		if (energyBall.TryGetComponent(out SineProjectile sineProjectile)) {
			sineProjectile.speed *= direction;
		}

		if (energyBall.TryGetComponent(out JankenEnergyBall jankenEnergyBall)) {
			energyBalls.Add(jankenEnergyBall);
			jankenEnergyBall.Janken = this;
		}

		AKUtils.PlaySoundIfNotNull(audioSource, throwBallSfx);
	}

	private void StartRunning() {
		running = true;
		animator.SetBool("run", true);
	}

	private void Run() {
		// Speed grows by acceleration per second in the current direction with no cap, and
		// vertical velocity is held at 0.
		rb.velocity = new Vector2(rb.velocity.x + acceleration * direction * Time.deltaTime, 0);
	}

	private void StopRunning() {
		running = false;
		animator.SetBool("run", false);
		CameraShake.Instance.Shake();
		AKUtils.PlaySoundIfNotNull(audioSource, wallCollision);

		// Facing and direction are reversed before the next phase, so the balls and the next run
		// go the other way.
		transform.localScale = AKUtils.FlipSizeX(transform.localScale);
		rb.velocity = Vector2.zero;

		direction *= -1;

		if (fury) {
			StartCoroutine(EnergyBallCoroutine());
		}
		else {
			DropSpikes();
		}
	}

	private void DropSpikes() {
		// Acts only when no spike reports Ready: the list is refetched and every spike except one
		// random index activates, leaving one inactive; the fury delay starts even outside fury.
		if (!ActiveSpikes()) {
			spikes = spikesParent.GetComponentsInChildren<MovingSpikes>();
			waitingForSpikesNormal = true;

			int randomIndex = Random.Range(0, spikes.Length);
			for (int i = 0; i < spikes.Length; i++) {
				if (i != randomIndex) {
					spikes[i].Activate();
				}
			}

			StartCoroutine(FurySpikesDelayCoroutine());
		}
	}

	private IEnumerator FurySpikesDelayCoroutine() {
		waitingForSpikesFury = true;
		yield return new WaitForSeconds(furySpikesDelay);
		waitingForSpikesFury = false;
	}

	private bool ActiveSpikes() {
		bool anyAvailable = false;

		// The loop stores each spike's Ready in the flag the condition checks and stops at the
		// first true one; e.g. with Ready values false, true, false it reads two spikes and
		// returns true.
		for(int i = 0; i < spikes.Length && !anyAvailable; anyAvailable = spikes[i].Ready, i++);

		return anyAvailable;
	}

	private void WaitForSpikes() {
		// After a drop, the next ball phase starts once no spike reports Ready, and only outside
		// fury.
		if (waitingForSpikesNormal && !ActiveSpikes()) {
			waitingForSpikesNormal = false;

			if (!fury) {
				StartCoroutine(EnergyBallCoroutine());
			}
		}
	}

	public void PlayFooststep() {
		AKUtils.PlaySoundIfNotNull(audioSource, footstepSfx);
	}

	public void PlayFury() {
		AKUtils.PlaySoundIfNotNull(audioSource, furySfx);
	}

	public void Death() {
		// Calls ForceLoseOfPower on Alex's AlexCaneOfFlightMovement if present, retracts every
		// spike, explodes each tracked ball and starts the death cinematic.
		if (AKUtils.Alex().TryGetComponent(out AlexCaneOfFlightMovement alexCaneOfFlightMovement)) {
			alexCaneOfFlightMovement.ForceLoseOfPower();
		}

		foreach (MovingSpikes spike in spikes) {
			spike.GoBack();
		}

		foreach (JankenEnergyBall energyBall in energyBalls) {
			energyBall.Explode();
		}

		cinematic.DeathCinematic();
	}

	public void EnergyBallDestroyed(JankenEnergyBall jankenEnergyBall) {
		energyBalls.Remove(jankenEnergyBall);
	}
}
