/*
 * Binds the selector to OptionsManager.Diet: enabling shows the stored diet, and each selection
 * parses the item value into the Diet enum.
 */
using Assets.Scripts.Manager;
using System;

namespace Assets.Scripts.UI {
    public class DietSelector : AbstractCustomSelector {
        protected override void OnEnable() {
            base.OnEnable();
            UpdateCurrentItem(OptionsManager.Diet.ToString());
        }

        protected override void OnItemSelected() {
            OptionsManager.Diet = (Diet)Enum.Parse(typeof(Diet), CurrentItem().value);
        }
    }
}
