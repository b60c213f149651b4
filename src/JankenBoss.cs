/*
 * Empty abstract base of JankenTheGreat; it declares no members.
 */
using UnityEngine;

public abstract class JankenBoss : MonoBehaviour {
	
}
