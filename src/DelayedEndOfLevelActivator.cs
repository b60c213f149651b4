/*
 * Activates the linked end-of-level object a given number of seconds after DelayedAppear is
 * called. The delay runs as a coroutine on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayedEndOfLevelActivator : MonoBehaviour
{
    [SerializeField] private EndOfLevel endOfLevel;

    public void DelayedAppear(float delay)
    {
        StartCoroutine(WaitAndAppearEndOfLevel(delay));
    }

    IEnumerator WaitAndAppearEndOfLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        endOfLevel.Appear();
    }
}
