/*
 * A level button for the demo menu. It mirrors its selected state onto a second gameplay animator
 * and publishes its level name to the shared DemoLevelName label. On click it turns retro mode off
 * and loads its level through SceneLoader.
 */
using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
#pragma warning disable CS0618 // Type or member is obsolete

[RequireComponent(typeof(Button))]
public class DemoLevelButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public Animator gameplayAnimator;
    public string levelName;
    public Animator Animator { get; private set; }

    void Awake()
    {
        Animator = GetComponent<Animator>();
        // levelName serves both as the scene to load and as the key for the name shown when the
        // button is selected.
        GetComponent<Button>().onClick.AddListener(() => ButtonClicked());
    }

    public void Appear()
    {
        Animator.SetTrigger("appear");
        gameplayAnimator.gameObject.SetActive(true);
    }


    public void Select()
    {
        Animator.SetBool("selected", true);
        gameplayAnimator.SetBool("selected", true);

        DemoLevelName.Instance.SetLevelName(levelName);
    }

    public void OnSelect(BaseEventData eventData)
    {
        Select();
    }


    public void OnDeselect(BaseEventData eventData)
    {
        Animator.SetBool("selected", false);
        gameplayAnimator.SetBool("selected", false);
    }

    public void SetSelectable()
    {
        Animator.SetBool("selectable", true);
    }

    void ButtonClicked()
    {
        ModeSwapManager.RetroMode = false;
        SceneLoader.Instance.LoadTransitionToLevel(levelName);
    }
}
