/*
 * Lists disconnect modes with explicit values 0 to 3, tied by the Guid to a type library enum.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	[Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
	[ComVisible(false)]
	internal enum ext_DisconnectMode
	{
		ext_dm_HostShutdown    = 0,
		ext_dm_UserClosed      = 1,
		ext_dm_UISetupComplete = 2,
		ext_dm_SolutionClosed  = 3
	}
}
