/*
 * Holds the button hint labels and turns each one on or off by activating its object. The controls
 * and assist mode hints always switch together.
 */
using UnityEngine;

public class InfoLabels : MonoBehaviour
{
    public GameObject selectLabel;
    public GameObject backLabel;
    public GameObject optionsLabel;

    public GameObject controlsLabel;
    public GameObject assistModeLabel;

    public void SetSelectLabelVisible(bool visible)
    {
       selectLabel.SetActive(visible);
    }

    public void SetBackLabelVisible(bool visible)
    {
        backLabel.SetActive(visible);
    }

    public void SetOptionsLabelVisible(bool visible)
    {
        optionsLabel.SetActive(visible);
    }

    public void SetExtraMenusLabslesVisible(bool visible)
    {
        controlsLabel.SetActive(visible);
        assistModeLabel.SetActive(visible);
    }
}
