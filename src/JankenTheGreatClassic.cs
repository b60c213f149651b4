/*
 * Each enable starts the retro fight theme, raises a fight wall and fires an energy ball every
 * shootDelay seconds while the object stays active. The ladder is hidden from Awake until the
 * object is destroyed, when the wall drops and, unless a level is loading or the app is quitting,
 * a petrification prefab spawns at its position under the same parent.
 */
using System.Collections;
using UnityEngine;

public class JankenTheGreatClassic : MonoBehaviour
{
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private Transform projectileSpawn;
    [SerializeField] private float shootDelay;
    [SerializeField] private GameObject ladder;
    [SerializeField] private AudioClip throwBallSfx;
    [SerializeField] private AudioClip fightTheme;
    [SerializeField] private GameObject petrificationPrefab;
    [SerializeField] private GameObject fightWall;

    private AudioSource audioSource;
    private bool appQuitting;

    private void Awake()
    {
        ladder.SetActive(false);
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlayRetroMusic(fightTheme);
        fightWall.SetActive(true);
        StartCoroutine(ShootCoroutine());
    }

    private void OnApplicationQuit()
    {
        appQuitting = true;
    }

    private void OnDestroy()
    {
        ladder.SetActive(true);
        fightWall.SetActive(false);
        StopAllCoroutines();
        if (!Assets.Scripts.Manager.Singleton<Assets.Scripts.Manager.SceneLoader>.Instance.LoadingLevel && !appQuitting)
            Instantiate(petrificationPrefab, transform.position, Quaternion.identity, transform.parent);
    }

    private IEnumerator ShootCoroutine()
    {
        while (gameObject.activeInHierarchy)
        {
            ThrowEnergyBall();
            yield return new WaitForSeconds(shootDelay);
        }
    }

    public void ThrowEnergyBall()
    {
        GameObject projectile = Instantiate(projectilePrefab, projectileSpawn.position, Quaternion.identity);
        // The projectile's scale goes through FlipSizeX and, if it has a SineProjectile, its speed
        // is negated, so it travels opposite to the prefab's own speed sign.
        projectile.transform.localScale = AKUtils.FlipSizeX(projectile.transform.localScale, true);
        if (projectile.TryGetComponent<SineProjectile>(out SineProjectile sineProjectile))
            sineProjectile.speed *= -1;
        AKUtils.PlaySoundIfNotNull(audioSource, throwBallSfx);
    }
}
