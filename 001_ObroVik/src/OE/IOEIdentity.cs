/*
 * Declares a single-method, vtable-bound COM interface that returns the current identity as a
 * string marshaled from a BSTR.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroVik.OE
{
  [ComImport, Guid("12BAF072-264C-464B-9D58-C83B3781DD4B"),
   TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComVisible(false)]
  internal interface IOEIdentity {
    [MethodImpl(MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetCurrentIdentity();
  };
}
