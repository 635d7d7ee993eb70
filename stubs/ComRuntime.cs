// Stand-in for Windows' COM runtime: the managed half that the stand-ins share. It registers
// class factories with the native ole32 stand-in (ole32/ole32.c, built as libole32.so), wraps
// returned objects so callers get real COM objects, and keeps connection points for events.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Stubs
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("00000001-0000-0000-C000-000000000046")]
	public interface IClassFactory
	{
		void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object outer, ref Guid iid, [MarshalAs(UnmanagedType.IUnknown)] out object obj);
		void LockServer(bool fLock);
	}

	public static class ComRuntime
	{
		[DllImport("ole32")]
		static extern int CoRegisterClassObject(ref Guid clsid, [MarshalAs(UnmanagedType.IUnknown)] object unk, int ctx, int flags, out int cookie);

		[DllImport("ole32")]
		static extern int CoRevokeClassObject(int cookie);

		[DllImport("ole32")]
		static extern IntPtr fwd_wrap(IntPtr inner);

		const int CLSCTX_LOCAL_SERVER = 4, REGCLS_MULTIPLEUSE = 1;

		sealed class ClassFactory : IClassFactory
		{
			readonly Func<object> create;

			public ClassFactory(Func<object> create) { this.create = create; }

			// The plain managed object goes back: Mono casts it to the coclass type.
			public void CreateInstance(object outer, ref Guid iid, out object obj) { obj = create(); }

			public void LockServer(bool fLock) { }
		}

		/// <summary>
		/// Makes <c>new</c> of the [ComImport] class <paramref name="coclass"/> (its [Guid] is the
		/// CLSID) return what <paramref name="create"/> makes. Returns the cookie for Revoke.
		/// </summary>
		public static int Register(Type coclass, Func<object> create)
		{
			Guid clsid = coclass.GUID;
			int cookie;
			Marshal.ThrowExceptionForHR(CoRegisterClassObject(ref clsid, new ClassFactory(create), CLSCTX_LOCAL_SERVER, REGCLS_MULTIPLEUSE, out cookie));
			return cookie;
		}

		public static void Revoke(int cookie)
		{
			Marshal.ThrowExceptionForHR(CoRevokeClassObject(cookie));
		}

		/// <summary>
		/// Returns <paramref name="impl"/> as a real COM object (Mono would otherwise hand the plain
		/// managed object to the caller, and ReleaseComObject on it throws). Give each call a new impl.
		/// </summary>
		public static T Wrap<T>(object impl)
		{
			if (impl == null)
				return default(T);
			IntPtr fwd = Forwarder(impl);
			try {
				return (T)Marshal.GetObjectForIUnknown(fwd);
			} finally {
				Marshal.Release(fwd);
			}
		}

		/// <summary>The native forwarder to impl that Wrap makes, with one reference for the caller.</summary>
		internal static IntPtr Forwarder(object impl)
		{
			IntPtr unk = Marshal.GetIUnknownForObject(impl);
			IntPtr fwd = fwd_wrap(unk);
			Marshal.Release(unk);
			return fwd;
		}
	}

	/// <summary>
	/// The connection points of one event source, one per event interface. The API object owns
	/// one, implements IConnectionPointContainer by passing both calls on to it, and raises an
	/// event with Fire.
	/// </summary>
	public sealed class ConnectionPoints : IConnectionPointContainer
	{
		const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

		readonly Dictionary<Guid, Point> points = new Dictionary<Guid, Point>();

		public ConnectionPoints(params Type[] eventInterfaces)
		{
			foreach (Type t in eventInterfaces)
				points[t.GUID] = new Point(this, t.GUID);
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			Point p;
			if (!points.TryGetValue(riid, out p))
				throw new COMException(null, CONNECT_E_NOCONNECTION);
			ppCP = ComRuntime.Wrap<IConnectionPoint>(p);
		}

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }

		/// <summary>Calls <paramref name="call"/> on every sink advised for the event interface TSink.</summary>
		public void Fire<TSink>(Action<TSink> call)
		{
			Point p = points[typeof(TSink).GUID];
			object[] sinks;
			lock (p.sinks) {
				sinks = new object[p.sinks.Count];
				p.sinks.Values.CopyTo(sinks, 0);
			}
			foreach (object sink in sinks)
				call((TSink)sink);
		}

		sealed class Point : IConnectionPoint
		{
			readonly ConnectionPoints container;
			readonly Guid iid;
			internal readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
			int lastCookie;

			public Point(ConnectionPoints container, Guid iid) { this.container = container; this.iid = iid; }

			public void GetConnectionInterface(out Guid pIID) { pIID = iid; }

			public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = ComRuntime.Wrap<IConnectionPointContainer>(container); }

			// Mono hands over the caller's managed sink object itself.
			public void Advise(object pUnkSink, out int pdwCookie)
			{
				lock (sinks) {
					pdwCookie = ++lastCookie;
					sinks.Add(pdwCookie, pUnkSink);
				}
			}

			public void Unadvise(int dwCookie)
			{
				lock (sinks) {
					if (!sinks.Remove(dwCookie))
						throw new COMException(null, CONNECT_E_NOCONNECTION);
				}
			}

			public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
		}
	}
}
