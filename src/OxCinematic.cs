/*
 * Scripts the ox fight around two old-man conversations. The player trigger walks Alex to
 * alexTarget and starts the first one, whose end hides the old man, raises the walls, returns
 * Alex's controls and enables the ox after a delay. When the ox is destroyed, Alex walks back and
 * the second conversation plays, and its end reveals the onigiri.
 */
using System.Collections;
using UnityEngine;

public class OxCinematic : MonoBehaviour {

	[SerializeField] private Animator oldManAnimator;
	[SerializeField] private Dialogue oldManFirstDialogue;
	[SerializeField] private Dialogue oldManSecondDialogue;
	[SerializeField] private GameObject walls;
	[SerializeField] private MonoBehaviour ox;
	[SerializeField] private Transform alexTarget;
	[SerializeField] private EndOfLevel onigiri;
	
	[SerializeField]
	private float delayBeforeActivatingOx = 1.5f;

	private Collider2D triggerCollider;

	private AbstractDialogueManager dialogueManager;

	private bool oxKilled;

	private void Start() {
		triggerCollider = GetComponent<Collider2D>();
		dialogueManager = FindObjectOfType<AbstractDialogueManager>();
		
		// The onigiri and the arena walls start hidden; walls may be left unassigned.
		onigiri.gameObject.SetActive(false);
		if (walls) {
			walls.SetActive(false);
		}
	}

	private void Update() {
		// Unity's null check turns true once the ox component or its object is destroyed; oxKilled
		// keeps OxKilled from running more than once.
		if (!ox && !oxKilled) {
			OxKilled();
		}
	}


	private void OnTriggerEnter2D(Collider2D collider) {
		if (collider.CompareTag("Player") && !collider.TryGetComponent(out AlexCaneOfFlightMovement _)) {
			// Other enemies are destroyed and the trigger removed so the sequence starts only
			// once; a player carrying AlexCaneOfFlightMovement is ignored.
			AKUtils.DestroyEnemiesExcepting(ox.gameObject);
			Destroy(triggerCollider);
			AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Walk, AlexEndsMovement);
		}
	}

	private void AlexEndsMovement() {
		dialogueManager.StartConversation(oldManFirstDialogue, OldManEndsFirstConversation);
	}

	public void OldManEndsFirstConversation() {
		StartCoroutine(FirstConversationEndCoroutine());
	}

	private IEnumerator FirstConversationEndCoroutine() {
		oldManAnimator.SetBool("hide", true);
		walls?.SetActive(true);
		
		AKUtils.AlexMovementController().enabled = true;
		AKUtils.AlexPunchController().enabled = true;

		// The ox is enabled only after delayBeforeActivatingOx seconds, once the walls are up and
		// Alex can move and punch.
		yield return new WaitForSeconds(delayBeforeActivatingOx);
		ox.enabled = true;
	}

	private void OxKilled() {
		oxKilled = true;
		AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Walk, AlexPositionedAfterCombat);
	}

	public void AlexPositionedAfterCombat() {
		oldManAnimator.SetBool("hide", false);
		dialogueManager.StartConversation(oldManSecondDialogue, OldManEndsSecondConversation, true);
	}

	public void OldManEndsSecondConversation() {
		onigiri.Appear();
	}
}
