/*
 * Shows the stone with its row of symbols and toggles it. The symbol sequence is static: it is
 * chosen once, from defaultSymbols in classic mode or at random otherwise, and later instances
 * only redraw it. In classic mode toggling just shows or hides the stone object. Otherwise an
 * animator "show" bool drives it, and Active tracks that bool so Update can close the stone on
 * cancel or confirm.
 */
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;
using Random = UnityEngine.Random;

public class HirottaStoneUI : MonoBehaviour
{
    [SerializeField]
    private GameObject stone;

    [SerializeField]
    private Sprite sunSprite;
    [SerializeField]
    private Sprite seaSprite;
    [SerializeField]
    private Sprite moonSprite;
    [SerializeField]
    private Sprite starSprite;
    [SerializeField]
    private Sprite fishSprite;

    [SerializeField]
    private SpriteRenderer[] symbolsSpriteRenderers;

    [SerializeField]
    private HirottaSymbol[] defaultSymbols;

    /// <summary>
    /// Static, so the same symbols carry over between instances and scenes; it stays null until the
    /// first Start fills it.
    /// </summary>
    public static HirottaSymbol[] symbols;
    private Sprite[] sprites;

    private Vector3 stoneOriginalPosition;
    private Animator stoneAnimator;

    private Player player;

    public bool FirstTime { get; set; }
    public bool Active { get; private set; }

    void Awake()
    {
        stoneAnimator = stone.GetComponent<Animator>();
        player = ReInput.players.GetPlayer(0);
    }

    void Start()
    {
        // A symbol's integer value indexes this array, so this order has to match the
        // HirottaSymbol values.
        sprites = new Sprite[5] {sunSprite, seaSprite, moonSprite, starSprite, fishSprite };

        stoneOriginalPosition = stone.transform.localPosition;

        if (symbols == null)
        {
            
            if (Singleton<ModeSwapManager>.Instance.classicMode)
            {
                // symbolsSpriteRenderers needs at least as many entries as defaultSymbols, because
                // the sprite update indexes it by symbol position.
                symbols = defaultSymbols;
            }
            else
            {
                GenerateSymbols();
            }

            UpdateSymbolsSprites();
        }
        else
        {
            UpdateSprites();
        }

        // The stone starts hidden in classic mode; otherwise it starts active and the animator
        // decides whether it is shown.
        stone.SetActive(!Singleton<ModeSwapManager>.Instance.classicMode);

    }

    void Update()
    {
        if (Active)
        {
            if (player.GetButtonDown("UI Cancel") || player.GetButtonDown("UI Confirm"))
            {
                if (KeyboardRemappingManager.UIActive)
                    ToggleHirottaStoneUI();
            }
        }
    }

    public void ToggleHirottaStoneUI()
    {
        if (Singleton<ModeSwapManager>.Instance.classicMode)
        {
            stone.SetActive(!stone.activeInHierarchy);
        }
        else
        {
            // During the first-time handling, opening the stone toggles the pause. Closing it
            // calls ShowHirottaMarker and ends the first-time handling.
            if (FirstTime)
            {
                if (stoneAnimator.GetBool("show"))
                {
                    Singleton<PauseManager>.Instance.ShowHirottaMarker();
                    FirstTime = false;
                }
                else
                    Singleton<PauseManager>.Instance.TogglePause();
            }

            stone.transform.localPosition = stoneOriginalPosition;
            // Active takes the new "show" value, so Update listens for closing input only while
            // the stone is shown.
            Active = !stoneAnimator.GetBool("show");
            stoneAnimator.SetBool("show", Active);
        }
    }

    public void HideHirottaStoneUI()
    {
        // Only classic mode hides the stone here; in the other mode the animator state is left
        // unchanged.
        if (Singleton<ModeSwapManager>.Instance.classicMode)
        {
            stone.SetActive(false);
        }
    }

    private void GenerateSymbols()
    {
        var length = System.Enum.GetNames(typeof(HirottaSymbol)).Length;

        symbols = new HirottaSymbol[symbolsSpriteRenderers.Length];
        for (int i = 0; i < symbols.Length; i++)
        {
            // The integer Random.Range excludes its upper bound, so with n enum names each symbol
            // is 0 to n-1.
            symbols[i] = (HirottaSymbol) Random.Range(0, length);
            UpdateSymbolsSprites();
        }
    }

    /// <summary>
    /// Update sprites of the symbols based on the static value
    /// </summary>
    private void UpdateSymbolsSprites()
    {
        for (var i = 0; i < symbols.Length; i++)
        {
            symbolsSpriteRenderers[i].sprite = sprites[(int)symbols[i]];
        }
    }

    private void UpdateSprites()
    {
        for (var i = 0; i < symbols.Length; i++)
        {
            symbolsSpriteRenderers[i].sprite = sprites[(int)symbols[i]];
        }
    }
}
