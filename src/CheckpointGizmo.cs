/*
 * Draws a magenta 0.75 by 1.25 box gizmo, slightly offset from this object.
 */
using UnityEngine;

public class CheckpointGizmo : MonoBehaviour {
	private void OnDrawGizmos() {
		Gizmos.color = new Color(1, 0, 1);
		Gizmos.DrawCube(transform.position + new Vector3(-0.0419f, -0.1228f), new Vector3(.75f,1.25f,1f));
	}
}
