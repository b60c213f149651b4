/*
 * Drives a temporary free-flight form of the player character. Each physics step turns the four
 * directional buttons of the first Rewired player into a velocity capped at maxSpeed. A coroutine
 * started in Start counts down powerDuration and then replaces this object with a walking or
 * swimming prefab. Disabling the component freezes that countdown through timePaused, and
 * ForceLoseOfPower ends it on the next frame. WaterMode must be set before Start runs, since Start
 * reads it for the layer.
 */
using System.Collections;
using Rewired;
using UnityEngine;
using UnityEngine.Serialization;

public class AlexCaneOfFlightMovement : MonoBehaviour
{
    public bool WaterMode { get; set; }

    [SerializeField]
    [FormerlySerializedAs("alexPrefab")]
    private GameObject alexWalkingPrefab;
    [SerializeField]
    private GameObject alexSwimmingPrefab;
    [SerializeField]
    private string waterSurfaceLayer;
    [SerializeField]
    private float powerDuration;
    [SerializeField]
    private float maxSpeed;
    [SerializeField]
    private float destructionPositionOffset;

    private Player player;
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;
    private bool timePaused;
    private bool forceLoseOfPower;

    private void Start()
    {
        player = ReInput.players.GetPlayer(0);
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        StartCoroutine(PowerDurationCoroutine());
        GetComponentInChildren<AlexFlashingColor>()?.StartFlash(powerDuration);

        if (WaterMode)
        {
            gameObject.layer = LayerMask.NameToLayer(waterSurfaceLayer);
        }
    }

    private void FixedUpdate()
    {
        var newVelocity = new Vector2(HorizontalMovement(), VerticalMovement());
        // Each axis is already ±maxSpeed, so only diagonals exceed the cap: with maxSpeed 4, (4,
        // 4) has magnitude about 5.66 and is scaled to about (2.83, 2.83).
        if (newVelocity.magnitude > maxSpeed)
        {
            newVelocity = newVelocity.normalized * maxSpeed;
        }

        // Facing changes only on horizontal input, so vertical movement or standing still keeps
        // the last direction.
        if (newVelocity.x != 0)
        {
            spriteRenderer.flipX = newVelocity.x < 0;
        }
        
        rb.velocity = newVelocity;
    }

    private void LateUpdate()
    {
        transform.position = AKUtils.Round32(transform.position);
    }

    private float HorizontalMovement()
    {
        return Movement("Movement Left", "Movement Right");
    }

    private float VerticalMovement()
    {
        return Movement("Movement Down", "Movement Up");
    }

    private float Movement(string negativeButton, string positiveButton)
    {
        float result;

        // The negative button is checked first, so holding both directions of an axis moves toward
        // the negative side.
        if (player.GetButton(negativeButton))
        {
            result = -maxSpeed;
        }
        else if (player.GetButton(positiveButton))
        {
            result = maxSpeed;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    private IEnumerator PowerDurationCoroutine()
    {
        var remainingTime = powerDuration;
        while (remainingTime > 0)
        {
            if (forceLoseOfPower)
            {
                remainingTime = 0;
            }
            else
            {
                // Disabling a component doesn't stop its coroutines, so the zero factor from
                // timePaused is what halts the countdown while it is disabled.
                remainingTime -= Time.deltaTime * (timePaused ? 0 : 1);
            }

            yield return null;
        }

        forceLoseOfPower = false;

        // Destroy takes effect at the end of the frame, so transform.position is still readable
        // for placing the replacement below.
        Destroy(gameObject);

        if (WaterMode)
        {
            Instantiate(alexSwimmingPrefab, transform.position + new Vector3(0, destructionPositionOffset), Quaternion.identity);
        }
        else
        {
            Instantiate(alexWalkingPrefab, transform.position + new Vector3(0, destructionPositionOffset), Quaternion.identity);
        }
    }

    public void ResetVelocity()
    {
        rb.velocity = Vector2.zero;
    }

    private void OnEnable()
    {
        timePaused = false;
    }

    private void OnDisable()
    {
        timePaused = true;
    }

    public void ForceLoseOfPower()
    {
        forceLoseOfPower = true;
    }
}
