/*
 * Declares COM interfaces imported for calls on unmanaged objects: the add-in connection interface
 * with its five lifecycle callbacks, and two small interfaces that report an active value and
 * object counts. Each is found by its Guid, so the Guid and member layout must match the native
 * definitions.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [ComVisible(false)]
    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    internal interface IDTExtensibility2
    {
        /// <summary>
        /// As a dual interface these methods are reached both through the vtable and through these
        /// DispIds, so their order and ids must not change.
        /// </summary>
        [DispId(1)]
        void OnConnection(
            [In] [MarshalAs(UnmanagedType.IDispatch)] object Application,
            [In] ext_ConnectMode ConnectMode,
            [In] [MarshalAs(UnmanagedType.IDispatch)] object AddInInst,
            [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        [DispId(2)]
        void OnDisconnection(
            [In] ext_DisconnectMode RemoveMode,
            [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        [DispId(3)]
        void OnAddInsUpdate(
            [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        [DispId(4)]
        void OnStartupComplete(
            [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        [DispId(5)]
        void OnBeginShutdown(
            [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
    }

    [ComImport]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
    [Guid("12BAF051-264C-464B-9D58-C83B3781DD4B")]
    internal interface IOEAPIInit
    {
        /// <summary>
        /// Declared with an int result, so any yes/no meaning is left to the caller.
        /// </summary>
        int IsOEAPIActive();
    }

    [ComImport]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
    [Guid("12BAF051-264C-464B-9D58-C83B3781DD4D")]
    internal interface IOEAPIInitState
    {
        int GetOEAPIInitObjectsCount();
        int GetOEAPIInitInitializedObjectsCount();
        void ResetOEAPIInitInitializedObjectsCount();
    }
}
