/*
 * Keeps the options screen's resolution list and fullscreen checkbox in sync with the screen and
 * applies user changes. Each enable rebuilds the list from Screen.resolutions and selects the
 * current size; the selector and checkbox call back into ChangeResolution and ChangeFullscreen,
 * which both go through Screen.SetResolution.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.UI;
using UnityEngine;

public class ResolutionController : Singleton<ResolutionController>
{
    private ResolutionSelector resolutionSelector;

    private FullScreeenToggle fullscreenToggle;

    /// <summary>
    /// Children are searched including inactive ones, and the result is cached after the first hit.
    /// </summary>
    private ResolutionSelector ResolutionSelector
    {
        get
        {
            if (resolutionSelector == null)
            {
                resolutionSelector = GetComponentInChildren<ResolutionSelector>(true);
            }
            return resolutionSelector;
        }
    }

    private FullScreeenToggle FullscreenToggle
    {
        get
        {
            if (fullscreenToggle == null)
            {
                fullscreenToggle = GetComponentInChildren<FullScreeenToggle>(true);
            }
            return fullscreenToggle;
        }
    }

    private void OnEnable()
    {
        GetOptionsValues();
    }

    private void GetOptionsValues()
    {
        // Only borderless FullScreenWindow counts as fullscreen; any other mode shows the box
        // unchecked.
        FullscreenToggle.Toggle(Screen.fullScreenMode == FullScreenMode.FullScreenWindow);
        var resolutions = new System.Collections.Generic.List<AbstractCustomSelector.TextValue>();
        foreach (Resolution res in Screen.resolutions)
        {
            // Screen.resolutions can list one size at several refresh rates; entries are
            // deduplicated by their text, so 1920x1080 at 60 and 144 Hz yields one "1920 x 1080"
            // item.
            if (resolutions.FindIndex(e => e.text == res.width + " x " + res.height) < 0)
            {
                AbstractCustomSelector.TextValue textValue = new AbstractCustomSelector.TextValue();
                textValue.text = res.width + " x " + res.height;
                textValue.value = textValue.text;
                resolutions.Add(textValue);
            }
        }
        ResolutionSelector.Items = resolutions;
        ResolutionSelector.UpdateSelectedItem(Screen.width + " x " + Screen.height);
    }

    public void ChangeResolution(string resolutionName)
    {
        // Splitting "1920 x 1080" on 'x' gives "1920 " and " 1080"; int.Parse accepts the
        // surrounding spaces.
        string[] dimensions = resolutionName.Split('x');
        SetResolution(int.Parse(dimensions[0]), int.Parse(dimensions[1]), FullscreenToggle.IsChecked);
    }

    public void ChangeFullscreen(bool fullscreen)
    {
        SetResolution(Screen.width, Screen.height, fullscreen);
    }

    private void SetResolution(int width, int height, bool fullScreen)
    {
        Screen.SetResolution(width, height, fullScreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
    }
}
