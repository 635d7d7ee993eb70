using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
  /// <summary>
  /// This enumeration specifies whether the menu item is a regular button or a checkbox.
  /// </summary>
  /// 
  [ComVisible(false)]
  public enum MenuItemStyle
  {
    /// <summary>
    /// Specifies that the menu item is a regular button.
    /// </summary>
    /// 
    misButton,
    /// <summary>
    /// Specifies that the menu item is a checkbox. When the user clicks it, the check mark appears or disappears.
    /// </summary>
    /// 
    misCheckedButton
    }

	/// <summary>
	/// Specifies the possible position of text on the window's toolbar. 
	/// </summary>
	/// 
	[ComVisible(false)]
	public enum TextPositions
	{
		/// <summary>
		/// Specifies that the text is to appear at the bottom of the button.
		/// </summary>
		Bottom = 0,
		/// <summary>
		/// Specifies that the text is to appear at the right of the button.
		/// </summary>
		Right
	}

	/// <summary>
	/// Specifies the possible position of the new button toolbar in the Standard or Message window. 
	/// </summary>
	[ComVisible(false)]
		[Flags]
	public enum InspectorBarType
	{
		/// <summary>
		/// The button toolbar can be added to window of any type.
		/// </summary>
		Unspecified = 0,
		/// <summary>
		/// The button toolbar can be added only to window that contains the inbox manager control, and this window can be any type.
		/// </summary>
		MailRead = 1,
		/// <summary>
		/// The button toolbar can be added only to window that contains the new mail message control.
		/// </summary>
		MailCompose = 2,
	}

	/// <summary>
	/// Specifies the main window types. 
	/// </summary>
	[ComVisible(false)]
	public enum InspectorType
	{
		/// <summary>
		/// No window type is known.
		/// </summary>
		None = InspectorBarType.Unspecified,

		/// <summary>
		/// This window contains the inbox manager control.
		/// </summary>
		MailRead = InspectorBarType.MailRead,

		/// <summary>
		/// This window contains the new mail message control.
		/// </summary>
		MailCompose = InspectorBarType.MailCompose,
	}

	/// <summary>
	/// The priority of a message as it will appear on the sent item.
	/// </summary>
	[ComVisible(false)]
	public enum MailPriorities
	{
		/// <summary>
		/// This message has low importance.
		/// </summary>
		PriorityLow = 1,
		/// <summary>
		/// This message has normal importance.
		/// </summary>
		PriorityNormal = 2,
		/// <summary>
		/// This message has the highest importance.
		/// </summary>
		PriorityHigh = 3,
	}
	
	/// <summary>
	/// Numeric values are relied on by callers, so keep them fixed.
	/// </summary>
	[ComVisible(false)]
	public enum RecipientTypes
	{
		/// <summary>
		/// From is listed as a recipient type so one enum covers every address field.
		/// </summary>
		rtFrom = 0,
		rtTo = 1,
		rtCC = 2,
		/// <summary>
		/// Bcc maps to GetBcc and SetBcc on the message window.
		/// </summary>
		rtBCC = 3,
		}
}
