using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE.HTMLDocumentInterop
{
	/// <summary>
	/// The document of a message window. Dual: members are bound by vtable slot, so the order
	/// follows the type library, starting with IHTMLDocument's one member.
	/// </summary>
	[ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"),
	 InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(false)]
	internal interface IHTMLDocument2
	{
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetScript();
		[return: MarshalAs(UnmanagedType.Interface)]
		object GetAll();
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLElement GetBody();
	}

	/// <summary>
	/// An element of the document. Dual, bound by vtable slot: every member up to GetOuterHTML
	/// keeps its place.
	/// </summary>
	[ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"),
	 InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(false)]
	internal interface IHTMLElement
	{
		void SetAttribute([MarshalAs(UnmanagedType.BStr)] string strAttributeName, object AttributeValue, int lFlags);
		object GetAttribute([MarshalAs(UnmanagedType.BStr)] string strAttributeName, int lFlags);
		bool RemoveAttribute([MarshalAs(UnmanagedType.BStr)] string strAttributeName, int lFlags);
		void SetClassName([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetClassName();
		void SetId([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetId();
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTagName();
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLElement GetParentElement();
		[return: MarshalAs(UnmanagedType.Interface)]
		object GetStyle();
		void SetOnhelp(object p);
		object GetOnhelp();
		void SetOnclick(object p);
		object GetOnclick();
		void SetOndblclick(object p);
		object GetOndblclick();
		void SetOnkeydown(object p);
		object GetOnkeydown();
		void SetOnkeyup(object p);
		object GetOnkeyup();
		void SetOnkeypress(object p);
		object GetOnkeypress();
		void SetOnmouseout(object p);
		object GetOnmouseout();
		void SetOnmouseover(object p);
		object GetOnmouseover();
		void SetOnmousemove(object p);
		object GetOnmousemove();
		void SetOnmousedown(object p);
		object GetOnmousedown();
		void SetOnmouseup(object p);
		object GetOnmouseup();
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetDocument();
		void SetTitle([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTitle();
		void SetLanguage([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLanguage();
		void SetOnselectstart(object p);
		object GetOnselectstart();
		void ScrollIntoView(object varargStart);
		bool Contains([MarshalAs(UnmanagedType.Interface)] IHTMLElement pChild);
		int GetSourceIndex();
		object GetRecordNumber();
		void SetLang([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLang();
		int GetOffsetLeft();
		int GetOffsetTop();
		int GetOffsetWidth();
		int GetOffsetHeight();
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLElement GetOffsetParent();
		void SetInnerHTML([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInnerHTML();
		void SetInnerText([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetInnerText();
		void SetOuterHTML([MarshalAs(UnmanagedType.BStr)] string p);
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetOuterHTML();
	}
}
