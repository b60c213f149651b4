/*
 * Switch that runs a set of block actions when hit. It reacts either to the player's touch or to
 * the player's punch, depending on activationType. Start merges the inspector actions with
 * IBlockAction components on the same object. UseBlockActions then runs them all and blocks re-use
 * for two frame ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class SwitchBlock : MonoBehaviour, ICollisionHandler
{
    [SerializeField] private ActivationType activationType;
    /// <summary>
    /// Lets serialized data stored under the field name actions load into this field.
    /// </summary>
    [FormerlySerializedAs("actions")]
    [SerializeField] private AbstractActionBlock[] externalActions;

    private List<IBlockAction> actions;
    private bool active = true;

    private void Start()
    {
        actions = new List<IBlockAction>();
        actions.AddRange(externalActions);

        IBlockAction[] blockActions = GetComponents<IBlockAction>();

        foreach (var blockAction in blockActions)
        {
            // An action both listed in the inspector and attached to the object is added once, so
            // it runs only once.
            if (!actions.Contains(blockAction))
            {
                actions.Add(blockAction);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (ActivationType.CollisionWithAlex.Equals(activationType) && collider.CompareTag("Player"))
        {
            UseBlockActions();
        }
        else
        {
            // Every other contact, including the player's in punch mode, is passed to
            // HandleCollision. That method only reacts in AlexPunch mode.
            HandleCollision(collider);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (ActivationType.CollisionWithAlex.Equals(activationType) && collision.collider.CompareTag("Player"))
        {
            UseBlockActions();
        }
        else
        {
            HandleCollision(collision.collider);
        }
    }

    public void HandleCollision(Collider2D collider)
    {
        // Both the punch and the punch wave tags count as a hit.
        if (ActivationType.AlexPunch.Equals(activationType))
        {
            if (collider.CompareTag("Alex Punch") || collider.CompareTag("Alex Punch Wave"))
            {
                UseBlockActions();
            }
        }
    }

    private void UseBlockActions()
    {
        if (active)
        {
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].OnBlockUsed();
            }
            // Trigger and collision callbacks for the same hit arrive close together. The cooldown
            // stops them from running the actions twice.
            StartCoroutine(DisableSwitchCoroutine());
        }
    }

    private IEnumerator DisableSwitchCoroutine()
    {
        // Stays false through two end-of-frame waits, so hits during that time are ignored.
        active = false;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        active = true;
    }
}
