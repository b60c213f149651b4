/*
 * Holds one keyboard key for each of thirteen game actions and lets other code read, change, list,
 * copy and compare them. The parameterless constructor sets the default layout, and the copy
 * constructor runs it first, so a null source still yields a full default map. SetKeyCode and
 * GetKeyCode look up a field by KeyboardAction with parallel switches. GetKeysMapped lists the
 * keys in a fixed order. Equals and GetHashCode both read all thirteen fields, so any new action
 * must be added to every one of these methods.
 */
using Assets.Scripts.Manager;
using Rewired;
using System;
using System.Collections.Generic;

[Serializable]
public class KeyboardMap
{
      /// <summary>
      /// Each field is one action's key. Two actions may share the same key, as the defaults below
      /// do.
      /// </summary>
      public KeyboardKeyCode up;       public KeyboardKeyCode down;      public KeyboardKeyCode left;      public KeyboardKeyCode right;       public KeyboardKeyCode jump;     public KeyboardKeyCode punch; public KeyboardKeyCode useItem;
      public KeyboardKeyCode confirmDialog;
      public KeyboardKeyCode changeItemLeft;
    public KeyboardKeyCode changeItemRight;
      public KeyboardKeyCode swap;
      public KeyboardKeyCode crouch;
      public KeyboardKeyCode enter;
  
    public KeyboardMap()
    {
        up = KeyboardKeyCode.UpArrow;
        down = KeyboardKeyCode.DownArrow;
        left = KeyboardKeyCode.LeftArrow;
        right = KeyboardKeyCode.RightArrow;
        jump = KeyboardKeyCode.Space;
        punch = KeyboardKeyCode.X;
        useItem = KeyboardKeyCode.Z;
        confirmDialog = KeyboardKeyCode.C;
        changeItemLeft = KeyboardKeyCode.S;
        changeItemRight = KeyboardKeyCode.D;
        swap = KeyboardKeyCode.V;
        // Crouch shares DownArrow with down, and enter shares UpArrow with up, so the default map
        // holds duplicate keys.
        crouch = KeyboardKeyCode.DownArrow;
        enter = KeyboardKeyCode.UpArrow;
    }

    /// <summary>
    /// this() runs before the body, so fields are first set to defaults; a null source leaves them
    /// there, and a non-null one overwrites every field.
    /// </summary>
    public KeyboardMap(KeyboardMap keyboardMap):this()
    {
        if (keyboardMap != null)
        {
            up = keyboardMap.up;
            down = keyboardMap.down;
            left = keyboardMap.left;
            right = keyboardMap.right;
            jump = keyboardMap.jump;
            punch = keyboardMap.punch;
            useItem = keyboardMap.useItem;
            confirmDialog = keyboardMap.confirmDialog;
            changeItemLeft = keyboardMap.changeItemLeft;
            changeItemRight = keyboardMap.changeItemRight;
            swap = keyboardMap.swap;
            crouch = keyboardMap.crouch;
            enter = keyboardMap.enter;
        }
    }

    /// <summary>
    /// An action not matched by any case leaves the map unchanged and raises no error.
    /// </summary>
    public void SetKeyCode(KeyboardAction action, KeyboardKeyCode keyboardKeyCode)
    {
        switch (action)
        {
            case KeyboardAction.UP:
                up = keyboardKeyCode;
                break;
            case KeyboardAction.DOWN:
                down = keyboardKeyCode;
                break;
            case KeyboardAction.LEFT:
                left = keyboardKeyCode;
                break;
            case KeyboardAction.RIGHT:
                right = keyboardKeyCode;
                break;
            case KeyboardAction.JUMP:
                jump = keyboardKeyCode;
                break;
            case KeyboardAction.PUNCH:
                punch = keyboardKeyCode;
                break;
            case KeyboardAction.USE_ITEM:
                useItem = keyboardKeyCode;
                break;
            case KeyboardAction.CONFIRM_DIALOG:
                confirmDialog = keyboardKeyCode;
                break;
            case KeyboardAction.CHANGE_ITEM_LEFT:
                changeItemLeft = keyboardKeyCode;
                break;
            case KeyboardAction.CHANGE_ITEM_RIGHT:
                changeItemRight = keyboardKeyCode;
                break;
            case KeyboardAction.SWAP:
                swap = keyboardKeyCode;
                break;
            case KeyboardAction.CROUCH:
                crouch = keyboardKeyCode;
                break;
            case KeyboardAction.ENTER:
                enter = keyboardKeyCode;
                break;
        }
    }

    /// <summary>
    /// An action with no case returns KeyboardKeyCode.None rather than throwing.
    /// </summary>
    public KeyboardKeyCode GetKeyCode(KeyboardAction action)
    {
        switch (action)
        {
            case KeyboardAction.UP:
                return up;
            case KeyboardAction.DOWN:
                return down;
            case KeyboardAction.LEFT:
                return left;
            case KeyboardAction.RIGHT:
                return right;
            case KeyboardAction.JUMP:
                return jump;
            case KeyboardAction.PUNCH:
                return punch;
            case KeyboardAction.USE_ITEM:
                return useItem;
            case KeyboardAction.CONFIRM_DIALOG:
                return confirmDialog;
            case KeyboardAction.CHANGE_ITEM_LEFT:
                return changeItemLeft;
            case KeyboardAction.CHANGE_ITEM_RIGHT:
                return changeItemRight;
            case KeyboardAction.SWAP:
                return swap;
            case KeyboardAction.CROUCH:
                return crouch;
            case KeyboardAction.ENTER:
                return enter;
            default:
                return KeyboardKeyCode.None;
        }
    }

    /// <summary>
    /// Builds a new list on each call: thirteen entries in field order, duplicates kept. With the
    /// defaults, DownArrow appears at index 1 and again at 11.
    /// </summary>
    public List<KeyboardKeyCode> GetKeysMapped()
    {
        List<KeyboardKeyCode> result = new List<KeyboardKeyCode>();

        result.Add(up);
        result.Add(down);
        result.Add(left);
        result.Add(right);
        result.Add(jump);
        result.Add(punch);
        result.Add(useItem);
        result.Add(confirmDialog);
        result.Add(changeItemLeft);
        result.Add(changeItemRight);
        result.Add(swap);
        result.Add(crouch);
        result.Add(enter);

        return result;
    }

    /// <summary>
    /// A null argument or one that is not a KeyboardMap compares unequal; otherwise two maps are
    /// equal only if all thirteen actions have the same key.
    /// </summary>
    public override bool Equals(object obj)
    {
        KeyboardMap keyboardMap = obj as KeyboardMap;
        if (keyboardMap == null)
        {
            return false;
        }
        else
        {
            return
                this.up == keyboardMap.up &&
                this.down == keyboardMap.down &&
                this.left == keyboardMap.left &&
                this.right == keyboardMap.right &&
                this.jump == keyboardMap.jump &&
                this.punch == keyboardMap.punch &&
                this.useItem == keyboardMap.useItem &&
                this.confirmDialog == keyboardMap.confirmDialog &&
                this.changeItemLeft == keyboardMap.changeItemLeft &&
                this.changeItemRight == keyboardMap.changeItemRight &&
                this.swap == keyboardMap.swap &&
                this.crouch == keyboardMap.crouch &&
                this.enter == keyboardMap.enter;
        }
    }

    /// <summary>
    /// Sums the enum values, so equal maps give equal hashes. Maps that differ only by trading keys
    /// between actions also collide: swapping up and down gives the same sum, and Equals still
    /// tells them apart.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)this.up + 
               (int)this.down + 
               (int)this.left + 
               (int)this.right + 
               (int)this.jump + 
               (int)this.punch + 
               (int)this.useItem + 
               (int)this.confirmDialog +
               (int)this.changeItemLeft +
               (int)this.changeItemRight +
               (int)this.swap +
               (int)this.crouch +
               (int)this.enter;
    }
}
