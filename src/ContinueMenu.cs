/*
 * Game-over continue screen. On Start it shows the score and counts game overs in a static
 * counter, and shows the infinite-lives message once that count reaches the threshold. Continue
 * and Quit reset lives, usable items, money, score, pickable progress and the last finished boss
 * before loading, and Quit also saves. All of this counting and resetting is skipped when the next
 * level is "boss_rush".
 */
using UnityEngine;
using TMPro;
using Manager = Assets.Scripts.Manager;

public class ContinueMenu : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI scoreText;
    [SerializeField] GameObject infiniteLivesMessage; 
    [SerializeField, Range(1, 20)] int timesToShowInfiniteLivesMessage;

    SaveGameManager saveGameManager;
    /// <summary>
    /// Static, so the count carries over from one game over to the next and is never reset here.
    /// </summary>
    static int gameOverTimes;

    void Awake()
    {
        saveGameManager = GetComponent<SaveGameManager>();
    }

    void Start()
    {
        if (scoreText)
            scoreText.text = InventoryManager.Score.ToString();

        if (!Assets.Scripts.Manager.SceneLoader.NextLevel.Equals("boss_rush"))
        {
            gameOverTimes++;

            // With a threshold of 3, the message appears on the third game over and on every one
            // after it.
            if (gameOverTimes >= timesToShowInfiniteLivesMessage)
                infiniteLivesMessage.SetActive(true);
        }
    }

    public void Continue()
    {
        if (!Assets.Scripts.Manager.SceneLoader.NextLevel.Equals("boss_rush"))
            SoftResetSaveGame();

        Manager.Singleton<Manager.SceneLoader>.Instance.LoadNextLevel();
    }

    public void Quit()
    {
        if (!Assets.Scripts.Manager.SceneLoader.NextLevel.Equals("boss_rush"))
        {
            SoftResetSaveGame();
            saveGameManager.SaveGame();
        }

        Manager.Singleton<Manager.SceneLoader>.Instance.LoadMainMenu();
    }

    void SoftResetSaveGame()
    {
        GameController.Lives = 3;
        Manager.Singleton<InventoryManager>.Instance.LoseUsableItems();
        InventoryManager.LoseAllMoney();
        InventoryManager.LoseAllScore();
        PresetPrizeManager.ResetCurrentPickable();
        BossBattle.LastFinishedMellatro = null;
    }
}
