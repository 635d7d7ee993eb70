using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    /// <summary>
    /// Creatable classes of the engine. new asks COM for the class registered under the CLSID and
    /// the result is cast to the interface, which queries for it. Each CLSID sits next to its
    /// interface's IID, as in the engine's other type libraries.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("12BAF052-264C-464B-9D58-C83B3781DD4B")]
    internal class OEAPIInitClass
    {
    }

    /// <summary>
    /// Creates the engine's main object, IOEAPIObj. Only create it after OnInitOEAPI.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("12BAF138-264C-464B-9D58-C83B3781DD4C")]
    internal class OEAPIObjClass
    {
    }

    [ComImport]
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("12BAF0A5-264C-464B-9D58-C83B3781DD4B")]
    internal class OEFolderManagerClass
    {
    }
}
