/*
 * Shows the player's invincibility flash in both display modes. In remake mode a sparkle particle
 * effect runs, paused or resumed by Swap. In retro mode LateUpdate swaps the current sprite for a
 * cached copy in which pixels equal to sourceColor take the target color chosen by a cycling
 * index. StartFlash turns the effect on and schedules its end. StopFlash, called by that schedule
 * or from outside, clears the flag and the looping sound, which also ends the color cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlexFlashingColor : AbstractSwap
{
    [Header("Remake")]
    [SerializeField]
    private InvincibilitySparkles sparkle;

    [Header("Retro")]
    [SerializeField]
    private float colorDuration;
    [SerializeField]
    private Color sourceColor;
    [SerializeField]
    private Color[] targetColors;
    [SerializeField]
    private RandomLoopedSound loopedSound;

    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Maps each original sprite to its recolored copies, one per target color, filled the first
    /// time that sprite is shown.
    /// </summary>
    private Dictionary<Sprite, Dictionary<Color, Sprite>> spritesDictionary;

    private int currentColorIndex = 0;
    private bool flashActive = false;
    private float flashDuration = 0;
    private Coroutine temporalFlashCoroutine;

    protected override void Awake()
    {
        base.Awake();
        spritesDictionary = new Dictionary<Sprite, Dictionary<Color, Sprite>>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        if (loopedSound == null)
        {
            loopedSound = GetComponentInChildren<RandomLoopedSound>();
        }
    }

    public void StartFlash(float effectDuration)
    {
        // A second color-cycling coroutine would advance the index twice as often, so one is
        // started only when no flash is active.
        if (!flashActive)
        {
            StartCoroutine(ChangeColorCoroutine());
        }

        flashActive = true;
        loopedSound.enabled = true;


        if(sparkle)
        {
            sparkle.StartParticles(effectDuration, !ModeSwapManager.RetroMode);
        }

        // The end timer is restarted, so a new call replaces the remaining time: StartFlash(2)
        // during a 5-second flash ends it 2 seconds later.
        flashDuration = effectDuration;
        if (temporalFlashCoroutine != null)
        {
            StopCoroutine(temporalFlashCoroutine);
        }
        temporalFlashCoroutine = StartCoroutine(TemporalFlash());
    }

    private IEnumerator TemporalFlash()
    {
        yield return new WaitForSeconds(flashDuration);
        StopFlash();
        temporalFlashCoroutine = null;
    }

    public void StopFlash()
    {
        flashActive = false;
        loopedSound.enabled = false;
    }

    private void LateUpdate()
    {
        // In the remake this effect is an invincibility particle effect which is placed in "StartParticles".
        if(!flashActive || !ModeSwapManager.RetroMode)
        {
            return;
        }

        // Running in LateUpdate means the animator has already set this frame's sprite.
        UpdateTexture();
    }

    private void OnDisable()
    {
        if (sparkle)
        {
            sparkle.StopParticles();
        }
        loopedSound.enabled = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopAllCoroutines();
    }

    private void UpdateTexture()
    {
        if (!CurrentSpriteTextureIsCorrect())
        {
            if (!spritesDictionary.TryGetValue(spriteRenderer.sprite, out var _))
            {
                InstantiateTexturesForCurrentSprite();
            }

            spriteRenderer.sprite = spritesDictionary[spriteRenderer.sprite][CurrentColor()];
        }
    }

    private void InstantiateTexturesForCurrentSprite()
    {
        var coloredTextures = new Texture2D[targetColors.Length];

        spritesDictionary[spriteRenderer.sprite] = new Dictionary<Color, Sprite>();

        for (var i = 0; i < coloredTextures.Length; i++)
        {
            // GetPixels reads the whole texture, not just the sprite's rect, and needs a readable
            // texture. A fresh array is read for each color because the loop below changes it in
            // place.
            var pixels = spriteRenderer.sprite.texture.GetPixels();
            for (var j = 0; j < pixels.Length; j++)
            {
                if (pixels[j] == sourceColor)
                {
                    pixels[j] = targetColors[i];
                }
            }

            coloredTextures[i] = Instantiate(spriteRenderer.sprite.texture);
            coloredTextures[i].SetPixels(pixels);
            // Apply(false) uploads the pixels without recalculating mipmaps.
            coloredTextures[i].Apply(false);

            // The copy keeps the rect and pixels per unit but always uses a centered pivot.
            var sprite = Sprite.Create(coloredTextures[i], spriteRenderer.sprite.rect, new Vector2(0.5f, 0.5f), spriteRenderer.sprite.pixelsPerUnit);
            // With three target colors, each distinct sprite gets three recolored copies; a
            // duplicate color overwrites the same entry.
            spritesDictionary[spriteRenderer.sprite][targetColors[i]] = sprite;
        }
    }

    private bool CurrentSpriteTextureIsCorrect()
    {
        return spritesDictionary.TryGetValue(spriteRenderer.sprite, out var colorSprites)
            && colorSprites.TryGetValue(CurrentColor(), out var coloredSprite)
            && coloredSprite == spriteRenderer.sprite;
    }

    private IEnumerator ChangeColorCoroutine()
    {
        // The first yield delays the cycle by one frame. After that the index advances every
        // colorDuration and wraps, giving 0, 1, 2, 0 with three colors.
        yield return null;

        while(flashActive)
        {
            yield return new WaitForSeconds(colorDuration);

            if(currentColorIndex + 1 < targetColors.Length)
            {
                currentColorIndex++;
            }
            else
            {
                currentColorIndex = 0;
            }
        }
    }

    private Color CurrentColor()
    {
        return targetColors[currentColorIndex];
    }

    public override void Swap()
    {
        if(sparkle)
        {
            if (ModeSwapManager.RetroMode)
            {
                sparkle.PauseParticles();
            }
            else
            {
                sparkle.UnPauseParticles();
            }
        }
    }
}
