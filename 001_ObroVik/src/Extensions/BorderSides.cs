using System;

namespace ObroVik.IDE
{
	/// <summary>
	/// The sides of a border, with the values of DrawEdge's BF_* flags.
	/// </summary>
	[Flags]
	internal enum BorderSides : uint
	{
		Left = 0x0001,
		Top = 0x0002,
		Right = 0x0004,
		Bottom = 0x0008,
		All = Left | Top | Right | Bottom
	}
}
