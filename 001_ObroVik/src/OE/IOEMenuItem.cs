using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// A menu item or separator. Dual interface: the member order is the vtable layout and must be
	/// kept. Flags are COM BOOLs passed as int.
	/// </summary>
	[ComImport]
	[Guid("12BAF158-264C-464B-9D58-C83B3781DD4C")]
	[TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
	[ComVisible(false)]
	internal interface IOEMenuItem
	{
			/// <summary>
			/// The id passed to GetMenuItem and reported in menu click events.
			/// </summary>
			int GetID();

			void Create([In] int menuId, [In, MarshalAs(UnmanagedType.BStr)] string name);

			void Destroy();

			void CreateBefore([In] int menuId, [In, MarshalAs(UnmanagedType.BStr)] string name, 
				[In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);

			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateSubItem([In, MarshalAs(UnmanagedType.BStr)] string name);

			void SetEnabled([In] int enabled);

			/// <summary>
			/// Creates a separator in this item's submenu.
			/// </summary>
			[return: MarshalAs(UnmanagedType.Interface)]
			IOEMenuItem CreateSeparator();

			/// <summary>
			/// SetCheck makes the item checkable; SetChecked sets its state. Separate slots.
			/// </summary>
			void SetCheck([In] int check);

			void SetChecked([In] int @checked);

			int IsChecked();

			void SetVisible([In] int visible);

			int IsVisible();

			int IsEnabled();

			void SetText([In, MarshalAs(UnmanagedType.BStr)] string name);

			[return: MarshalAs(UnmanagedType.BStr)]
			string GetText();

			void CreateAt([In] int menuId, [In, MarshalAs(UnmanagedType.BStr)] string name, [In] int position);
	}
}
