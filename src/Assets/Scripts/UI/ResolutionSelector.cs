/*
 * Selector that passes the chosen item's value to the ResolutionController singleton to change the
 * resolution.
 */
using Assets.Scripts.Manager;

namespace Assets.Scripts.UI
{
    public class ResolutionSelector : AbstractCustomSelector
    {
        protected override void OnItemSelected()
        {
            Singleton<ResolutionController>.Instance.ChangeResolution(CurrentItem().value);
        }

        /// <summary>
        /// Sets the current item from a value, then refreshes the item's displayed text.
        /// </summary>
        public void UpdateSelectedItem(string value)
        {
            UpdateCurrentItem(value);
            TranslateItemText();
        }
    }
}
