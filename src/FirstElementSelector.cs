/*
 * On each enable, waits one frame and then selects the alternative element if one was set,
 * otherwise firstElement. The alternative is used once and then cleared.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class FirstElementSelector : MonoBehaviour
{
    [SerializeField]
    private GameObject firstElement;
    private GameObject alternativeElement;

    void OnEnable()
    {
        StartCoroutine(WaitToselect());
    }

    IEnumerator WaitToselect()
    {
        yield return null;
        GameObject element = alternativeElement != null ? alternativeElement : firstElement;

        // Selection is cleared first so the next call counts as a new selection. Setting the
        // object that is already selected sends no select events.
        if (EventSystem.current.currentSelectedGameObject == element)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
        
        EventSystem.current.SetSelectedGameObject(element);
        alternativeElement = null;
    }

    public void SetAlternativeElementToSelect(GameObject alternativeElement)
    {
        this.alternativeElement = alternativeElement;
    }
}
