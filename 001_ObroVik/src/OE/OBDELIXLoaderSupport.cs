/*
 * Writes and removes the COM registry entries for the public, COM-visible types of a managed
 * assembly, pointing managed classes at a native loader DLL that sits beside the assembly.
 * RegistrationService_2 is the entry point: it may open an existing log file, loads the assembly
 * into the current domain, and picks the registry root (the machine-wide classes root or the
 * current user's Software\Classes). It then calls RegisterAssembly or UnregisterAssembly, which
 * walk the types from GetRegistrableTypesInAssembly, write or delete keys under the shared
 * rootKey, and invoke any user-defined static registration function. The log stream, rootKey and
 * rootKeyName are instance state set by RegistrationService_2, and the registration methods rely
 * on rootKey being set first.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;

namespace ObroVik.OE
{
	/// <summary>
	///  Registration Services for the Add-in Express loader
	/// </summary>
	[Guid("166A1EF0-C026-4e8b-8CDD-A3A42E16A433")]
	[ToolboxItem(false)]
	[ComVisible(true)]
	public class OBDELIXLoaderSupport : Component
	{
#region Current constants
		/// <summary>
		/// Description stored under the component category key that EnsureManagedCategoryExists
		/// creates.
		/// </summary>
		private const string strManagedCategoryDescription = ".NET Category";
		/// <summary>
		/// Key name written under each managed class's Implemented Categories and under Component
		/// Categories; also parsed into s_ManagedCategoryGuid.
		/// </summary>
		private const string strManagedCategoryGuid = "{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}";
		/// <summary>
		/// Threading model written for managed classes; Both lets COM create the object in either
		/// apartment type.
		/// </summary>
		private const string strManagedTypeThreadingModel = "Both";
		private const string strMsCorEEFileName = "mscoree.dll";
		/// <summary>
		/// Subkey of the root used by the value-type record methods.
		/// </summary>
		private const string strRecordRootName = "Record";

		/// <summary>
		/// Prefix for class descriptions; being empty, a description is just the type's full name.
		/// </summary>
		private const string strDocStringPrefix = "";
		private const string strComponentCategorySubKey = "Component Categories";

		private const int ERROR_FILE_NOT_FOUND = 2;
		private const int S_OK = 0;
#endregion
		/// <summary>
		/// Opened by RegistrationService_2 only when the log file already exists; while it is null,
		/// WriteToLog writes nothing.
		/// </summary>
		private FileStream logFile;
		/// <summary>
		/// Root under which every CLSID, ProgId and category key is created or removed; closed in
		/// RegistrationService_2's finally block.
		/// </summary>
		private OBDELIXRegistry rootKey;
		private string logFileName = "Add-in Express for Outlook Express Loader.log";
		/// <summary>
		/// Text form of rootKey with a trailing backslash, used to build the path passed to
		/// registration functions that take a string.
		/// </summary>
		private string rootKeyName = String.Empty;
		/// <summary>
		/// When true, the register methods mirror their values under a subkey named by the assembly
		/// version.
		/// </summary>
		private bool createVersionKey;
		/// <summary>
		/// Last instance constructed; the static resolve handler logs through it.
		/// </summary>
		private static OBDELIXLoaderSupport loaderSupportInst = null;

		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern int GetModuleFileName(IntPtr BaseAddress, StringBuilder sbOutPath, int length);

		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		private static extern IntPtr GetModuleHandle(string strLibrary);

		private Guid s_ManagedCategoryGuid = new Guid(strManagedCategoryGuid);

		public OBDELIXLoaderSupport()
		{
			loaderSupportInst = this;
		}

		private void WriteToLog(string text)
		{
			// Locks the instance so that concurrent writes, such as one from the resolve handler,
			// don't interleave within a record.
			lock(this)
			{
				// Any failure while logging is swallowed, so logging can't abort a registration.
				try
				{
					if(logFile != null)
					{
						// Each field is padded to width 2 with spaces, which the next line turns
						// into zeros: at 9:05:03 the text " 9: 5: 3" becomes "09:05:03".
						string logRecordHeader = String.Format("{0,2:d}:{1,2:d}:{2,2:d}",
							DateTime.Now.Hour,
							DateTime.Now.Minute,
							DateTime.Now.Second);

						logRecordHeader = logRecordHeader.Replace(' ', '0');
						// Appends the log file's OS handle value in decimal, then two spaces
						// before the message.
						logRecordHeader = logRecordHeader + " " + logFile.SafeFileHandle.DangerousGetHandle().ToInt32().ToString("d") + "  ";

						// GetBytes returns only the encoded text, so the UTF-8 byte-order mark
						// requested in the constructor is not inserted into each record.
						byte[] info = (new UTF8Encoding(true)).GetBytes(logRecordHeader + text + Environment.NewLine);
						logFile.Write(info, 0, info.Length);
					}
				}
				catch{}
			}
		}

		/// <summary>
		/// Always uses administrator mode, so entries go under HKEY_CLASSES_ROOT.
		/// </summary>
		public int RegistrationService(bool register, string assemblyIdentity, bool generateLogFile)
		{
			return RegistrationService_2(register, assemblyIdentity, generateLogFile, true);
		}

		/// <summary>
		/// Returns S_OK (0) on success and 2 on any exception; the exception text reaches only the
		/// log, not the caller.
		/// </summary>
		public int RegistrationService_2(bool register, string assemblyIdentity, bool generateLogFile, bool adminRegistration)
		{
			Assembly asm = null;
			AppDomain appDomain = null;
			// Stays 2, the same value as ERROR_FILE_NOT_FOUND, unless every step below completes
			// and sets S_OK.
			int result = 2;
			try
			{
				WriteToLog("Starting the managed registration process.");
				if(generateLogFile)
				{
					// Opening the log file if it already exists
					string logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Add-in Express\" + logFileName);
					// The log file is never created here; if it is missing, logging stays off for
					// the whole call.
					if(File.Exists(logFilePath))
					{
						logFile = new FileStream(logFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
						// Seeks to the end so that new records follow the existing ones.
						logFile.Seek(0, SeekOrigin.End);
					}
				}

				WriteToLog("Connecting to the application domain of the Add-in Express loader.");
				appDomain = AppDomain.CurrentDomain;
				// Hooked before Load so that any dependency the runtime can't find is logged;
				// removed again in the finally block.
				appDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);
				WriteToLog("Success.");

				WriteToLog("Loading the '" + assemblyIdentity + "' assembly.");
				// Loads by display name; a failure throws into the catch block and leaves result
				// at 2.
				asm = appDomain.Load(assemblyIdentity);
				WriteToLog("Success.");

				if(adminRegistration)
				{
					// The name must match the key chosen, because registration functions receive
					// paths built from it.
					rootKeyName = @"HKEY_CLASSES_ROOT\";
					rootKey = OBDELIXRegistry.ClassesRoot();
				}
				else
				{
					rootKeyName = @"HKEY_CURRENT_USER\Software\Classes\";
					// User mode writes under the current user's Software\Classes, opened writable,
					// instead of the machine-wide classes root.
					rootKey = OBDELIXRegistry.CurrentUser().OpenKey(@"Software\Classes", true);
				}

				if(register)
				{
					if(adminRegistration)
					{
						WriteToLog("Registering the '" + assemblyIdentity + "' assembly (administrator).");
					}
					else
					{
						WriteToLog("Registering the '" + assemblyIdentity + "' assembly (user).");
					}
					// SetCodeBase makes RegisterAssembly require the assembly's CodeBase and
					// record it.
					this.RegisterAssembly(asm,AssemblyRegistrationFlags.SetCodeBase);
					WriteToLog("The ' " + assemblyIdentity + "' assembly has been registered successfully.");
				}
				else
				{
					if(adminRegistration)
					{
						WriteToLog("Unregistering the '" + assemblyIdentity + "' assembly (administrator).");
					}
					else
					{
						WriteToLog("Unregistering the '" + assemblyIdentity + "' assembly (user).");
					}
					this.UnregisterAssembly(asm);
					WriteToLog("The ' " + assemblyIdentity + "' assembly has been unregistered successfully.");
				}
				result = S_OK;
			}
			catch(Exception e)
			{
				WriteToLog("Error: " + e.Message);
				if(e.InnerException != null)
					WriteToLog("       Inner Exception: " + e.InnerException.Message);
			}
			finally
			{
				WriteToLog("The managed registration process is complete with HRESULT = " + result.ToString() + ".");
				if (appDomain != null)
					appDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolveEventHandler);

				if(logFile != null)
					logFile.Close();

				// Closes whichever root key was chosen above.
				if(rootKey != null && rootKey.CurrentKey != null)
					rootKey.CurrentKey.Close();
			}

			return result;
		}

		private void DoError(object sender, Exception e)
		{
			string commonMessage = @"The add-in registration fails. See 'Details' section to get more detailed information about the error.";
			// The dialog title names the sender's type; the exception itself is passed for the
			// details section.
			ADXOEExceptionManager.ShowDialog( String.Format( @"{0} error: the setup has fired an exception. ", sender.GetType().FullName),
				commonMessage,
				e,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error, 
				ADXOEExceptionManager.UserErrorDefaultButton.Default);
		}

		/// <summary>
		/// This handler is static and reaches the instance through loaderSupportInst, the last
		/// OBDELIXLoaderSupport constructed, so its log lines go to that instance's log.
		/// </summary>
		static private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
		{
			// Returning null tells the runtime that this handler can't supply the assembly, so the
			// load still fails; the handler only records the name.
			loaderSupportInst.WriteToLog("Error: The Add-in Express Loader can't resolve the '" + args.Name + "' assembly. Please check if the assembly exists in the application directory or in the GAC.");
			return null;
		}

		/// <summary>
		/// Finds and invokes the method marked ComRegisterFunction, or ComUnregisterFunction when
		/// bRegister is false, searching the type first and then each base type in turn.
		/// </summary>
		private void CallUserDefinedRegistrationMethod(Type type, bool bRegister)
		{
			bool bFound = false;
			Type attrType = null;
			if(bRegister)
				attrType = typeof(ComRegisterFunctionAttribute);
			else
				attrType = typeof(ComUnregisterFunctionAttribute);

			// The walk stops after the first class in the chain that has a marked method, so a
			// derived type's function hides its base's.
			for(Type baseType = type; !bFound && baseType != null; baseType = baseType.BaseType)
			{
				// Static and instance methods are both fetched so that a marked instance method is
				// reported as an error instead of being skipped.
				MethodInfo[] mi = baseType.GetMethods(BindingFlags.Static |
					BindingFlags.Public | BindingFlags.NonPublic |
					BindingFlags.Instance);
				int iCount = mi.Length;
				for(int i = 0; i < iCount; i++)
				{
					MethodInfo miTmp = mi[i];
					if(miTmp.GetCustomAttributes(attrType, true).Length > 0)
					{
						// A marked method must be static.
						if(!miTmp.IsStatic)
							if(bRegister)
								throw new InvalidOperationException("Invalid operation (non static ComRegisterFunction).");
							else
								throw new InvalidOperationException("Invalid operation (non static ComUnregisterFunction).");
							
						ParameterInfo[] pi = miTmp.GetParameters();
						// It must return void and take exactly one parameter, of type string or
						// Type.
						if(miTmp.ReturnType != typeof(void) || pi == null || pi.Length != 1 ||
							(pi[0].ParameterType != typeof(string) && pi[0].ParameterType != typeof(Type)))
							if(bRegister)
								throw new InvalidOperationException("Invalid operation (invalid ComRegisterFunction signature).");
							else
								throw new InvalidOperationException("Invalid operation (invalid ComUnregisterFunction signature).");

						// A second marked method at the same level of the chain is an error.
						if(bFound)
							if(bRegister)
								throw new InvalidOperationException("Invalid operation (multiple ComRegisterFunctions).");
							else
								throw new InvalidOperationException("Invalid operation (multiple ComUnregisterFunctions).");

						object[] arrRegParams = new object[1];
						// The string argument is a registry path: in administrator mode
						// "HKEY_CLASSES_ROOT\CLSID\{GUID}" with the type's GUID in upper case; in
						// user mode the path starts with HKEY_CURRENT_USER\Software\Classes\.
						if(pi[0].ParameterType == typeof(string))
						{
							Guid guid = Marshal.GenerateGuidForType(type);
							arrRegParams[0] = rootKeyName + @"CLSID\{" + guid.ToString().ToUpper(CultureInfo.InvariantCulture) + @"}";
						}
						else
							arrRegParams[0] = type;

						WriteToLog("Calling the '" + miTmp.Name + "' static method.");
																			  
						// Invoked with a null target because the method is static; an exception it
						// throws arrives wrapped in TargetInvocationException, whose inner message
						// RegistrationService_2 logs.
						miTmp.Invoke(null, arrRegParams);
							
						// This ends the outer walk, but the inner loop still checks the rest of
						// this level's methods for duplicates.
						bFound = true;
					}
				}															  
			}
		}

		private void EnsureManagedCategoryExists()
		{
			// Called for each managed type that is registered; writing the same value again leaves
			// the category entry as it was.
			using(OBDELIXRegistry keyComCat = OBDELIXRegistry.CreateSubKey(rootKey, strComponentCategorySubKey))
				if(keyComCat.CurrentKey != null)
					using(OBDELIXRegistry keyCat = OBDELIXRegistry.CreateSubKey(keyComCat, strManagedCategoryGuid))
						if(keyCat.CurrentKey != null)
							keyCat.CurrentKey.SetValue("0", strManagedCategoryDescription);
		}

		/// <summary>
		/// Returns the nearest type in the inheritance chain, starting with type itself, that is a
		/// COM import, or null if there is none.
		/// </summary>
		private Type GetBaseComImportType(Type type)
		{
			while(type != null && !type.IsImport)
				type = type.BaseType;

			return type;
		}

		public Guid GetManagedCategoryGuid()
		{
			return s_ManagedCategoryGuid;
		}

		public string GetProgIdForType(Type type)
		{
			return Marshal.GenerateProgIdForType(type);
		}

		public Type[] GetRegistrableTypesInAssembly(Assembly assembly)
		{
			// Keeps only exported types that pass TypeRequiresRegistration, in the order
			// GetExportedTypes returns them.
			Type[] types = assembly.GetExportedTypes();
			int iLength = types.Length;
			ArrayList arrRegistrableTypes = new ArrayList();
			for(int i = 0; i < iLength; i++)
			{
				Type type = types[i];
				if(TypeRequiresRegistration(type))
					arrRegistrableTypes.Add(type);
			}

			Type[] registrableTypes = new Type[arrRegistrableTypes.Count];
			arrRegistrableTypes.CopyTo(registrableTypes);
	
			return registrableTypes;
		}

		public bool RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
		{
			string strAsmName = assembly.FullName;
			if(strAsmName == null)
				throw new InvalidOperationException("Invalid operation (no assembly name).");

			string strAsmVersion = assembly.GetName().Version.ToString();
			string strRuntimeVersion = assembly.ImageRuntimeVersion;
			string strAsmCodeBase = null;
			// The CodeBase is recorded only when SetCodeBase is given, and in that case a missing
			// CodeBase is an error.
			if ((flags & AssemblyRegistrationFlags.SetCodeBase) != 0) {
				strAsmCodeBase = assembly.CodeBase;
				if (strAsmCodeBase == null)
					throw new InvalidOperationException("Invalid operation (no assembly CodeBase).");
			}

			Type[] arrAsmTypes = this.GetRegistrableTypesInAssembly(assembly);
			int iCount = arrAsmTypes.Length;
			for (int i = 0; i < iCount; i++)
			{
				// Value types get no CLSID entries here, but their user-defined function is still
				// called below.
				if(!arrAsmTypes[i].IsValueType)
				{
					// Classes that stand for an existing COM class get only InprocServer32 values;
					// all others get a full class registration.
					if(TypeRepresentsComType(arrAsmTypes[i]))
					{
						WriteToLog("Registering the '" + arrAsmTypes[i].FullName + "' type.");
						RegisterComImportedType(arrAsmTypes[i], strAsmName, strAsmVersion, strAsmCodeBase, strRuntimeVersion);
					}
					else
					{
						WriteToLog("Registering the '" + arrAsmTypes[i].FullName + "' type.");
						RegisterManagedType(arrAsmTypes[i], strAsmName, strAsmVersion, strAsmCodeBase, strRuntimeVersion);
					}
				}

				WriteToLog("Searching for static methods that contain the 'ComRegisterFunction' attribute.");
				// The user function runs after this type's keys are written, so it can add to
				// them.
				CallUserDefinedRegistrationMethod(arrAsmTypes[i], true);
				WriteToLog("The '" + arrAsmTypes[i].FullName + "' type has been registered successfully.");
			}
			// False when the assembly has no registrable types.
			return iCount > 0;
		}

		/// <summary>
		/// For a type that stands for a COM class, records under CLSID\{GUID}\InprocServer32 only
		/// the class name, assembly, runtime version and optional CodeBase; unlike
		/// RegisterManagedType it writes no server path, threading model or ProgId.
		/// </summary>
		private void RegisterComImportedType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase, string strRuntimeVersion)
		{
			Guid guid = Marshal.GenerateGuidForType(type);
			// Braced upper-case GUID formatted with the invariant culture, the form used for CLSID
			// key names.
			string classesName = "{" + guid.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

			using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.CreateSubKey(rootKey, "CLSID"))
				if(keyCLSID.CurrentKey != null)
					using(OBDELIXRegistry keyProgID = OBDELIXRegistry.CreateSubKey(keyCLSID, classesName))
						if(keyProgID.CurrentKey != null)
							using(OBDELIXRegistry keyServer = OBDELIXRegistry.CreateSubKey(keyProgID, "InprocServer32"))
								if(keyServer.CurrentKey != null)
								{
									keyServer.CurrentKey.SetValue("Class", type.FullName);
									keyServer.CurrentKey.SetValue("Assembly",	strAsmName);
									keyServer.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
									if (strAsmCodeBase != null)
										keyServer.CurrentKey.SetValue("CodeBase", strAsmCodeBase);

									// Mirrors the same four values under a subkey named by the
									// assembly version, such as InprocServer32\1.0.0.0.
									if (createVersionKey)
										using(OBDELIXRegistry subKey = OBDELIXRegistry.CreateSubKey(keyServer, strAsmVersion))
											if(subKey.CurrentKey != null)
											{
												subKey.CurrentKey.SetValue("Class", type.FullName);
												subKey.CurrentKey.SetValue("Assembly", strAsmName);
												subKey.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
												if (strAsmCodeBase != null)
													subKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
											}
								}
		}

		/// <summary>
		/// Writes the full COM registration for a managed class: the ProgId key, the CLSID key with
		/// its server key, the ProgId back-link and membership in the managed category.
		/// </summary>
		private void RegisterManagedType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase, string strRuntimeVersion)
		{
			string strClassDesc = strDocStringPrefix + type.FullName;
			Guid guid = Marshal.GenerateGuidForType(type);
			string classesName = "{" + guid.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

			string progID = this.GetProgIdForType(type);
			// An empty ProgId skips both the ProgId key and the ProgId subkey under the class.
			if(progID != String.Empty)
			{
				using(OBDELIXRegistry keyProgID = OBDELIXRegistry.CreateSubKey(rootKey, progID))
					if(keyProgID.CurrentKey != null)
					{
						// The ProgId's default value is the description, and its CLSID subkey
						// names the class GUID, which links the ProgId to the class.
						keyProgID.CurrentKey.SetValue(String.Empty, strClassDesc);
						using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.CreateSubKey(keyProgID, "CLSID"))
							if(keyCLSID.CurrentKey != null)
								keyCLSID.CurrentKey.SetValue(String.Empty, classesName);
					}
			}

			using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.CreateSubKey(rootKey, "CLSID"))
				if(keyCLSID.CurrentKey != null)
				{
					using(OBDELIXRegistry keyClass = OBDELIXRegistry.CreateSubKey(keyCLSID, classesName))
						if(keyClass.CurrentKey != null)
						{
							keyClass.CurrentKey.SetValue(String.Empty, strClassDesc);
							using(OBDELIXRegistry keyServer = OBDELIXRegistry.CreateSubKey(keyClass, "InprocServer32"))
								if(keyServer.CurrentKey != null)
								{
									// The in-process server is the loader DLL in the directory of
									// the assembly's Location; the Class, Assembly, RuntimeVersion
									// and CodeBase values below name the managed type it is to
									// create.
									keyServer.CurrentKey.SetValue(String.Empty, Path.Combine(Path.GetDirectoryName(type.Assembly.Location), "adxoeloader.dll"));
									keyServer.CurrentKey.SetValue("ThreadingModel", strManagedTypeThreadingModel);
									keyServer.CurrentKey.SetValue("Class", type.FullName);
									keyServer.CurrentKey.SetValue("Assembly", strAsmName);
									keyServer.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
									if (strAsmCodeBase != null)
										keyServer.CurrentKey.SetValue("CodeBase", strAsmCodeBase);

									if (createVersionKey)
										using(OBDELIXRegistry subKey = OBDELIXRegistry.CreateSubKey(keyServer, strAsmVersion))
											if(subKey.CurrentKey != null)
											{
												subKey.CurrentKey.SetValue("Class", type.FullName);
												subKey.CurrentKey.SetValue("Assembly", strAsmName);
												subKey.CurrentKey.SetValue("RuntimeVersion", strRuntimeVersion);
												if (strAsmCodeBase != null)
													subKey.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
											}

									if(progID != String.Empty)
										using(OBDELIXRegistry keyCLSID2 = OBDELIXRegistry.CreateSubKey(keyClass, "ProgId"))
											if(keyCLSID2.CurrentKey != null)
												keyCLSID2.CurrentKey.SetValue(String.Empty, progID);
					
									// Marks the class as implementing the managed category, then
									// makes sure the category itself is described under Component
									// Categories.
									using(OBDELIXRegistry keyImplCat = OBDELIXRegistry.CreateSubKey(keyClass, "Implemented Categories"))
										if(keyImplCat.CurrentKey != null)
											using(OBDELIXRegistry keyManagedCategory = OBDELIXRegistry.CreateSubKey(keyImplCat, strManagedCategoryGuid))
												if(keyManagedCategory.CurrentKey != null)
													this.EnsureManagedCategoryExists();
								}
						}
				}
		}

		/// <summary>
		/// Writes Record\{GUID}\&lt;version&gt; values for a value type; nothing is written unless
		/// createVersionKey is true, since the version subkey is the only place the values go.
		/// </summary>
		private void RegisterValueType(Type type, string strAsmName, string strAsmVersion, string strAsmCodeBase)
		{
			Guid guid = Marshal.GenerateGuidForType(type);
			string classesName = "{" + guid.ToString().ToUpper() + "}";

			using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.CreateSubKey(rootKey, strRecordRootName))
				if(keyCLSID.CurrentKey != null)
					using(OBDELIXRegistry keyProgID = OBDELIXRegistry.CreateSubKey(keyCLSID, classesName))
						if(createVersionKey && keyProgID.CurrentKey != null)
							using(OBDELIXRegistry keyServer = OBDELIXRegistry.CreateSubKey(keyProgID, strAsmVersion))
								if(keyServer.CurrentKey != null)
								{
									keyServer.CurrentKey.SetValue("Class", type.FullName);
									keyServer.CurrentKey.SetValue("Assembly",	strAsmName);
									if (strAsmCodeBase != null)
										keyServer.CurrentKey.SetValue("CodeBase", strAsmCodeBase);
								}
		}

		public bool TypeRepresentsComType(Type type)
		{
			// True for COM object types that are imports themselves or that share their GUID with
			// the nearest imported base class.
			if(type.IsCOMObject)
			{
				if(type.IsImport)
					return true;

				Type baseComImportType = this.GetBaseComImportType(type);
				if(Marshal.GenerateGuidForType(type) == Marshal.GenerateGuidForType(baseComImportType))
					return true;
			}
			return false;
		}

		public bool TypeRequiresRegistration(Type type)
		{
			return OBDELIXLoaderSupport.TypeRequiresRegistrationHelper(type);
		}

		/// <summary>
		/// Requires a class or struct that is not abstract, a public parameterless constructor for
		/// classes, and visibility to COM; for example, an interface fails the first test and a
		/// public abstract class the second.
		/// </summary>
		public static bool TypeRequiresRegistrationHelper(Type type)
		{
			if(!type.IsClass && !type.IsValueType)
				return false;

			if(type.IsAbstract)
				return false;

			if(!type.IsValueType && type.GetConstructor(BindingFlags.Instance |
				BindingFlags.Public, null, new Type[0], null) == null)
				return false;

			return Marshal.IsTypeVisibleFromCom(type);
		}

		public bool UnregisterAssembly(Assembly assembly)
		{
			// Passed on so that the version-named subkeys can be found and removed.
			string strAsmVersion = assembly.GetName().Version.ToString();

			Type[] arrAsmTypes = GetRegistrableTypesInAssembly(assembly);
			int iCount = arrAsmTypes.Length;

			for (int i = 0; i < iCount; i++)
			{
				WriteToLog("Searching for static methods that contain the 'ComUnregisterFunction' attribute.");
				// The user function runs before the keys are removed, the reverse of
				// RegisterAssembly, so it can still read what it added.
				CallUserDefinedRegistrationMethod(arrAsmTypes[i], false);

				if(!arrAsmTypes[i].IsValueType)
				{
					if(TypeRepresentsComType(arrAsmTypes[i]))
					{
						WriteToLog("Unregistering the '" + arrAsmTypes[i].FullName + "' type.");
						UnregisterComImportedType(arrAsmTypes[i], strAsmVersion);
					}
					else
					{
						WriteToLog("Unregistering the '" + arrAsmTypes[i].FullName + "' type.");
						UnregisterManagedType(arrAsmTypes[i], strAsmVersion);
					}
				}
				WriteToLog("The '" + arrAsmTypes[i].FullName + "' type has been unregistered successfully.");
			}
			return iCount > 0;
		}

		/// <summary>
		/// Removes the values RegisterComImportedType wrote and prunes keys only once they are
		/// empty; returns false when InprocServer32 still has other subkeys, such as other
		/// versions' entries.
		/// </summary>
		private bool UnregisterComImportedType(Type type, string strAsmVersion)
		{
			bool bRetValue = true;
			Guid guid = Marshal.GenerateGuidForType(type);
			string clsid = "{" + guid.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

			using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
				if(keyCLSID.CurrentKey != null)
					using(OBDELIXRegistry keyClass = OBDELIXRegistry.OpenSubKey(keyCLSID, clsid, true))
						if(keyClass.CurrentKey != null)
						{
							using(OBDELIXRegistry keyServer = OBDELIXRegistry.OpenSubKey(keyClass, "InprocServer32", true))
								if(keyServer.CurrentKey != null)
								{
									// Passing false makes DeleteValue ignore values that are
									// absent, so a partial registration is removed without error.
									keyServer.CurrentKey.DeleteValue("Assembly", false);
									keyServer.CurrentKey.DeleteValue("Class", false);
									keyServer.CurrentKey.DeleteValue("RuntimeVersion", false);
									keyServer.CurrentKey.DeleteValue("CodeBase", false);

									using(OBDELIXRegistry keyServerVer = OBDELIXRegistry.OpenSubKey(keyServer, strAsmVersion, true))
										if(keyServerVer.CurrentKey != null)
										{
											keyServerVer.CurrentKey.DeleteValue("Assembly", false);
											keyServerVer.CurrentKey.DeleteValue("Class", false);
											keyServerVer.CurrentKey.DeleteValue("RuntimeVersion", false);
											keyServerVer.CurrentKey.DeleteValue("CodeBase", false);

											// The version subkey is removed only when nothing else
											// remains in it.
											if(keyServerVer.CurrentKey.SubKeyCount == 0 && keyServerVer.CurrentKey.ValueCount == 0)
												keyServer.CurrentKey.DeleteSubKey(strAsmVersion);
										}

									if(keyServer.CurrentKey.SubKeyCount != 0)
										bRetValue = false;

									// If other values remain, such as a default value,
									// InprocServer32 and the class key are both kept.
									if(keyServer.CurrentKey.SubKeyCount == 0 && keyServer.CurrentKey.ValueCount == 0)
										keyClass.CurrentKey.DeleteSubKey("InprocServer32");
								}

							if(keyClass.CurrentKey.SubKeyCount == 0 && keyClass.CurrentKey.ValueCount == 0)
							{
								// The empty class key is deleted through a new handle on CLSID.
								using(OBDELIXRegistry keyCLSIDroot = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
									if(keyCLSIDroot.CurrentKey != null)
										keyCLSIDroot.CurrentKey.DeleteSubKey(clsid);
							}
						}
			
			return bRetValue;
		}

		/// <summary>
		/// Deletes the whole CLSID\{GUID} tree and then the ProgId tree; errors from either
		/// deletion are swallowed, and the result is always true.
		/// </summary>
		private bool UnregisterManagedType(Type type, string strAsmVersion)
		{
			bool bRetValue = true;
			Guid guid = Marshal.GenerateGuidForType(type);
			string classesName = "{" + guid.ToString().ToUpper() + "}";

			string progID = this.GetProgIdForType(type);

			using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.OpenSubKey(rootKey, "CLSID", true))
			{
				// Remove the class entry.
				if(keyCLSID.CurrentKey != null)
				{
					using(OBDELIXRegistry keyClass = OBDELIXRegistry.OpenSubKey(keyCLSID, classesName, true))
						if(keyClass.CurrentKey != null)
						{
							try
							{
								keyCLSID.CurrentKey.DeleteSubKeyTree(classesName);
							}
							catch
							{
							}
						}
				}

				// Remove the progID entry.
				if(progID != String.Empty)
				{
					// Returns early when no ProgId key exists, since there is nothing to delete.
					using(OBDELIXRegistry keyProgID = OBDELIXRegistry.OpenSubKey(rootKey, progID, false))
						if(keyProgID.CurrentKey == null)
							return bRetValue;

					try
					{
						if(rootKey.CurrentKey != null)
							rootKey.CurrentKey.DeleteSubKeyTree(progID);
					}
					catch
					{
					}
				}
			}

			return bRetValue;
		}

		/// <summary>
		/// Deletes Record\{GUID} with its version subkeys, then removes Record itself once it is
		/// empty; passing false keeps DeleteSubKey from throwing if Record is already gone.
		/// </summary>
		private bool UnregisterValueType(Type type, string strAsmVersion)
		{
			bool bRetValue = true;
			Guid guid = Marshal.GenerateGuidForType(type);
			string classesName = "{" + guid.ToString().ToUpper(CultureInfo.InvariantCulture) + "}";

			using(OBDELIXRegistry keyCLSID = OBDELIXRegistry.OpenSubKey(rootKey, strRecordRootName, true))
				if(keyCLSID.CurrentKey != null)
					using(OBDELIXRegistry keyClass = OBDELIXRegistry.OpenSubKey(keyCLSID, classesName, true))
					{
						if(keyClass.CurrentKey != null)
						{
							try
							{
								keyCLSID.CurrentKey.DeleteSubKeyTree(classesName);
							}
							catch
							{
							}
						}

						if((keyCLSID.CurrentKey.SubKeyCount == 0) && keyCLSID.CurrentKey.ValueCount == 0)
							if(rootKey.CurrentKey != null)
								rootKey.CurrentKey.DeleteSubKey(strRecordRootName, false);
					}

			return bRetValue;
		}

	}
}
