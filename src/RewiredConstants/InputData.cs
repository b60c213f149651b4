/*
 * Builds the input manager's data in two passes: reflection turns each public field of Action into
 * an InputAction whose id is the field's value, then Bind appends one keyboard element map per
 * action and key. Each Create call starts from a fresh KeyboardMap and UserData, so nothing is
 * shared between results.
 */
using System.Reflection;
using Rewired;
using Rewired.Data;

namespace RewiredConstants
{
    /// <summary>
    /// The input manager's data: every action of Action, named after its constant with spaces for
    /// underscores, and the default keyboard keys. The game actions take theirs from KeyboardMap's
    /// defaults (Fire shares the punch key); the UI and debug actions have their own.
    /// </summary>
    public static class InputData
    {
        public static UserData Create()
        {
            KeyboardMap keys = new KeyboardMap();
            UserData data = new UserData();
            // Every public field of Action must be static and hold an int: GetValue(null) reads
            // static fields only, and the cast to int fails on anything else. For example,
            // Movement_Left becomes an action named "Movement Left".
            foreach (FieldInfo field in typeof(Action).GetFields())
            {
                data.actions.Add(new InputAction((int)field.GetValue(null), field.Name.Replace('_', ' ')));
            }

            Bind(data, Action.Movement_Left, keys.left);
            Bind(data, Action.Movement_Right, keys.right);
            Bind(data, Action.Movement_Up, keys.up);
            Bind(data, Action.Movement_Down, keys.down);
            // An axis takes two maps, the negative pole on one key and the positive on the other,
            // so left reads below zero and right above it.
            Bind(data, Action.Horizontal_Axis, keys.left, Pole.Negative);
            Bind(data, Action.Horizontal_Axis, keys.right);
            Bind(data, Action.Vertical_Axis, keys.down, Pole.Negative);
            Bind(data, Action.Vertical_Axis, keys.up);
            Bind(data, Action.Jump, keys.jump);
            Bind(data, Action.Punch, keys.punch);
            Bind(data, Action.Fire, keys.punch);
            Bind(data, Action.Crouch, keys.crouch);
            Bind(data, Action.Enter, keys.enter);
            Bind(data, Action.Swap, keys.swap);
            Bind(data, Action.UI_Use_Item, keys.useItem);
            Bind(data, Action.UI_Confirm_Dialog, keys.confirmDialog);
            Bind(data, Action.UI_Previous_Item, keys.changeItemLeft);
            Bind(data, Action.UI_Next_Item, keys.changeItemRight);

            // The arrow keys feed both the UI axes and the UI direction actions below, so one
            // arrow press drives an axis and a button alike.
            Bind(data, Action.UI_Horizontal_Axis, KeyboardKeyCode.LeftArrow, Pole.Negative);
            Bind(data, Action.UI_Horizontal_Axis, KeyboardKeyCode.RightArrow);
            Bind(data, Action.UI_Vertical_Axis, KeyboardKeyCode.DownArrow, Pole.Negative);
            Bind(data, Action.UI_Vertical_Axis, KeyboardKeyCode.UpArrow);
            Bind(data, Action.UI_Left, KeyboardKeyCode.LeftArrow);
            Bind(data, Action.UI_Right, KeyboardKeyCode.RightArrow);
            Bind(data, Action.UI_Up, KeyboardKeyCode.UpArrow);
            Bind(data, Action.UI_Down, KeyboardKeyCode.DownArrow);
            Bind(data, Action.UI_Confirm, KeyboardKeyCode.Return);
            Bind(data, Action.UI_Cancel, KeyboardKeyCode.Backspace);
            Bind(data, Action.UI_Pause, KeyboardKeyCode.Escape);
            Bind(data, Action.UI_Start, KeyboardKeyCode.Return);
            Bind(data, Action.UI_Extra_Settings, KeyboardKeyCode.E);
            Bind(data, Action.UI_Assist_Mode, KeyboardKeyCode.A);

            Bind(data, Action.Debug_Level_Selector, KeyboardKeyCode.F1);
            Bind(data, Action.Debug_Restart_Level, KeyboardKeyCode.F2);
            Bind(data, Action.Debug_Money, KeyboardKeyCode.M);
            Bind(data, Action.Debug_Life, KeyboardKeyCode.L);
            return data;
        }

        /// <summary>
        /// Appends without checking for an existing map, so binding the same action and key twice
        /// yields two maps; the pole defaults to positive.
        /// </summary>
        private static void Bind(UserData data, int action, KeyboardKeyCode key, Pole pole = Pole.Positive)
        {
            data.keyboardMap.Add(new ActionElementMap(action, key, pole));
        }
    }
}
