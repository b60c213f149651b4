using UnityEngine.UI;

/// <summary>
/// Defines a handler for UI navigation selection events.
/// </summary>
public interface IUINavigationSelectionHandler
{
    /// <summary>
    /// Receives the UI element that navigation has just selected.
    /// </summary>
    void OnSelect(Selectable selectable);
}
