/*
 * Static helpers shared across the game: cached lookups of the player object and its controller
 * components, sound playback that tolerates missing clips, random array picks, x flips and 1/32
 * rounding of vectors, and enemy clearing. Each lookup keeps its result in a static field and
 * searches the scene again only when that field is null or holds a destroyed object. Enemy
 * clearing works in two passes: it explodes Killables first, then destroys Enemy-tagged objects,
 * applying the same exception test in both passes.
 */
using System;
using UnityEngine;
using Assets.Scripts.Alex;
using Assets.Scripts.Manager;
using UnityEngine.Windows;

public class AKUtils : MonoBehaviour {
	/// <summary>
	/// A separate generator, so picks made by SystemRandomFromArray neither read nor advance
	/// UnityEngine.Random's shared sequence.
	/// </summary>
	private static readonly System.Random random = new System.Random();
	/// <summary>
	/// The lookups below fill these caches on first use. Unity's null check treats a destroyed
	/// object as null, so a stale entry triggers a fresh search.
	/// </summary>
	private static GameObject alex;
	private static AlexMovementController alexMovementController;
	private static AlexCaneOfFlightMovement alexCaneOfFlightMovement;
	private static AlexSwimController alexSwimController;
	private static AlexPunchController alexPunchController;
	private static AlexFreezeController alexFreezeController;
	private static AlexFlashingColor alexFlashingColor;
	private static AlexCinematicMovement alexCinematicMovement;
	private static AlexPeticopterController alexPeticopterController;
	private static AlexMotorbikeController alexMotorbikeController;
	private static AlexInvincibilityController alexInvincibilityController;
	private static Animator alexAnimator;

	public static GameObject Alex() {
		return Find(ref alex, "Player");
	}

	public static AlexMovementController AlexMovementController() {
		return Find<AlexMovementController>(ref alexMovementController);
	}
	
	public static AlexCaneOfFlightMovement AlexCaneOfFlightMovement() {
		return Find<AlexCaneOfFlightMovement>(ref alexCaneOfFlightMovement);
	}
	
	public static AlexPunchController AlexPunchController() {
		return Find<AlexPunchController>(ref alexPunchController);
	}
	
	public static AlexFreezeController AlexFreezeController() {
		return Find<AlexFreezeController>(ref alexFreezeController);
	}
	
	public static AlexFlashingColor AlexFlashingColor() {
		return Find<AlexFlashingColor>(ref alexFlashingColor);
	}
	
	public static AlexCinematicMovement AlexCinematicMovement() {
		return Find<AlexCinematicMovement>(ref alexCinematicMovement);
	}
	
	public static AlexSwimController AlexSwimController() {
		return Find<AlexSwimController>(ref alexSwimController);
	}
	
	public static AlexPeticopterController AlexPeticopterController() {
		return Find<AlexPeticopterController>(ref alexPeticopterController);
	}
	
	public static AlexMotorbikeController AlexMotorbikeController() {
		return Find<AlexMotorbikeController>(ref alexMotorbikeController);
	}
	
	public static AlexInvincibilityController AlexInvincibilityController() {
		return Find<AlexInvincibilityController>(ref alexInvincibilityController);
	}

	public static Animator AlexAnimator() {
		// Searches the Player-tagged object and its children, the object itself included, and
		// returns the first Animator found.
		return alexAnimator ? alexAnimator : (alexAnimator = Alex().GetComponentInChildren<Animator>());
	}

	private static T Find<T>(ref T behaviour) where T : MonoBehaviour {
		// FindObjectOfType returns an active instance or null. A null result is stored too, but
		// the next call searches again because the check still fails.
		return behaviour ? behaviour : (behaviour = FindObjectOfType<T>());
	}

	private static GameObject Find(ref GameObject gameObject, String tag) {
		return gameObject ? gameObject : (gameObject = GameObject.FindGameObjectWithTag(tag));
	}

	public static void PlaySoundIfNotNull(AudioSource source, AudioClip clip)
	{
		if (clip != null)
		{
			source.PlayOneShot(clip);
		}
	}

	public static void PlaySoundIfNotNull(AudioSource source, AbstractSoundSwap soundSwap)
	{
		if (soundSwap != null)
		{
			PlaySoundIfNotNull(source, soundSwap.Clip());
		}
	}

	public static T RandomFromArray<T>(T[] array) {
		// Range(int,int) excludes its maximum, so the index runs from 0 to Length-1. An empty
		// array still gets index 0 and throws.
		return array[UnityEngine.Random.Range(0, array.Length)];
	}
	
	public static T RandomFromArray<T>(System.Array array) {
		return (T) array.GetValue(UnityEngine.Random.Range(0, array.Length));
	}
	
	public static T SystemRandomFromArray<T>(T[] array) {
		return array[random.Next(array.Length)];
	}

	public static Vector3 FlipSizeX(Vector3 size) {
		return new Vector3(-size.x, size.y, size.z);
	}
	
	public static Vector3 FlipSizeX(Vector3 size, bool positive) {
		// Forces the sign of x rather than toggling it: x = -2 with positive true gives 2, and
		// with false it stays -2.
		return new Vector3(positive ? Mathf.Abs(size.x) : -Mathf.Abs(size.x), size.y, size.z);
	}

	public static float Round32(float number) {
		// Snaps to the nearest multiple of 1/32: 0.7 * 32 = 22.4 rounds to 22, giving 0.6875.
		return Mathf.Round(number * 32) / 32;
	}

	public static Vector2 Round32(Vector2 vector2) {
		return new Vector2(Round32(vector2.x), Round32(vector2.y));
	}
	
	public static Vector3 Round32(Vector3 vector3) {
		return new Vector3(Round32(vector3.x), Round32(vector3.y), Round32(vector3.z));
	}

	public static void SetPositionIgnoreZ(Transform transform, Vector3 vector) {
		// Keeps the transform's own z, so only the x/y position changes.
		transform.position = new Vector3(vector.x, vector.y, transform.position.z);
	}

	public static void DestroyAllEnemies() {
		// An empty exception list makes every exception check return false, so nothing is spared.
		DestroyEnemiesExcepting(new GameObject[0]);
	}

	public static void DestroyEnemiesExcepting(params GameObject[] exceptions) {
		// The first pass explodes every Killable that is not excepted. The second pass then
		// destroys Enemy-tagged objects, which also catches enemies that have no Killable.
		foreach (var killable in FindObjectsOfType<Killable>()) {
			if (!IsKillableException(killable, exceptions)) {
				killable.Explode();
			}
		}
		DestroyGameObjectsWithEnemyTag(exceptions);
	}
	
	public static void DestroyEnemiesExcepting(params Killable[] exceptions) {
		foreach (var killable in FindObjectsOfType<Killable>()) {
			if (!IsKillableException(killable, exceptions)) {
				killable.Explode();
			}
		}
		DestroyGameObjectsWithEnemyTag(exceptions);
	}

	private static void DestroyGameObjectsWithEnemyTag(params Killable[] exceptions) {
		Killable killable;
		foreach (var gameObject in GameObject.FindGameObjectsWithTag("Enemy")) {
			killable = gameObject.GetComponentInChildren<Killable>();
			// An object with no Killable in its hierarchy is always destroyed; only excepted ones
			// survive.
			if (!killable || !IsKillableException(killable, exceptions)) {
				Destroy(gameObject);
			}
		}
	}
	
	private static void DestroyGameObjectsWithEnemyTag(params GameObject[] exceptions) {
		Killable killable;
		foreach (var gameObject in GameObject.FindGameObjectsWithTag("Enemy")) {
			killable = gameObject.GetComponentInChildren<Killable>();
			if (!killable || !IsKillableException(killable, exceptions)) {
				Destroy(gameObject);
			}
		}
	}

	private static bool IsKillableException(Killable killable, params Killable[] exceptions) {
		bool result = false;
		// Stops at the first match. Entries are compared by Unity object identity.
		for (int i = 0; i < exceptions.Length && !result; i++) {
			if (killable == exceptions[i]) {
				result = true;
			}
		}
		return result;
	}
	
	private static bool IsKillableException(Killable killable, params GameObject[] exceptions) {
		bool result = false;
		for (int i = 0; i < exceptions.Length && !result; i++) {
			// Each excepted GameObject stands for the first Killable found in its own hierarchy,
			// so any other Killables under it are not spared.
			if (killable == exceptions[i].GetComponentInChildren<Killable>()) {
				result = true;
			}
		}
		return result;
	}

	public static Transform GetChildByTag(Transform parent, string tag) {
		Transform result = null;
		// GetComponentsInChildren includes the parent itself, so a tagged parent is returned
		// before any child. The method returns null when nothing matches.
		Transform[] children = parent.GetComponentsInChildren<Transform>();
		for (int i = 0; i < children.Length && result == null; i++) {
			if (children[i].CompareTag(tag)) {
				result = children[i];
			}
		}
		return result;
	}

	public static void RecoverAlexControl() {
		// The movement controllers are tried in order and only the first one present is enabled.
		// Punching is restored independently of which one that is.
		if (AlexMovementController()) {
			AlexMovementController().enabled = true;
		} else if (AlexSwimController()) {
			AlexSwimController().enabled = true;
		} else if (AlexCaneOfFlightMovement()) {
			AlexCaneOfFlightMovement().enabled = true;
		}
		
		if (AlexPunchController()) {
			AlexPunchController().enabled = true;
		}
	}
	
	public static bool IsAlex(Collider2D collider) {
		// With assisted collision on outside classic mode, only colliders that carry
		// AlexAssistedCollider count; otherwise only the Player tag counts. Exactly one of the two
		// branches applies.
		return OptionsManager.AssistedCollision && Singleton<ModeSwapManager>.Instance.classicMode == false && collider.TryGetComponent(out AlexAssistedCollider _)
		       || (!OptionsManager.AssistedCollision || Singleton<ModeSwapManager>.Instance.classicMode) && collider.CompareTag("Player");
	}
}
