using UnityEngine;
using Assets.Scripts.Manager;

/// <summary>
/// Places the lower stage so that the hero's progress through the upper stage maps onto a matching
/// point below, then slides the camera down to it.
/// </summary>
public class BottomLevel : MonoBehaviour
{
    [Header("Values")]
    [SerializeField]
    private float horizontalOffset;

    [SerializeField]
    // Given a value of 1, the relative position stays unchanged,
    // and given a 0 value, the beginning one is used
    private float relativePositionScale;

    [SerializeField]
    private float transitionSpeed;

    [SerializeField]
    // Camera transition between levels ends
    // at this point, so its Y position is higher
    // than the lower level's
    private float cameraY;

    [Header("Positions")]
    [SerializeField]
    private EndOfLevel topLevelOnigiri;

    [SerializeField]
    private EndOfLevel bottomLevelOnigiri;

    [SerializeField]
    private GameObject localParallaxesParent;

    private Transform cameraTransform;

    private CameraMover cameraMover;

    private float topLevelStart;
    private float bottomLevelStart;

    private float topLevelEnd;
    private float bottomLevelEnd;

    private float start;

    // When the bottom level is enabled, the parallaxes are attached to the camera
    // and start moving around weirdly, so its desirable to disable the ones in the botton level
    private Parallax[] localParallaxes;

    private void Awake()
    {
        // Local parallaxes are switched off at load and only switched on when this stage is used.
        FindLocalParallaxes();
        LocalParallaxesState(false);
    }

    void Start()
    {
        cameraTransform = Camera.main.transform;
        cameraMover = cameraTransform.GetComponentInParent<CameraMover>();

        // The hero's position at Start is taken as the beginning of the upper stage, so this must
        // run after the hero has spawned.
        topLevelStart = AKUtils.Alex().transform.position.x;
        bottomLevelStart = cameraTransform.position.x;

        topLevelEnd = topLevelOnigiri.transform.position.x;
        bottomLevelEnd = bottomLevelOnigiri.transform.position.x;

        start = transform.position.x;

        // This allows alex to safely spawn, or we'll have some collision issues
        SceneLoader.SafePositionBottomLevel = true;
    }

    public void UseBottomLevel(System.Action callback)
    {
        // The start position is matched to the camera initial position plus the offset.
        // An offset is also applied to match the relative positions in up and down levels
        transform.position = new Vector3(
            start + cameraTransform.position.x + horizontalOffset - PositionOffset(),
            transform.position.y,
            transform.position.z);

        // The camera keeps its x and only descends to cameraY; the callback runs on arrival.
        cameraMover.Move(transitionSpeed, new Vector2(cameraTransform.position.x, cameraY), callback);
        LocalParallaxesState(true);
        // No longer needed once placed
        enabled = false;
    }

    public void CameraToBottomLevel()
    {
        cameraMover.SetY(cameraY);
    }

    // This function returns how much the offset should be applied.
    // The returned value goes from 0 to the level closest to the down one,
    // though can be scaled to stay between to values, depending
    // on the value set in "relativePositionScale".
    private float PositionOffset()
    {
        // InverseLerp clamps, so progress stays between 0 and 1 before the start or past the end;
        // equal start and end give 0.
        float t = Mathf.InverseLerp(topLevelStart, topLevelEnd, AKUtils.Alex().transform.position.x);
        // With a lower stage 100 long, the hero halfway through and a scale of 0.5, the offset is
        // 25.
        return (bottomLevelEnd - bottomLevelStart) * t * relativePositionScale;
    }

    // Parallax actually must never be placed manually in the scene,
    // but instead, it should be created generically at the start of the level
    // using prefab's copy. However, we can't use that solution because the
    // LevelManager needs access to it even to when the level is loaded from the warp.
    // Ultimatelly, the local parallaxes are enabled just to be disabled in Awake,
    // but this ensures the state they'll be in later on.
    private void FindLocalParallaxes()
    {
        if (localParallaxesParent)
        {
            localParallaxes = localParallaxesParent.GetComponentsInChildren<Parallax>();
        }
        else
        {
            localParallaxes = new Parallax[0];
        }
    }

    private void LocalParallaxesState(bool state)
    {
        foreach (Parallax parallax in localParallaxes)
        {
            parallax.enabled = state;
        }
    }
}
