/*
 * Named integer IDs for the Rewired input system: actions, an action category, layouts for each
 * controller type, and player slots. Code passes these constants instead of literal numbers when
 * asking Rewired about an action or player. The attribute on each action and player field records
 * the category and display name that the ID stands for. Every value is a compile-time const, so it
 * is copied into the code that uses it.
 */
namespace RewiredConstants {
	/// <summary>
	/// Action IDs are neither sequential nor in declaration order, and 0, 1 and 6 have no constant.
	/// Don't derive one ID from another by arithmetic or assume a contiguous range.
	/// </summary>
	public static class Action {
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Movement Left")]
		public const int Movement_Left = 23;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Movement Right")]
		public const int Movement_Right = 24;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Movement Up")]
		public const int Movement_Up = 26;
		
		/// <summary>
		/// Down is 25 and Up is 26, the reverse of their declaration order, so the value and not
		/// the position identifies the direction.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Movement Down")]
		public const int Movement_Down = 25;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Horizontal Axis")]
		public const int Horizontal_Axis = 29;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Vertical Axis")]
		public const int Vertical_Axis = 30;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Jump")]
		public const int Jump = 4;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Punch")]
		public const int Punch = 3;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Fire")]
		public const int Fire = 17;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Crouch")]
		public const int Crouch = 22;
		
		/// <summary>
		/// The field is named Enter but its metadata label is "Enter Shop"; both refer to ID 2.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Enter Shop")]
		public const int Enter = 2;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Swap")]
		public const int Swap = 13;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Horizontal Axis")]
		public const int UI_Horizontal_Axis = 31;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Left")]
		public const int UI_Left = 5;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Right")]
		public const int UI_Right = 7;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Vertical Axis")]
		public const int UI_Vertical_Axis = 32;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Up")]
		public const int UI_Up = 18;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Down")]
		public const int UI_Down = 19;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Confirm")]
		public const int UI_Confirm = 8;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Cancel")]
		public const int UI_Cancel = 9;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Pause")]
		public const int UI_Pause = 10;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Chest")]
		public const int UI_Chest = 11;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Use Item")]
		public const int UI_Use_Item = 12;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Next Item")]
		public const int UI_Next_Item = 14;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Previous Item")]
		public const int UI_Previous_Item = 15;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Confirm Dialog")]
		public const int UI_Confirm_Dialog = 16;
		
		/// <summary>
		/// This ID (27) is distinct from UI_Pause (10); its label marks it as a start press that
		/// does not pause.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "Press Start (not pause)")]
		public const int UI_Start = 27;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Classic Back Menu")]
		public const int UI_Classic_Back = 34;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug Category", friendlyName = "Debug Level Selector")]
		public const int Debug_Level_Selector = 20;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug Category", friendlyName = "Debug Restart Level")]
		public const int Debug_Restart_Level = 21;
		
		/// <summary>
		/// The label says the action adds 1000 coins, but the constant only names ID 28. What
		/// happens is up to the code that reads that action.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug Category", friendlyName = "Adds 1000 coins")]
		public const int Debug_Money = 28;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "Debug Category", friendlyName = "Adds an extra life")]
		public const int Debug_Life = 33;
		
		/// <summary>
		/// This field sits after the debug entries, but its category is UI, because the category
		/// comes from the attribute and not from where the field is declared.
		/// </summary>
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Extra Settings")]
		public const int UI_Extra_Settings = 35;
		
		[Rewired.Dev.ActionIdFieldInfo(categoryName = "UI Category", friendlyName = "UI Assist Mode")]
		public const int UI_Assist_Mode = 36;
	}
	
	/// <summary>
	/// Action attributes refer to categories by name, such as "Default" and "UI Category"; only
	/// Default has a numeric ID here, 0.
	/// </summary>
	public static class Category {
		public const int Default = 0;
	}
	
	/// <summary>
	/// There is one Default layout ID per controller type, and all of them are 0. The enclosing
	/// nested class, not the number, tells which controller type is meant.
	/// </summary>
	public static class Layout {
		public static class CustomController {
			public const int Default = 0;
		}
		
		public static class Joystick {
			public const int Default = 0;
		}
		
		public static class Keyboard {
			public const int Default = 0;
		}
		
		public static class Mouse {
			public const int Default = 0;
		}
	}
	
	public static class Player {
		/// <summary>
		/// System uses the large fixed ID 9999999, far above the ordinary player numbers, which
		/// start at Player0 = 0.
		/// </summary>
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "System")]
		public const int System = 9999999;
		
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Player0")]
		public const int Player0 = 0;
	}
}
