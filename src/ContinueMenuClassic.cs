/*
 * Classic game-over screen that waits for the scene's audio to stop and then loads a scene once.
 * By default it goes to the main menu and all items are lost. Holding UI Up while pressing UI
 * Cancel buttonStrokes times switches to continue mode, which plays a jingle and, when that ends,
 * loads the next level, losing only the usable items. Both paths set lives to 3 and clear money,
 * score and the current pickable.
 */
using UnityEngine;
using TMPro;
using Rewired;
using UnityEngine.Audio;
using Manager = Assets.Scripts.Manager;

public class ContinueMenuClassic : MonoBehaviour
{
    [SerializeField] int buttonStrokes = 8;
    [SerializeField] GameObject continueModeText;
    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] AudioClip continueJingle;
    [SerializeField] AudioMixerGroup sfxMixerGroup;

    Player player;
    int strokes = 0;
    bool continueMode = false;
    bool loadingScene;
    AudioSource audioSource;

    void Start()
    {
        // Takes the first AudioSource found in the scene. Update loads the next scene when that
        // source stops, so playing the jingle on it delays the load until the jingle ends.
        audioSource = FindObjectOfType<AudioSource>();
        player = ReInput.players.GetPlayer(0);
        continueModeText.SetActive(false);
        scoreText.text = InventoryManager.Score.ToString();
    }

    void Update()
    {
        if(!continueMode)
            HandleButtonStrokes();

        // loadingScene makes LoadScene run only once, even though the audio stays stopped on later
        // frames.
        if(!audioSource.isPlaying && !loadingScene)
            LoadScene();
    }

    void HandleButtonStrokes()
    {
        if (player.GetButton("UI Up") && player.GetButtonDown("UI Cancel"))
        {
            strokes++;
        }

        // Releasing Up resets the count, so every stroke must happen while Up is held down.
        if (player.GetButtonUp("UI Up"))
        {
            strokes = 0;
        }

        // Once continueMode is set, Update stops calling HandleButtonStrokes, so the jingle starts
        // only once.
        if (strokes >= buttonStrokes)
        {
            continueMode = true;
            continueModeText.SetActive(true);
            audioSource.Stop();
            audioSource.outputAudioMixerGroup = sfxMixerGroup;
            audioSource.PlayOneShot(continueJingle);
        }
    }

    void LoadScene()
    {
        GameController.Lives = 3;
        InventoryManager.LoseAllMoney();
        InventoryManager.LoseAllScore();
        PresetPrizeManager.ResetCurrentPickable();
        loadingScene = true;

        if (continueMode)
        {
            Manager.Singleton<InventoryManager>.Instance.LoseUsableItems();
            Manager.Singleton<Manager.SceneLoader>.Instance.LoadNextLevel();
        }
        else
        {
            InventoryManager.LoseAllItems();
            Manager.Singleton<Manager.SceneLoader>.Instance.LoadMainMenu();
        }
    }
}
