/*
 * Locates the development environment's automation object for the current process through the
 * running object table, then reads its solution and the project of the active document, all by
 * late-bound reflection calls. Once the constructor has filled these fields, instance methods add
 * files and references to that project. Static helpers edit setup project text held in a
 * StringBuilder by inserting fixed blocks just after the opening brace of a named section. A setup
 * edit runs in one order: read the file into a StringBuilder, remove the project from the
 * solution, insert the blocks, write the file back and add it to the solution again, as
 * OBDELIXSetupAddMergeModule does inline.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObroVik.Extensions.Design
{
	internal class OBDELIXSolutionUtilites
	{
		#region Ctor and destructor
		/// <summary>
		/// GetDTE must run first, because SetSolution and SetCurrentProject both read dteObj; when
		/// no automation object is found, every other field keeps its default.
		/// </summary>
		public OBDELIXSolutionUtilites()
		{
			GetDTE();
			if (dteObj != null)
			{
				SetSolution();
				SetCurrentProject();
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Object returned by the automation object's Solution property; Remove and AddFromFile
		/// calls go through it, so those methods need a successful constructor.
		/// </summary>
		private object solution;
		/// <summary>
		/// Project that OBDELIXSetupRemove and OBDELIXSetupAddMergeModule remove from the solution;
		/// each of them sets it back to null after removal.
		/// </summary>
		private object OBDELIXSetupProject;
		private object currentProject;
		/// <summary>
		/// Value of the current project's Object property; the reference methods read References
		/// from it rather than from currentProject.
		/// </summary>
		private object currentProjectObject;
		/// <summary>
		/// Automation object found by GetDTE; null when the search fails, which turns most instance
		/// methods into no-ops.
		/// </summary>
		private object dteObj;
		private string solutionFile = string.Empty;
		/// <summary>
		/// Path that the setup read and write methods open; OBDELIXSetupToStringBuilder opens it
		/// with FileMode.Open, so it must name an existing file.
		/// </summary>
		private string OBDELIXSetupProjectFile = string.Empty;
		private string currentProjectName = string.Empty;
		#endregion

		#region Properties
		public string CurrentProjectName
		{ get { return currentProjectName; } }

		public object CurrentProject
		{ get { return currentProject; } }

		public object CurrentProjectObject
		{ get { return currentProjectObject; } }
		#endregion

		#region Solution handling members
		/// <summary>
		/// Runs the File.SaveAll command only when the command lookup succeeds and its IsAvailable
		/// property is true. Errors while looking the command up are traced and skipped, but errors
		/// from IsAvailable or ExecuteCommand reach the caller.
		/// </summary>
		private void SolutionSave()
		{
			if (dteObj == null)
			{
				return;
			}

			object cmds = null;
			object ObroVikSolutionCommands;
			bool _saveAll;

            try
            {
                ObroVikSolutionCommands = null;
                ObroVikSolutionCommands = dteObj.GetType().InvokeMember("Commands", BindingFlags.GetProperty, (Binder)null, dteObj, new object[] { });
                if (ObroVikSolutionCommands != null)
                {
                    // Item takes the command name plus -1 as a second argument; a null result
                    // leaves cmds null and skips the save.
                    cmds = ObroVikSolutionCommands.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, (Binder)null, ObroVikSolutionCommands, new object[] { "File.SaveAll", -1 });
                }
            }
            catch (Exception exX)
            {
                System.Diagnostics.Trace.WriteLine(exX.Message, this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            
			if (cmds != null)
			{
				_saveAll = Convert.ToBoolean(cmds.GetType().InvokeMember("IsAvailable", BindingFlags.GetProperty, (Binder)null, cmds, new object[] { }));
				if (_saveAll)
				{
					dteObj.GetType().InvokeMember("ExecuteCommand", BindingFlags.InvokeMethod, (Binder)null, dteObj, new object[] { "File.SaveAll", "" });
				}
			}


		}

		/// <summary>
		/// Stores the Solution object and its FileName; when Solution returns null, both fields
		/// keep their previous values.
		/// </summary>
		private void SetSolution()
		{
			if (DTEObj != null)
			{
				solution = DTEObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, (Binder)null, DTEObj, new object[] { });
				if (solution != null)
				{
					solutionFile = Convert.ToString(solution.GetType().InvokeMember("FileName", BindingFlags.GetProperty, (Binder)null, solution, new object[] { }));
				}
			}
		}

		/// <summary>
		/// Follows ActiveDocument, then ProjectItem, then ContainingProject; a null at any step
		/// stops the chain and leaves the current-project fields unchanged.
		/// </summary>
		private void SetCurrentProject()
		{
			object aDocObj = null;
			object projItemObj = null;
			object newProject = null;
			if (dteObj != null)
			{
				aDocObj = dteObj.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty, (Binder)null, dteObj, new object[] { });
			}
			if (aDocObj != null)
			{
				projItemObj = aDocObj.GetType().InvokeMember("ProjectItem", BindingFlags.GetProperty, (Binder)null, aDocObj, new object[] { });
			}
			if (projItemObj != null)
			{
				newProject = projItemObj.GetType().InvokeMember("ContainingProject", BindingFlags.GetProperty, (Binder)null, projItemObj, new object[] { });
			}

			if (newProject != null)
			{
				currentProject = newProject;
				currentProjectName = Convert.ToString(newProject.GetType().InvokeMember("Name", BindingFlags.GetProperty, (Binder)null, newProject, new object[] { }));
				// Reads Object from currentProject, which was just set to newProject, so all three
				// fields describe the same project.
				currentProjectObject = currentProject.GetType().InvokeMember("Object", BindingFlags.GetProperty, (Binder)null, currentProject, new object[] { });
			}
		}

		/// <summary>
		/// Returns the project's FileName, or an empty string when the project is null or the
		/// property read throws; the exception message is traced.
		/// </summary>
		private string GetSetupProjectFile(object project)
		{
			string FN = string.Empty;
			if (project == null)
			{
				return string.Empty;
			}
			try
			{
				FN = Convert.ToString(project.GetType().InvokeMember("FileName", BindingFlags.GetProperty, (Binder)null, project, new object[] { }));
			}
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message, this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
				FN = string.Empty;
			}
			return (FN != string.Empty) ? FN : FN;
		}
		#endregion

		#region Utilites
		/// <summary>
		/// Drops the references this instance holds and resets the names, so later calls that check
		/// dteObj for null do nothing.
		/// </summary>
		public void Dispose()
		{
			currentProject = null;
			solution = null;
			OBDELIXSetupProject = null;
			dteObj = null;
			currentProjectName = string.Empty;
			OBDELIXSetupProjectFile = string.Empty;
		}

		public object DTEObj
		{ get { return dteObj; } }

		/// <summary>
		/// Enumerates every registered moniker and keeps the first entry that matches this process.
		/// The loop ends when Next stops returning 0 or when a match breaks out; if nothing
		/// matches, dteObj stays null.
		/// </summary>
		private void GetDTE()
		{
			IntPtr numFetched = IntPtr.Zero;
			IRunningObjectTable runningObjectTable;
			IEnumMoniker monikerEnumerator;
			IMoniker[] monikers = new IMoniker[1];
			IBindCtx ctx;
			string displayName;
			int mainForm = 0;

			WindowsAPI.GetRunningObjectTable(0, out runningObjectTable);
			runningObjectTable.EnumRunning(out monikerEnumerator);
			monikerEnumerator.Reset();

			bool findBadResult = false;

			// The process id as text is the suffix a matching display name must end with; for
			// example, pid 4120 matches a name ending in "4120".
			int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
			string moniker = pid.ToString();

			// If the main-window lookup throws, findBadResult is set, and the window check further
			// down then accepts the first solution entry it finds.
			try
			{
				mainForm = (int)MainWindowFinder.Find(pid);
			}
			catch (Exception)
			{
				findBadResult = true;
			}

			try
			{
				IntPtr activeWindow = WindowsAPI.GetActiveWindow();
				IntPtr foregroundWindow = WindowsAPI.GetForegroundWindow();
			}
			catch(Exception)
			{
			}

			while (monikerEnumerator.Next(1, monikers, numFetched) == 0)
			{
				WindowsAPI.CreateBindCtx(0, out ctx);
				monikers[0].GetDisplayName(ctx, null, out displayName);

				// A display name with this prefix that ends with the pid is taken directly as the
				// automation object, and the search stops.
				if (displayName.StartsWith("!VisualStudio.DTE") && displayName.EndsWith(moniker))
				{
					runningObjectTable.GetObject(monikers[0], out dteObj);
					break;
				}
				else if (System.IO.Path.HasExtension(displayName) && CompareOBDELIXStrings(System.IO.Path.GetExtension(displayName), ".sln"))
				{
					// Matches display names whose extension is ".sln" under the trimmed,
					// case-insensitive comparison. The object's Parent gives a main window whose
					// HWnd is compared with the window found for this process.
					runningObjectTable.GetObject(monikers[0], out dteObj);

					#region  few more steps to decide if it is a right result while we managed to find the true main window
					object VSMainWindowObj = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, (Binder)null, dteObj, null);
					object mainWindowObj = VSMainWindowObj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, (Binder)null, VSMainWindowObj, null);
					int currentHWND = Convert.ToInt32(mainWindowObj.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, (Binder)null, mainWindowObj, null));
					#endregion

					// On a match, or when the window lookup had failed, the Parent object replaces
					// dteObj. Otherwise dteObj is cleared so that a non-matching entry is not
					// kept, and the loop goes on.
					if (mainForm == currentHWND || findBadResult)
					{
						dteObj = VSMainWindowObj; ;
						break;
					}
					else
					{
						dteObj = null;
					}
				}
			}
		}

		/// <summary>
		/// Reads the project's Kind string, parses it as a Guid and compares it with a fixed Guid.
		/// A Kind that is not in Guid format makes the Guid constructor throw.
		/// </summary>
		private bool IsSetupProject(object project)
		{
			if (project == null)
			{
				return false;
			}
			Guid setupProjectGuid = new Guid("{54435603-DBB4-11D2-8724-00A0C9A8B90C}");
			object projectKind = null;
			projectKind = project.GetType().InvokeMember("Kind", BindingFlags.GetProperty, (Binder)null, project, new object[] { });
			Guid projectKindGuid = new Guid(projectKind.ToString());

			return setupProjectGuid == projectKindGuid;
		}
		#endregion

		#region Setup Project members
		internal void OBDELIXSetupAddAssemblyInGACFolder(string AssemblyFullPath)
		{
			return;

		}

		/// <summary>
		/// Reads the whole file line by line into a StringWriter and returns that writer's
		/// StringBuilder. Every line, including the last, ends with Environment.NewLine, whatever
		/// line endings the file used.
		/// </summary>
		internal StringBuilder OBDELIXSetupToStringBuilder()
		{
			StringBuilder sp = null;
			FileStream aFileStream = null;

			// The stream opens with FileMode.Open, so a missing file or an empty
			// OBDELIXSetupProjectFile throws before the try.
			aFileStream = new FileStream(OBDELIXSetupProjectFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			try
			{
				if (aFileStream != null)
				{
					StreamReader aSreamReader = new StreamReader(aFileStream);

					StringWriter sw = new StringWriter();
					try
					{
						aSreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
						// Peek returns -1 at end of stream, so an empty file yields an empty
						// builder rather than null.
						while (aSreamReader.Peek() > -1)
						{
							sw.WriteLine(aSreamReader.ReadLine());
						}
						sp = sw.GetStringBuilder();
					}
					finally
					{
						if (aSreamReader != null) aSreamReader.Close();
						if (sw != null) sw.Close();
					}
				}
			}
			finally
			{
				if (aFileStream != null) aFileStream.Close();
			}
			return sp;

		}
		
		/// <summary>
		/// Needs a non-null solution from the constructor; removes the setup project from the
		/// solution and forgets it.
		/// </summary>
		internal void OBDELIXSetupRemove()
		{
			solution.GetType().InvokeMember("Remove", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, solution, new object[] { OBDELIXSetupProject });
			OBDELIXSetupProject = null;
		}

		/// <summary>
		/// Inserts an Entry block keyed by Key right after the first "{" that follows the first
		/// "Hierarchy" (case-insensitive). The text must contain that section, because a -1 from
		/// the first search is passed as a start index to the second search, which then throws.
		/// </summary>
		internal static void OBDELIXSetupAddHierarchyText(ref StringBuilder SetupProject, string Key)
		{
			StringBuilder hierarchyEntry = new StringBuilder();
			hierarchyEntry.Append("\r\n\"Entry\"");
			hierarchyEntry.Append("\r\n{");
			hierarchyEntry.Append("\r\n\"MsmKey\" = \"8:" + Key + "\"");
			hierarchyEntry.Append("\r\n\"OwnerKey\" = \"8:_UNDEFINED\"");
			hierarchyEntry.Append("\r\n\"MsmSig\" = \"8:_UNDEFINED\"");
			hierarchyEntry.Append("\r\n}");
			string spStr = SetupProject.ToString();
			int i = spStr.IndexOf("\"Hierarchy\"", 0, StringComparison.OrdinalIgnoreCase); i = spStr.IndexOf("{", i, StringComparison.OrdinalIgnoreCase);
			SetupProject.Insert((i + 1), hierarchyEntry.ToString());
		}

		/// <summary>
		/// Adds a hierarchy entry and a merge module block that share the same key, so both
		/// sections refer to one module.
		/// </summary>
		internal static void OBDELIXSetupAddMergeModuleText(ref StringBuilder SetupProject, string MergeModuleFile)
		{
			OBDELIXSetupAddHierarchyText(ref SetupProject, "_227F4577C45B4F52899E180B71E56F5B");

			// The snapshot is taken after the hierarchy insert, so the index found below matches
			// the builder's current content; an earlier snapshot would shift the insert point by
			// the length of the hierarchy entry.
			string spStr = SetupProject.ToString();
			StringBuilder aFileName = FileAsProjectText(MergeModuleFile);
			StringBuilder newmergeModule = new StringBuilder();
			newmergeModule.Append("\r\n\"{CEE29DC0-9FBA-4B99-8D47-5BC643D9B626}:_227F4577C45B4F52899E180B71E56F5B\"");
			newmergeModule.Append("\r\n{");
			newmergeModule.Append("\r\n\"UseDynamicProperties\" = \"11:TRUE\"");
			newmergeModule.Append("\r\n\"IsDependency\" = \"11:FALSE\"");
			newmergeModule.Append("\r\n\"SourcePath\" = \"8:" + aFileName.ToString() + "\"");
			newmergeModule.Append("\r\n    \"Properties\"");
			newmergeModule.Append("\r\n    {");
			newmergeModule.Append("\r\n        \"_4299D6A1B64E43D5B823A38FA2CC71EF.9F64E5CA9A0244F5A5816AE4151D0A07\"");
			newmergeModule.Append("\r\n        {");
			newmergeModule.Append("\r\n        \"Name\" = \"8:_4299D6A1B64E43D5B823A38FA2CC71EF.9F64E5CA9A0244F5A5816AE4151D0A07\"");
			newmergeModule.Append("\r\n        \"DisplayName\" = \"8:Module Retargetable Folder\"");
			newmergeModule.Append("\r\n        \"Description\" = \"8:\"");
			newmergeModule.Append("\r\n        \"Type\" = \"3:32769\"");
			newmergeModule.Append("\r\n        \"ContextData\" = \"8:_RetargetableFolder\"");
			newmergeModule.Append("\r\n        \"Attributes\" = \"3:6\"");
			newmergeModule.Append("\r\n        \"Setting\" = \"3:1\"");
			newmergeModule.Append("\r\n        \"UsePlugInResources\" = \"11:FALSE\"");
			newmergeModule.Append("\r\n        }");
			newmergeModule.Append("\r\n    }");
			newmergeModule.Append("\r\n\"LanguageId\" = \"3:1033\"");
			newmergeModule.Append("\r\n\"Exclude\" = \"11:FALSE\"");
			newmergeModule.Append("\r\n\"Folder\" = \"8:\"");
			newmergeModule.Append("\r\n\"Feature\" = \"8:\"");
			newmergeModule.Append("\r\n\"IsolateTo\" = \"8:\"");
			newmergeModule.Append("\r\n}");
			newmergeModule.Append("\r\n");

			int i = spStr.IndexOf("\"MergeModule\"", 0, StringComparison.OrdinalIgnoreCase); i = spStr.IndexOf("{", i, StringComparison.OrdinalIgnoreCase);
			SetupProject.Insert((i + 1), newmergeModule.ToString());
		}
		/// <summary>
		/// Adds a hierarchy entry and a file block under one shared key. GACFolderKey is written as
		/// the block's Folder value, and OBDELIXSetupAddGACFolderText returns such a key.
		/// </summary>
		internal static void OBDELIXSetupAddAssemblyToGACFolderText(ref StringBuilder SetupProject, 
			string AssemblyFile, string AssemblyVersion, string GACFolderKey)
		{
			OBDELIXSetupAddHierarchyText(ref SetupProject,"_6D0953CC67D14C928CE2AC5527E885FD");
 
			string spStr = SetupProject.ToString();
			StringBuilder aFileName = FileAsProjectText(AssemblyFile);
			StringBuilder ffff = new StringBuilder();

			ffff.Append("\r\n\"{9F6F8455-1EF1-4B85-886A-4223BCC8E7F7}:_6D0953CC67D14C928CE2AC5527E885FD\"");
			ffff.Append("\r\n{");
			ffff.Append("\r\n\"AssemblyRegister\" = \"3:1\"");
			ffff.Append("\r\n\"AssemblyIsInGAC\" = \"11:FALSE\"");
			// The display name is built from a fixed assembly name, the given AssemblyVersion and
			// fixed culture, token and architecture values; AssemblyVersion is inserted as given.
			ffff.Append("\r\n\"AssemblyAsmDisplayName\" = \"8:ObroVik.MSO.2005, Version=" + AssemblyVersion + ", Culture=neutral, PublicKeyToken=c20c070a1fc9a144, processorArchitecture=x86\"");
			ffff.Append("\r\n    \"ScatterAssemblies\"");
			ffff.Append("\r\n    {");
			ffff.Append("\r\n        \"_6D0953CC67D14C928CE2AC5527E885FD\"");
			ffff.Append("\r\n        {");
			ffff.Append("\r\n        \"Name\" = \"8:ObroVik.MSO.2005.dll\"");
			ffff.Append("\r\n        \"Attributes\" = \"3:512\"");
			ffff.Append("\r\n        }");
			ffff.Append("\r\n    }");
			ffff.Append("\r\n\"SourcePath\" = \"8:" + aFileName.ToString() + "\"");
			ffff.Append("\r\n\"TargetName\" = \"8:\"");
			ffff.Append("\r\n\"Tag\" = \"8:\"");
			ffff.Append("\r\n\"Folder\" = \"8:" + GACFolderKey + "\"");
			ffff.Append("\r\n\"Condition\" = \"8:\"");
			ffff.Append("\r\n\"Transitive\" = \"11:FALSE\"");
			ffff.Append("\r\n\"Vital\" = \"11:TRUE\"");
			ffff.Append("\r\n\"ReadOnly\" = \"11:FALSE\"");
			ffff.Append("\r\n\"Hidden\" = \"11:FALSE\"");
			ffff.Append("\r\n\"System\" = \"11:FALSE\"");
			ffff.Append("\r\n\"Permanent\" = \"11:FALSE\"");
			ffff.Append("\r\n\"SharedLegacy\" = \"11:FALSE\"");
			ffff.Append("\r\n\"PackageAs\" = \"3:1\"");
			ffff.Append("\r\n\"Register\" = \"3:1\"");
			ffff.Append("\r\n\"Exclude\" = \"11:FALSE\"");
			ffff.Append("\r\n\"IsDependency\" = \"11:FALSE\"");
			ffff.Append("\r\n\"IsolateTo\" = \"8:\"");
			ffff.Append("\r\n}");
			// The block goes after the first "{" that follows the first "File" match in the
			// snapshot taken after the hierarchy insert.
			int i = spStr.IndexOf("\"File\"", 0, StringComparison.OrdinalIgnoreCase); i = spStr.IndexOf("{", i, StringComparison.OrdinalIgnoreCase);
			SetupProject.Insert((i + 1), ffff.ToString());
		}

		/// <summary>
		/// Doubles every backslash so the path can sit inside a quoted value; for example,
		/// C:\a\b.msm becomes C:\\a\\b.msm.
		/// </summary>
		internal static StringBuilder FileAsProjectText(string FileName)
		{
			StringBuilder aFileName = new StringBuilder(FileName);
			aFileName.Replace("\\", "\\\\");
 			return aFileName;
		}

		/// <summary>
		/// Inserts a folder block with a fixed key into the first folder section and returns that
		/// key. It returns an empty string and leaves the text unchanged when no such section is
		/// found.
		/// </summary>
		internal static string OBDELIXSetupAddGACFolderText(ref StringBuilder SetupProject)
		{
			string spStr = SetupProject.ToString();
			StringBuilder ADXGAC = new StringBuilder();
			String Key = "_62B7B7DDC8FE41AD8939BEB5B04E41AD";

			ADXGAC.Append("\r\n\"{B4CE2BB7-2D9F-4E14-A952-99DFEBF520A8}:" + Key + "\"");
			ADXGAC.Append("\r\n{");
			ADXGAC.Append("\r\n\"Name\" = \"8:#1927\"");
			ADXGAC.Append("\r\n\"AlwaysCreate\" = \"11:FALSE\"");
			ADXGAC.Append("\r\n\"Condition\" = \"8:\"");
			ADXGAC.Append("\r\n\"Transitive\" = \"11:FALSE\"");
			ADXGAC.Append("\r\n\"Property\" = \"8:GAC\"");
			ADXGAC.Append("\r\n    \"Folders\"");
			ADXGAC.Append("\r\n        {");
			ADXGAC.Append("\r\n        }");
			ADXGAC.Append("\r\n}");


			// Skips Folder property lines: in "Folder" = "8:" the "=" sits 9 characters after the
			// opening quote, which is at most 10, so the search moves on. A section header is
			// followed by a line break and a brace before any "=", so the gap is larger and the
			// loop stops. The search starts at index 1, skipping position 0.
			int i = 0;
			int j = 0;
			do
			{
				i = spStr.IndexOf("\"Folder\"", i + 1, StringComparison.OrdinalIgnoreCase);
				j = spStr.IndexOf("=", i + 1, StringComparison.OrdinalIgnoreCase);
			}
			while (j - i <= 10 && (i>-1) && (j>-1));

			// If the section name or a later "=" is missing, IndexOf returns -1 and the method
			// leaves the text unchanged.
			if ( i == -1 || j == -1 ) 
			{ 
				return string.Empty; 
			}

			// The GAC folder block becomes the first child of the folder section found above. The
			// returned key is the value that OBDELIXSetupAddAssemblyToGACFolderText expects as
			// GACFolderKey.
			i = spStr.IndexOf("{", i, StringComparison.OrdinalIgnoreCase);
			SetupProject.Insert((i + 1), ADXGAC.ToString());
			return Key;
		}

		/// <summary>
		/// Writes the text over the setup project file and then adds that file to the solution. It
		/// is the last step of the edit sequence, after OBDELIXSetupRemove.
		/// </summary>
		internal void OBDELIXSetupAddNew(StringBuilder SetupProject)
		{
			FileStream aFileStream = null;

			// FileMode.Create truncates an existing file, so the whole project text must be in
			// SetupProject.
			aFileStream = new FileStream(OBDELIXSetupProjectFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
				try
				{
                    StreamWriter aSreamWriter = new StreamWriter(aFileStream);
					aSreamWriter.Write(SetupProject.ToString());
					// Closing the writer flushes its buffer into the file; the finally block then
					// closes the stream, which is already closed by the writer.
					aSreamWriter.Close();
				}
				finally
				{
					if (aFileStream != null) aFileStream.Close();
				}
			solution.GetType().InvokeMember("AddFromFile", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, solution, new object[] { OBDELIXSetupProjectFile, false });
		}

		/// <summary>
		/// Writes the path and version of the reference whose display name Find matches. Path and
		/// Version are left as the caller passed them when the project, its References or the
		/// reference is missing.
		/// </summary>
		internal void CurrentProjectGetReferenceFile(string ReferenceDisplayName, ref string Path, ref string Version)
		{
			object referencesObj = null;
			if (CurrentProjectObject != null)
			{
				try
				{
					referencesObj = CurrentProjectObject.GetType().InvokeMember("References", System.Reflection.BindingFlags.GetProperty, (Binder)null, CurrentProjectObject, null);
				}
				catch
				{
					referencesObj = null;
				}
			}
			if (referencesObj != null)
			{
				// Unlike the References read above, an exception from Find is not caught here and
				// reaches the caller.
				object aReference = referencesObj.GetType().InvokeMember("Find", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, referencesObj, new object[] { ReferenceDisplayName });
				if (aReference != null)
				{
					Path = Convert.ToString(aReference.GetType().InvokeMember("Path", System.Reflection.BindingFlags.GetProperty, (Binder)null, aReference, new object[] { }));
					Version = Convert.ToString(aReference.GetType().InvokeMember("Version", System.Reflection.BindingFlags.GetProperty, (Binder)null, aReference, new object[] { }));
				}
			}
		}

		/// <summary>
		/// Does nothing unless a setup project is set. It saves all files, reads the project file,
		/// removes the project, inserts the hierarchy and merge module blocks and writes the file
		/// back before re-adding it. Any exception in these steps is shown in a message box.
		/// </summary>
		private void OBDELIXSetupAddMergeModule(string FullFileName)
		{
			if (OBDELIXSetupProject != null)
			{
				try
				{
					// Saving first means the file read below holds the latest project state; a
					// failed save is ignored and the edit goes on.
					SolutionSave();
				}
				catch (Exception)
				{
				}
				try
				{
					FileStream aFileStream_1 = null;
					FileStream aFileStream_2 = null;

					aFileStream_1 = new FileStream(OBDELIXSetupProjectFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);

					StringBuilder SetupProject = null;
					try
					{
						if (aFileStream_1 != null)
						{
                            StreamReader aSreamReader = new StreamReader(aFileStream_1);

							StringWriter sw = new StringWriter();
							try
							{
								aSreamReader.BaseStream.Seek(0, SeekOrigin.Begin);
								while (aSreamReader.Peek() > -1)
								{
									sw.WriteLine(aSreamReader.ReadLine());
								}
								SetupProject = sw.GetStringBuilder();
							}
							finally
							{
								if (aSreamReader != null) aSreamReader.Close();
								if (sw != null) sw.Close();
							}
						}
					}
					finally
					{
						if (aFileStream_1 != null) aFileStream_1.Close();
					}

					// The project is removed before its file is rewritten. An exception after this
					// point is only shown in the message box, so the project stays out of the
					// solution until it is added again.
					solution.GetType().InvokeMember("Remove", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, solution, new object[] { OBDELIXSetupProject });
					OBDELIXSetupProject = null;

					string spStr = SetupProject.ToString();
					StringBuilder hierarchyEntry = new StringBuilder();
					hierarchyEntry.Append("\r\n\"Entry\"");
					hierarchyEntry.Append("\r\n{");
					hierarchyEntry.Append("\r\n\"MsmKey\" = \"8:_227F4577C45B4F52899E180B71E56F5B\"");
					hierarchyEntry.Append("\r\n\"OwnerKey\" = \"8:_UNDEFINED\"");
					hierarchyEntry.Append("\r\n\"MsmSig\" = \"8:_UNDEFINED\"");
					hierarchyEntry.Append("\r\n}");
					int i = spStr.IndexOf("\"Hierarchy\"", 0, StringComparison.OrdinalIgnoreCase); i = spStr.IndexOf("{", i, StringComparison.OrdinalIgnoreCase);
					SetupProject.Insert((i + 1), hierarchyEntry.ToString());

					// Fresh snapshot after the hierarchy insert, so the merge module index is
					// computed against the current text.
					spStr = SetupProject.ToString();
					StringBuilder aFileName = new StringBuilder(FullFileName);
					aFileName.Replace("\\", "\\\\");

					StringBuilder newmergeModule = new StringBuilder();
					newmergeModule.Append("\r\n\"{CEE29DC0-9FBA-4B99-8D47-5BC643D9B626}:_227F4577C45B4F52899E180B71E56F5B\"");
					newmergeModule.Append("\r\n{");
					newmergeModule.Append("\r\n\"UseDynamicProperties\" = \"11:TRUE\"");
					newmergeModule.Append("\r\n\"IsDependency\" = \"11:FALSE\"");
					newmergeModule.Append("\r\n\"SourcePath\" = \"8:" + aFileName.ToString() + "\"");
					newmergeModule.Append("\r\n    \"Properties\"");
					newmergeModule.Append("\r\n    {");
					newmergeModule.Append("\r\n        \"_4299D6A1B64E43D5B823A38FA2CC71EF.9F64E5CA9A0244F5A5816AE4151D0A07\"");
					newmergeModule.Append("\r\n        {");
					newmergeModule.Append("\r\n        \"Name\" = \"8:_4299D6A1B64E43D5B823A38FA2CC71EF.9F64E5CA9A0244F5A5816AE4151D0A07\"");
					newmergeModule.Append("\r\n        \"DisplayName\" = \"8:Module Retargetable Folder\"");
					newmergeModule.Append("\r\n        \"Description\" = \"8:\"");
					newmergeModule.Append("\r\n        \"Type\" = \"3:32769\"");
					newmergeModule.Append("\r\n        \"ContextData\" = \"8:_RetargetableFolder\"");
					newmergeModule.Append("\r\n        \"Attributes\" = \"3:6\"");
					newmergeModule.Append("\r\n        \"Setting\" = \"3:1\"");
					newmergeModule.Append("\r\n        \"UsePlugInResources\" = \"11:FALSE\"");
					newmergeModule.Append("\r\n        }");
					newmergeModule.Append("\r\n    }");
					newmergeModule.Append("\r\n\"LanguageId\" = \"3:1033\"");
					newmergeModule.Append("\r\n\"Exclude\" = \"11:FALSE\"");
					newmergeModule.Append("\r\n\"Folder\" = \"8:\"");
					newmergeModule.Append("\r\n\"Feature\" = \"8:\"");
					newmergeModule.Append("\r\n\"IsolateTo\" = \"8:\"");
					newmergeModule.Append("\r\n}");
					newmergeModule.Append("\r\n");

					i = spStr.IndexOf("\"MergeModule\"", 0, StringComparison.OrdinalIgnoreCase); i = spStr.IndexOf("{", i, StringComparison.OrdinalIgnoreCase);
					SetupProject.Insert((i + 1), newmergeModule.ToString());

					aFileStream_2 = new FileStream(OBDELIXSetupProjectFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
					try
					{
                        StreamWriter aSreamWriter = new StreamWriter(aFileStream_2);
						aSreamWriter.Write(SetupProject.ToString());
						aSreamWriter.Close();
					}
					finally
					{
						if (aFileStream_2 != null) aFileStream_2.Close();
					}

					// Re-adds the rewritten file so the solution loads the edited project.
					solution.GetType().InvokeMember("AddFromFile", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, solution, new object[] { OBDELIXSetupProjectFile, false });
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Adds a copy of the file to the current project unless a top-level project item already
		/// has the same file name. The copy goes into the project's folder, and every exception is
		/// traced.
		/// </summary>
		internal void CurrentProjectCheckAndAddFile(string FullFileName)
		{
			try
			{
				if (DTEObj != null)
				{
					bool found = false;

					if (currentProject == null)
					{
						return;
					}

					object projectItems = currentProject.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, (Binder)null, currentProject, new object[] { });
					if (projectItems == null)
					{
						return;
					}
					int itemCount = Convert.ToInt32(projectItems.GetType().InvokeMember("Count", BindingFlags.GetProperty, (Binder)null, projectItems, new object[] { }));
					string path = string.Empty;

					object projItem = null;
					// Project items are indexed from 1 through Count, and only top-level items are
					// checked.
					for (int f = 1; f <= itemCount; f++)
					{
						projItem = projectItems.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, (Binder)null, projectItems, new object[] { f });
						// A null item ends the method without adding anything.
						if (projItem == null)
						{
							return;
						}

						String fName = Convert.ToString(projItem.GetType().InvokeMember("Name", BindingFlags.GetProperty, (Binder)null, projItem, new object[] { }));
						// Trimmed, case-insensitive comparison: "Form1.CS" matches a path ending
						// in form1.cs.
						if (CompareOBDELIXStrings(fName, Path.GetFileName(FullFileName)))
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						path = Convert.ToString(currentProject.GetType().InvokeMember("FileName", System.Reflection.BindingFlags.GetProperty, (Binder)null, currentProject, new object[] { }));
						path = System.IO.Path.GetDirectoryName(path);
						if (System.IO.File.Exists(FullFileName))
						{
							string anewFile = System.IO.Path.Combine(path, System.IO.Path.GetFileName(FullFileName));
							// File.Copy without overwrite throws when the destination already
							// exists; the outer catch traces the message and nothing is added.
							System.IO.File.Copy(FullFileName, anewFile);
							if (System.IO.File.Exists(anewFile))
							{
								projectItems.GetType().InvokeMember("AddFromFile", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, projectItems, new object[] { anewFile });
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Finds the reference by display name or adds it from ReferenceFile, then turns
		/// SpecificVersion off if it is on. Any failure is traced, not thrown.
		/// </summary>
		internal void CurrentProjectAddReference(string ReferenceFile, string ReferenceDisplayName)
		{
			try
			{
				object referencesObj = null;
				if (CurrentProjectObject != null)
				{
					try
					{
						referencesObj = CurrentProjectObject.GetType().InvokeMember("References", System.Reflection.BindingFlags.GetProperty, (Binder)null, CurrentProjectObject, null);
					}
					catch
					{
						referencesObj = null;
					}
				}
				if (referencesObj != null)
				{
					object aReference = referencesObj.GetType().InvokeMember("Find", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, referencesObj, new object[] { ReferenceDisplayName });
					if (aReference == null)
					{
						// Add receives the file path, not the display name used by Find.
						aReference = referencesObj.GetType().InvokeMember("Add", System.Reflection.BindingFlags.InvokeMethod, (Binder)null, referencesObj, new object[] { ReferenceFile });
					}
					if (aReference != null)
					{
						bool specificVers = Convert.ToBoolean(aReference.GetType().InvokeMember("SpecificVersion", System.Reflection.BindingFlags.GetProperty, (Binder)null, aReference, new object[] { }));
						if (specificVers)
						{
							aReference.GetType().InvokeMember("SpecificVersion", BindingFlags.SetProperty, (Binder)null, aReference, new object[] { false });
						}
					}
				}
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex.Message);
			}
		}
		#endregion

		#region Static routines
		/// <summary>
		/// Trims both strings and compares them case-insensitively with invariant culture; ".SLN "
		/// equals ".sln". A null argument throws when Trim is called.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			return string.Compare(str1.Trim(), str2.Trim(), true, System.Globalization.CultureInfo.InvariantCulture) == 0;
		}

		#endregion
	}
}
