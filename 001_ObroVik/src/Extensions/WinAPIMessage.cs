using System;

namespace ObroVik.Extensions
{
	/// <summary>
	/// A window message registered by name. The name is registered on the first cast to int, and
	/// the number is kept from then on; every process that registers the same name gets the same
	/// number.
	/// </summary>
	internal class WinAPIMessage
	{
		private readonly string _name;
		private int _id;

		public WinAPIMessage(string name)
		{
			_name = name;
		}

		public static explicit operator int(WinAPIMessage message)
		{
			if (message._id == 0)
				message._id = (int)WindowsAPI.OBDELIXRegisterWindowMessage(message._name);
			return message._id;
		}

		/// <summary>
		/// The name the message is registered under.
		/// </summary>
		public override string ToString()
		{
			return _name;
		}
	}

	/// <summary>
	/// System window messages, as constants for case labels.
	/// </summary>
	internal class WinAPIMessages
	{
		public const int WM_SIZE = 0x0005;
		public const int WM_ERASEBKGND = 0x0014;
		public const int WM_SETCURSOR = 0x0020;
		public const int WM_NCPAINT = 0x0085;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_MOUSELEAVE = 0x02A3;
	}
}
