using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// One top-level menu of a window, found by its index. Dual interface: the member order is the
	/// vtable layout and must be kept.
	/// </summary>
	[ComImport]
	[Guid("12BAF168-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
	[ComVisible(false)]
	internal interface IOEMenu
	{
			int GetIndex();

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateItem([In, MarshalAs(UnmanagedType.BStr)] string name);

			/// <summary>
			/// Inserts before the item whose text is before; subString nonzero matches part of it.
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateItemBefore([In, MarshalAs(UnmanagedType.BStr)] string name, 
				[In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateSeparator();

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateSeparatorBefore([In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);

			/// <summary>
			/// Position is zero-based.
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateItemAt([In, MarshalAs(UnmanagedType.BStr)] string name, [In] int position);

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateSeparatorAt([In] int position);
	}
}
