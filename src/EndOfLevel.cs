/*
 * Level exit. When the player touches it, it adds its score and picks the demo or normal target
 * scene. It loads that scene directly or through the interstitial map, plays the grab sound,
 * checks the pacifist achievement and resets AlexInvincibilityController.FinishingTime. UpdateDiet
 * swaps the icon's animator and retro sprite for the chosen diet. Appear activates the object with
 * particles and sound.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.Model;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndOfLevel : MonoBehaviour {

    [SerializeField] private bool usedInDemo = false;
    [SerializeField] private string sceneName;
    [SerializeField] private string demoSceneName;
    [SerializeField] private int score;
    [SerializeField] private bool skipMap = false;
    [SerializeField] private AbstractSoundSwap grabSfx;
    [SerializeField] private AbstractSoundSwap appearSfx;
    [SerializeField] private DietIcon[] diets;

    private Animator animator;
    private AnimatorToSpriteSwap animatorToSpriteSwap;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        animatorToSpriteSwap = GetComponent<AnimatorToSpriteSwap>();
    }

    private void OnEnable()
    {
        // Refreshes the icon on every activation, so an exit hidden at start shows the current
        // diet when Appear enables it.
        UpdateDiet(OptionsManager.Diet);
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            InventoryManager.Score += score;
            // The demo scene is used only when this exit is marked for the demo and demo mode is
            // on.
            string selectedSceneName = usedInDemo && DemoMode.DemoModeEnabled ? demoSceneName : sceneName;
            // The demo menu is always loaded directly, never through the map.
            if (skipMap || selectedSceneName.Equals("demo_menu"))
            {
                Singleton<SceneLoader>.Instance.LoadTransitionToLevel(selectedSceneName);
            }
            else
            {
                Singleton<SceneLoader>.Instance.LoadInterstitialMap(selectedSceneName);
            }

            if (grabSfx)
            {
                AudioManager.Instance.PlaySound(grabSfx.Clip());
            }

            Singleton<AchievementsManager>.Instance?.CheckPacifistAchievement();

            AlexInvincibilityController.FinishingTime = 0f;
        }
    }

    public void UpdateDiet(Diet diet)
    {
        RuntimeAnimatorController customAnimatorController = null;
        Sprite retroSprite = null;

        // Classic mode forces the hamburger icon unless the diet is Onigiri.
        if (Singleton<ModeSwapManager>.Instance.classicMode && diet != Diet.Onigiri)
        {
            diet = Diet.Hamburger;
        }

        // Without an animator, neither the animator nor the retro sprite is changed.
        if (animator)
        {
            // The last matching entry wins. With no match, both values stay null.
            foreach (DietIcon dietIcon in diets)
            {
                if (dietIcon.diet == diet)
                {
                    customAnimatorController = dietIcon.remakeAnimator;
                    retroSprite = dietIcon.retroSprite;
                }
            }

            // Replaces the controller only if one is already assigned; with no matching diet that
            // replacement is null.
            if (animator && animator.runtimeAnimatorController != null)
            {
                animator.runtimeAnimatorController = customAnimatorController;
            }

            if (animatorToSpriteSwap)
            {
                animatorToSpriteSwap.classicSprite = retroSprite;
                // Reapplies the sprite immediately so retro mode reflects the new diet.
                animatorToSpriteSwap.ApplyRetroSpriteIfInRetroMode();
            }
        }
    }

    public void Appear()
    {
        gameObject.SetActive(true);
        GetComponent<ParticlesSwap>()?.Spawn(transform.position);
        if (appearSfx)
        {
            AudioManager.Instance.PlaySoundInPosition(appearSfx.Clip(), transform.position);
        }
    }
}
