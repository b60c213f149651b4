/*
 * A singleton whose Vibration property drives controller rumble for Rewired player 0. Setting it
 * stores the value, or 0 when the options turn vibration off. A value of 0 silences every motor on
 * all of the player's vibrating joysticks, while any other value goes to every motor of only the
 * last active joystick. StopVibration sets it to 0.
 */
using UnityEngine;
using Assets.Scripts.Manager;

/// <summary>
/// Contains a public attribute to dinamically set the vibration of the contoller.
/// </summary>
public class VibrationManager : Singleton<VibrationManager>
{
    private float vibration;

    private Rewired.Player player;

    private void Start()
    {
        // The player is fetched in Start, so setting Vibration before Start runs throws
        // NullReferenceException.
        player = Rewired.ReInput.players.GetPlayer(0);
    }
    
    /// <summary>
    /// Settable attribute to set the viration.
    /// </summary>
    public float Vibration
    {
        get
        {
            return vibration;
        }

        set
        {
            vibration = OptionsManager.Vibration ? value : 0;
            if (vibration == 0)
            {
                foreach (var joystick in player.controllers.Joysticks)
                {
                    if (joystick.supportsVibration)
                    {
                        for (int i = 0; i < joystick.vibrationMotorCount; i++)
                            joystick.SetVibration(i, 0);
                    }
                }
            }
            else
            {
                var joystick = player.controllers.GetLastActiveController<Rewired.Joystick>();
                if (joystick != null && joystick.supportsVibration)
                {
                    for (int i = 0; i < joystick.vibrationMotorCount; i++)
                        joystick.SetVibration(i, vibration);
                }
            }
        }
    }

    public void StopVibration()
    {
        Vibration = 0;
    }
}
