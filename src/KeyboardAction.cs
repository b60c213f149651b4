/// <summary>
/// Names the fourteen keyboard actions, from the four movement directions to fire.
/// </summary>
public enum KeyboardAction
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
    JUMP,
	PUNCH,
	USE_ITEM,
	CONFIRM_DIALOG,
    CHANGE_ITEM_LEFT,
    CHANGE_ITEM_RIGHT,
    SWAP,
    CROUCH,
    ENTER,
    FIRE
}
