/*
 * Controls help screen that shows the layout image matching the current gamepad type, refreshing
 * on every enable and whenever GamepadTypeManager reports a change. Any type not listed falls back
 * to the keyboard layout. Outside the main menu the back label is hidden and then placed one frame
 * later, at an alternative spot when the keyboard layout is showing. UI Cancel closes the menu
 * while the keyboard remapping UI flag is on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Assets.Scripts.Manager;
using GamepadType = Assets.Scripts.Manager.GamepadTypeManager.GamepadType;

public class ControlsMenu : ExtraMenu
{
    [Header("Extra References")]
    public GameObject background;
    public Transform backLabel;
    public Transform backLabelAlternativePosition;

    [Header("Controllers")]
    public GameObject switchControls;
    public GameObject xboxControls;
    public GameObject ps4Controls;
    public GameObject ps5Controls;
    public GameObject keyboardControls;
    public bool hideInfoLabel;

    Vector3 backLabelDefaultPosition;

    protected override void Awake()
    {
        base.Awake();
        // Subscribed once in Awake, so a gamepad change made while the menu is open updates it at
        // once.
        Singleton<GamepadTypeManager>.Instance.gamepadChangedDelegate += ActiveControllerEvent;
        // A world position captured once, and restored whenever the keyboard layout is not
        // showing.
        backLabelDefaultPosition = backLabel.position;
    }

    void Update()
    {
        // HACK: Sistema de cancelar do controle
        if (player.GetButtonDown("UI Cancel") && KeyboardRemappingManager.UIActive)
        {
            AudioManager.Instance.PlayUISound(goBackSwapSound);
            CloseMenu();
        }
    }
   

    protected override void OnEnable()
    {
        // Refreshed before base.OnEnable so the right layout is in place as the menu opens.
        ActiveControllerEvent(Singleton<GamepadTypeManager>.Instance.CurrentGamepad());
        base.OnEnable();
    }

    void ActiveControllerEvent(GamepadType gamepadType)
    {
        // Events that arrive while the menu is hidden are ignored, and OnEnable catches up the
        // next time it opens.
        if (gameObject.activeInHierarchy)
        {
            switch (gamepadType)
            {
                case GamepadType.NintendoSwitch:
                    SetActiveControls(switchControls);
                    break;
                case GamepadType.MicrosoftXbox:
                    SetActiveControls(xboxControls);
                    break;
                case GamepadType.SonyPlayStationDualShock:
                    SetActiveControls(ps4Controls);
                    break;
                case GamepadType.SonyPlayStationDualSense:
                    SetActiveControls(ps5Controls);
                    break;
                default:
                    SetActiveControls(keyboardControls);
                    break;
            }
        }
    }

    /// <summary>
    /// Leaves exactly one of the five layouts active. The shared background is shown only for
    /// gamepads.
    /// </summary>
    void SetActiveControls(GameObject controls)
    {
        switchControls.SetActive(controls == switchControls);
        xboxControls.SetActive(controls == xboxControls);
        ps4Controls.SetActive(controls == ps4Controls);
        ps5Controls.SetActive(controls == ps5Controls);
        keyboardControls.SetActive(controls == keyboardControls);
        background.SetActive(controls != keyboardControls);
        // HACK: Botão de back no teclado em qualquer menu reaproveita a imagem do menu principal
        keyboardControls.GetComponent<Image>().enabled = controls == keyboardControls && !mainMenu;
        // Rebuilds the keyboard layout right after its Image changes so its size is current within
        // this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(keyboardControls.GetComponent<RectTransform>());
        backLabel.gameObject.SetActive(false);
        // Como o teclado no menu de dentro da fase usa a imagem do menu principal, o texto precisa ser reposicionado
        if (!mainMenu && !hideInfoLabel)
            StartCoroutine(WaitAndPositionBackLabel(controls == keyboardControls && !mainMenu));
    }

    /// <summary>
    /// Waits until the end of the frame so the layout has settled before the positions are read.
    /// The label stays hidden until then, and it is never reshown in the main menu or when
    /// hideInfoLabel is set.
    /// </summary>
    IEnumerator WaitAndPositionBackLabel(bool alternativePosition)
    {
        yield return new WaitForEndOfFrame();
        backLabel.position = alternativePosition ? backLabelAlternativePosition.position : backLabelDefaultPosition;
        backLabel.gameObject.SetActive(true);
    }
}
