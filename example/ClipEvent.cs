using Headless;
using UnityEngine;

/// <summary>
/// The host's stand-in for an animation clip with an event at its end: once the clip's length has
/// played (faster by the animator's speed parameter, when it has one), the event's method is
/// called on the object, as the engine's animation events do. A clip started by a trigger plays
/// once the animator's trigger is set.
/// </summary>
public class ClipEvent : MonoBehaviour
{
    [SerializeField] private float length;
    [SerializeField] private string method;
    [SerializeField] private string speedParameter;
    [SerializeField] private string trigger;
    private float played;

    private void Update()
    {
        Animator animator = GetComponent<Animator>();
        if (!string.IsNullOrEmpty(trigger) && !animator.GetBool(trigger)) return;
        float speed = animator && !string.IsNullOrEmpty(speedParameter) ? Mathf.Max(1, animator.GetFloat(speedParameter)) : 1;
        played += Time.deltaTime * speed;
        if (played >= length)
        {
            enabled = false;
            Engine.AnimationEvent(gameObject, method);
        }
    }
}
