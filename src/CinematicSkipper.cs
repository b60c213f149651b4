using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Manager;
using Rewired;

public class CinematicSkipper : MonoBehaviour
{
    #region Serialized Fields

    [Header("References")]
    public Image skipIcon = null;
    public Image skipButtonIcon = null;
    public string sceneToLoad = null;

    [Header("Skip")]
    public float skipTime = 1.5f;

    #endregion

    #region Private Fields

    private Player player = null;

    private float alpha = 0;

    private bool loading = false;

    #endregion

    #region Unity Functions

    private void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        alpha = 0;
    }

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return null;

        SceneLoader.Instance.PreloadLevel(sceneToLoad);
    }

    private void Update()
    {
        if (!loading)
        {
            if (player.GetButton("UI Cancel"))
            {
                alpha = Mathf.Clamp01(alpha + Time.deltaTime / skipTime);
                skipIcon.fillAmount = 1f - alpha;
                skipButtonIcon.fillAmount = 1f - alpha;

                if (alpha >= 1f)
                {
                    SceneLoader.Instance.LoadPreloadedLevel();
                    AudioListener.volume = 0f;
                    loading = true;
                }
            }
            else if (alpha != 0)
            {
                alpha = 0;
                skipIcon.fillAmount = 1f - alpha;
                skipButtonIcon.fillAmount = 1f - alpha;
            }
        }
    }

    #endregion
}
