/*
 * Hides the scene's onigiri on Awake and reveals it when this object is destroyed during play, not
 * on quit or level load. It logs errors when the scene holds more than one hider or more than one
 * onigiri.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class OnigiriHider : MonoBehaviour {
	private EndOfLevel onigiri;
	private bool quittingApp;

	private void Awake() {
		CheckUnique();
		FindOnigiri();
	}

	private void OnApplicationQuit() {
		quittingApp = true;
	}

	private void OnDestroy() {
		if (!SceneLoader.Instance.LoadingLevel && !quittingApp && onigiri != null) {
			onigiri.Appear();
		}
	}

	private void CheckUnique() {
		if (FindObjectsOfType<OnigiriHider>().Length > 1) {
			Debug.LogError($"More than one Onigiri Hider in this scene: {name}");
		}
	}

	private void FindOnigiri() {
		EndOfLevel[] onigiris = FindObjectsOfType<EndOfLevel>();
		if (onigiris.Length > 1) {
			Debug.LogError("More than one Onigiri in this scene, only the first one will be hidden");
		}
		onigiri = onigiris[0];
		onigiri.gameObject.SetActive(false);
	}
}
