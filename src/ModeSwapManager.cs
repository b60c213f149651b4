using Assets.Scripts.Manager;
using Assets.Scripts.UI;
using Rewired;
using UnityEngine;

public class ModeSwapManager : Singleton<ModeSwapManager>
{
    #region Fields

    public delegate void ModeSwapDelegate();
    
    [Header("Animation")]
    [SerializeField]
    private Animator maskAnimator = null;
    [SerializeField]
    private Animator[] circlesAnimators = null;

    [Header("Music")]
    [SerializeField]
    private float lowPitch = 0f;
    [SerializeField]
    private float pitchDecrementTime = 0f;
    [SerializeField]
    private float pitchIncrementTime = 0f;

    public bool classicMode = false;
    [SerializeField]
    private bool ignoreInput = false;

    private bool canSwap = true;
    private bool swapAvailable = true;

    public ModeSwapDelegate modeSwapDelegate;

    private Player player;

    private SwapProhibitionIcon prohibitionIcon;

    #endregion

    #region Properties

    static public bool RetroMode { get; set; }
    static public bool ImminentSwap { get; set; }
    static public bool Swapping { get; private set; }

    #endregion

    #region Unity calls

    private void Start()
    {
        player = ReInput.players.GetPlayer(0);
        prohibitionIcon = FindObjectOfType<SwapProhibitionIcon>();

        ImminentSwap = false;

        if(classicMode)
        {
            RetroMode = true;
            modeSwapDelegate?.Invoke();
        }
    }

    private void Update()
    {
        if(!classicMode)
        {
            if (!PauseManager.Instance || !PauseManager.Instance.Paused)
            {
                HandleSwap();

                if (!swapAvailable && player.GetButtonDown("Swap"))
                {
                    prohibitionIcon.Show();
                }
            }
        }
    }

    #endregion

    //-----------------
    #region Private methods

    private void HandleSwap()
    {
        if (circlesAnimators != null && circlesAnimators.Length != 0)
        {
            if (circlesAnimators[0].GetCurrentAnimatorStateInfo(0).IsName("swap_idle"))
            {
                canSwap = true;
                Swapping = false;

                // Checks if player presses the Swap button
                if (player.GetButtonDown("Swap") && canSwap && swapAvailable && !ignoreInput)
                {
                    Swap();
                }
            }
            if (circlesAnimators[0].GetCurrentAnimatorStateInfo(0).IsName("swap") && maskAnimator.GetCurrentAnimatorStateInfo(0).IsName("swap_idle"))
            {
                AudioManager.Instance.ChangeMusicPitch(1f, pitchIncrementTime);

                // Toggles retro mode on and off when the middle animation timestamp is reached
                RetroMode = !RetroMode;
                ImminentSwap = false;
                modeSwapDelegate?.Invoke();

                // Sets animation states
                maskAnimator.SetBool("swapIn", true);
                maskAnimator.SetBool("swapOut", false);
            }
            if (maskAnimator.GetCurrentAnimatorStateInfo(0).IsName("swap"))
            {
                // Sets animation states
                maskAnimator.SetBool("swapIn", false);
                maskAnimator.SetBool("swapOut", true);
                foreach (Animator animator in circlesAnimators)
                {
                    animator.SetBool("swapIn", false);
                    animator.SetBool("swapOut", true);
                }
            }
        }
    }

    #endregion

    //-----------------
    #region Public methods

    public void Swap()
    {
        // Make the music pitch and volume go down
        AudioManager.Instance.ChangeMusicPitch(lowPitch, pitchDecrementTime);
        canSwap = false;
        ImminentSwap = true;
        Swapping = true;

        // Sets animation states
        foreach (Animator animator in circlesAnimators)
        {
            animator.SetBool("swapIn", true);
            animator.SetBool("swapOut", false);
        }
    }

    public void SwapAvailable(bool available)
    {
        swapAvailable = available;
    }

    #endregion
}
