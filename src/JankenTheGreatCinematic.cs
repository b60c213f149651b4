/*
 * After Janken's death it waits half a second and, if Alex's movement controller exists, waits
 * until he is grounded and walks him to alexTarget. It then shows the moonlight stone and returns
 * control to him.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JankenTheGreatCinematic : MonoBehaviour {

	[SerializeField] private Transform alexTarget;
	[SerializeField] private GameObject moonlightStone;

	public void DeathCinematic() {
		StartCoroutine(DeathCinematicCoroutine());
	}

	private IEnumerator DeathCinematicCoroutine() {
		yield return new WaitForSeconds(.5f);
		if (AKUtils.AlexMovementController()) {
			yield return new WaitUntil(() => AKUtils.AlexMovementController().OnGround);
		
			AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Walk, AfterAlexMovement);
		}
	}

	public void AfterAlexMovement() {
		moonlightStone.SetActive(true);
		AKUtils.AlexMovementController().enabled = true;
	}
}
