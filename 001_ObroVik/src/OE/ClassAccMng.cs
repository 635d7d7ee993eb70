/*
 * Builds a one-based, read-only list of mail accounts for the current mail identity, taken either
 * from registry keys or from account XML files found by a recursive directory walk. Refresh clears
 * the list, asks a COM object for the current identity and, depending on the host type, fills the
 * inner list with ADXOEAccount objects, flagging the one whose key or file name matches the stored
 * default account name. Each account keeps a reference to its owning collection and removes itself
 * from it when disposed, which is why Clear disposes accounts instead of emptying the list
 * directly. During the file walk an event handler collects matching paths into a static list, and
 * those files are read only after the walk ends.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// ADXOEAccount represents an internet e-mail account such as a POP3 or IMAP4 account used in Outlook Express or Windows Mail.
	/// </summary>
	public class ADXOEAccount : IDisposable
	{
		private bool disposed = false;

		private ADXOEAccounts owner = null;

		private bool _default = false;

		private string accountName = string.Empty;
		private string emailAddress = string.Empty;
		private string userName = string.Empty;
		
		/// <summary>
		/// Base constructor for the other two; the account stays attached to owner until Dispose
		/// detaches it.
		/// </summary>
		internal ADXOEAccount(ADXOEAccounts owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// A missing registry value yields an empty string. The caller computes isDefault by
		/// comparing this key's name with the default account name.
		/// </summary>
		internal ADXOEAccount(ADXOEAccounts owner, Microsoft.Win32.RegistryKey key, bool isDefault) : this(owner)
		{
			accountName = (string)key.GetValue("Account Name", string.Empty);
			emailAddress = (string)key.GetValue("SMTP Email Address", string.Empty);
			userName = (string)key.GetValue("SMTP Display Name", string.Empty);

			_default = isDefault;
		}

		internal ADXOEAccount(ADXOEAccounts owner, string input, bool isDefault) : this(owner)
		{
			// Any parse failure is swallowed, so fields not reached before the error stay empty
			// strings.
			try
			{
				_default = isDefault;

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(input);
			
				XmlElement root = doc.DocumentElement;

				if (root != null) 
				{
					// Only direct children of the root are checked, and names must match exactly
					// in case, so an element named smtp_email_address is ignored even though
					// Refresh's lowercase test accepted the file. A repeated element overwrites
					// the earlier value.
					for (int i = 0; i < root.ChildNodes.Count; i++)
					{
						XmlNode node = root.ChildNodes[i];
				
						if (node.Name == "Account_Name")
							accountName = node.InnerText;
					
						else if (node.Name == "SMTP_Display_Name")
							userName = node.InnerText;

						else if (node.Name == "SMTP_Email_Address")
							emailAddress = node.InnerText;
					}	
				}			
			}
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// Destructor for ADXOEAccount
		/// </summary>
		~ADXOEAccount()
		{
			Dispose();
		}

		/// <summary>
		/// Releases all resources used by the ADXOEAccount object
		/// </summary>
		public void Dispose() 
		{
			// The flag stops a second call from removing another item. Index is read before owner
			// is cleared, and RemoveAt takes the same one-based position.
			if (!disposed)
			{
				disposed = true;
				if (owner != null)
				{
					owner.RemoveAt(Index);
					owner = null;
				}
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Display name of the account
		/// </summary>
		public string AccountName
		{
			get{return accountName;}
		}

		/// <summary>
		/// Returns the top level ADXOEApplication object. Read-only.
		/// </summary>
		public ADXOEApplication Application
		{
			get{return owner.Application;}
		}

		/// <summary>
		/// Returns whether this is the default account. Read-only.
		/// </summary>
		public bool Default
		{
			get{return _default;}
		}

		/// <summary>
		/// Email address associated with the account. Read-only.
		/// </summary>
		public string EmailAddress
		{
			get{return emailAddress;}
		}

		/// <summary>
		/// Returns the index number of the ADXOEAccount within the ADXOEAccounts collection. Read-only.
		/// </summary>
		public int Index
		{
			// One-based: the first item gives 1, and an account no longer in the list gives 0.
			get{return owner.IndexOf(this);}
		}

		/// <summary>
		/// Returns the ADXOEAccounts owner of this ADXOEAccount. Read-only.
		/// </summary>
		public ADXOEAccounts OwnerCollection
		{
			get{return owner;}
		}

		/// <summary>
		/// Sender's name associated with the account. Read-only.
		/// </summary>
		public string UserName
		{
			get{return userName;}
		}
	}

	/// <summary>
	/// ADXOEAccounts represents a collection of ADXOEAccount objects.
	/// </summary>
	public class ADXOEAccounts : System.Collections.ReadOnlyCollectionBase, IDisposable
	{
		private bool disposed = false;

		private ADXOEApplication application = null;

		/// <summary>
		/// Static, so every collection shares it; Refresh replaces it before each walk and
		/// ProcessFiles appends to it.
		/// </summary>
		private static ArrayList files;

		internal ADXOEAccounts(ADXOEApplication application)
		{
			this.application = application;    			
		}			

		/// <summary>
		/// Destructor for ADXOEAccounts
		/// </summary>
		~ADXOEAccounts()
		{
			Dispose();
		}

		/// <summary>
		/// Releases all resources used by the ADXOEAccounts object
		/// </summary>
		public void Dispose() 
		{
			if (!disposed)
			{
				disposed = true;
				Clear();
				application = null;
			}
			GC.SuppressFinalize(this);
		}

		#region File System Scanner

		private enum ScanDirectoryAction
		{
			Enter = 0,
			Leave = 1
		}

		private class DirectoryEventArgs : EventArgs
		{
			private DirectoryInfo _directoryInfo;
			private ScanDirectoryAction _action;
			private bool _cancel = false;

			private DirectoryEventArgs(){}

			internal DirectoryEventArgs(DirectoryInfo directory, ScanDirectoryAction action) 
			{
				if (directory == null)
					throw new ArgumentNullException("directory");

				_directoryInfo = directory;
				_action = action;
			}

			public DirectoryInfo Info
			{
				get
				{
					return _directoryInfo;
				}
			}

			public ScanDirectoryAction Action
			{
				get
				{
					return _action;
				}
			}

			public bool Cancel
			{
				get
				{
					return _cancel;
				}
				set
				{
					_cancel = value;
				}
			}
		}

		private class FileEventArgs : EventArgs
		{
			private bool _cancel = false;
			private FileInfo _fileInfo;

			private FileEventArgs(){}

			internal FileEventArgs(FileInfo fileInfo)
			{
				if (fileInfo == null)
					throw new ArgumentNullException("fileInfo");
				
				_fileInfo = fileInfo;
			}

			public FileInfo Info
			{
				get{return _fileInfo;}
			}

			public bool Cancel
			{
				get{return _cancel;}
				set{_cancel = value;}
			}
		}

		/// <summary>
		/// Walks a directory tree depth first and reports each directory and matching file through
		/// the two events; a false result from any step stops the walk.
		/// </summary>
		private class ScanDirectory 
		{
			private string _searchPattern;

			public delegate void DirectoryEventHandler(object sender, DirectoryEventArgs e);

			public delegate void FileEventHandler(object sender, FileEventArgs e);

			private FileEventHandler _fileEvent = null; 

			public event FileEventHandler FileEvent 
			{ 
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					_fileEvent = (FileEventHandler)Delegate.Combine(_fileEvent, value);
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					_fileEvent = (FileEventHandler)Delegate.Remove(_fileEvent, value);
				}
			}

			private DirectoryEventHandler _directoryEvent = null; 

			public event DirectoryEventHandler DirectoryEvent 
			{ 
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					_directoryEvent = (DirectoryEventHandler)Delegate.Combine(_directoryEvent, value);
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					_directoryEvent = (DirectoryEventHandler)Delegate.Remove(_directoryEvent, value);
				}
			}

			private bool RaiseFileEvent(FileInfo fileInfo)
			{
				bool result = true;
				FileEventArgs e = new FileEventArgs(fileInfo);

				_fileEvent(this, e);

				result = !e.Cancel;  
				return result;
			}
		
			private bool RaiseDirectoryEvent(DirectoryInfo directory, ScanDirectoryAction action) 
			{
				bool result = true;

				if (_fileEvent != null) 
				{
					DirectoryEventArgs e = new DirectoryEventArgs(directory, action);

					_directoryEvent(this, e);

					result = !e.Cancel;
				}
				return result;
			}
		
			public bool WalkDirectory(string path)
			{
				if (path == null || path.Length == 0)
					throw new ArgumentNullException("path");

				return WalkDirectory(new DirectoryInfo(path));
			}

			public bool WalkDirectory(DirectoryInfo directory)
			{
				if (directory == null)
					throw new ArgumentNullException("directory");

				return WalkDirectories(directory);
			}

			/// <summary>
			/// With no directory handler attached, the walk simply continues.
			/// </summary>
			public virtual bool ProcessDirectory(DirectoryInfo directoryInfo, ScanDirectoryAction action) 
			{
				return _directoryEvent == null ? true : RaiseDirectoryEvent(directoryInfo, action);
			}

			/// <summary>
			/// Returns true whatever the handler sets, so the walk goes on after every file.
			/// </summary>
			public virtual bool ProcessFile(FileInfo fileInfo) 
			{
				if (_fileEvent != null)
					RaiseFileEvent(fileInfo);

				return true;
			}

			/// <summary>
			/// Order is Enter, files, subdirectories, then Leave. A false result at any step skips
			/// the rest and is passed up, so a stopped subdirectory also skips its parent's Leave.
			/// Reparse points are skipped, so junctions and symbolic links are not followed.
			/// </summary>
			private bool WalkDirectories(DirectoryInfo directory)
			{
				bool result = true;

				if ((result = ProcessDirectory(directory, ScanDirectoryAction.Enter)) == true)
				{
					if (_fileEvent != null)
						result = WalkFilesInDirectory(directory);

					if (result)
					{
						DirectoryInfo[] subdirs = directory.GetDirectories();

						foreach (DirectoryInfo subdir in subdirs) 
						{
							if ((subdir.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
							{
								if ((result = WalkDirectory(subdir)) != true) break;
							}
						}
					}

					if (result)
						result = ProcessDirectory(directory, ScanDirectoryAction.Leave);
				}
				return result;
			}

			/// <summary>
			/// A file matching two patterns is reported twice. SearchPattern must be set first,
			/// since splitting a null pattern throws.
			/// </summary>
			private bool WalkFilesInDirectory(DirectoryInfo directory)
			{
				bool result = true;
				
				string[] searchPatterns = _searchPattern.Split(';');

				foreach (string searchPattern in searchPatterns) 
				{
					if (!result) break;

					FileInfo[] files = directory.GetFiles(searchPattern);

					foreach (FileInfo file in files) 
					{
						if ((result = ProcessFile(file)) != true) break;
					}
				}
				return result;
			}

			public string SearchPattern
			{
				get
				{
					return _searchPattern;
				}
				set
				{
					// For example "*.a;*.b;" is stored as "*.a;*.b" and later split into two
					// patterns; null, empty or blank input becomes "*.*".
					if (value == null || value.Trim().Length == 0)
						_searchPattern = "*.*";
					else
						_searchPattern = value.TrimEnd(';');
				}
			}
		}

		#endregion

		/// <summary>
		/// Updates account collection.
		/// </summary>
		public void Refresh() 
		{
			// Old accounts are disposed first, so if anything below fails or returns early, the
			// collection is left empty or partly filled.
			Clear();
			
			string currentUserId = string.Empty;

			try
			{
				// If the ProgID is not registered or the call throws, currentUserId stays empty
				// and no accounts are loaded.
				IOEIdentity oOEIdentity = (IOEIdentity)Activator.CreateInstance(Type.GetTypeFromProgID("OEAPIINITCOM.OEIdentity"));

				if (oOEIdentity != null)
				{
					currentUserId = oOEIdentity.GetCurrentIdentity();

					Marshal.ReleaseComObject(oOEIdentity);
					oOEIdentity = null;
				}
			}
			catch
			{
			}

			if (currentUserId != string.Empty)
			{
				try
				{
					if (application.AddinModule.HostType == ADXOEHostApp.OutlookExpress)
					{
						// The per-identity key is tried first, then the key shared by all
						// identities.
						RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(@"Identities\" + currentUserId + @"\Software\Microsoft\Internet Account Manager", false);
						if (rootKey == null)
							rootKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Account Manager", false);				
													
						if (rootKey != null)
						{
							try
							{
								// Without a default account name the method returns with the
								// collection empty; the finally block still closes the key.
								string defaultAccount = (string)rootKey.GetValue("Default Mail Account", string.Empty);

								if (defaultAccount == string.Empty)
									return;

								rootKey = rootKey.OpenSubKey("Accounts", false);				
												
								if (rootKey != null)
								{
									string[] subKeyNames = rootKey.GetSubKeyNames();

									RegistryKey subKey = null;
									for (int i = 0; i < subKeyNames.Length; i++)
									{
										subKey = rootKey.OpenSubKey(subKeyNames[i], false);
										if (subKey != null)
										{
											try
											{
												// Only keys with a non-empty SMTP address become
												// accounts. The default is found by exact comparison
												// of the subkey name with the stored default name.
												if ((string)subKey.GetValue("SMTP Email Address", string.Empty) != string.Empty)
												{
													InnerList.Add(new ADXOEAccount(this, subKey, subKeyNames[i] == defaultAccount));
												}
											}
											finally
											{
												subKey.Close();
												subKey = null;
											}
										}
									}
								}
							}
							finally
							{
								rootKey.Close();
								rootKey = null;
							}
						}
					}
					else
					{
						RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\IAM", false);				
						
						if (rootKey != null)
						{
							try
							{
								string defaultAccount = (string)rootKey.GetValue("Default Mail Account", string.Empty);

								if (defaultAccount == string.Empty)
									return;
					
								// Account files live under local application data; the Local
								// Folders subfolder is used when it exists, otherwise the Windows
								// Mail folder itself.
								string accountsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

								if (Directory.Exists(Path.Combine(accountsPath, @"Microsoft\Windows Mail\Local Folders")))
									accountsPath = Path.Combine(accountsPath, @"Microsoft\Windows Mail\Local Folders");
								else
									accountsPath = Path.Combine(accountsPath, @"Microsoft\Windows Mail");

								if (!Directory.Exists(accountsPath))
									return;

								ScanDirectory files = new ScanDirectory();

								files.SearchPattern = "*.oeaccount";
								files.FileEvent += new ScanDirectory.FileEventHandler(ProcessFiles);

								// Reset so paths collected by an earlier refresh are not read
								// again.
								ADXOEAccounts.files = new System.Collections.ArrayList();

								files.WalkDirectory(accountsPath);

								// Files removed since the walk are skipped. The reader detects its
								// encoding from a byte order mark.
								for (int i = 0; i < ADXOEAccounts.files.Count; i++)
								{
									if (System.IO.File.Exists((string)ADXOEAccounts.files[i]))
									{
										StreamReader sr = new StreamReader((string)ADXOEAccounts.files[i], true);

										if (sr != null)
										{
											try
											{
												string xml = sr.ReadToEnd();
												// A case-insensitive substring test filters files
												// cheaply before XML parsing. The default is found
												// by comparing the file name, extension included,
												// with the registry value.
												if (xml.ToLower().IndexOf("smtp_email_address") > -1)
													InnerList.Add(new ADXOEAccount(this, xml, System.IO.Path.GetFileName((string)ADXOEAccounts.files[i]) == defaultAccount));
											}
											finally
											{
												sr.Close();
												sr = null;
											}
										}
									}
								}
							}
							finally
							{
								rootKey.Close();
								rootKey = null;
							}
						}
					}
				}
				catch (Exception) 
				{
				}
			}
		}
        
		/// <summary>
		/// ADXOEApplication that owns this collection
		/// </summary>
		public ADXOEApplication Application
		{
			get{return application;}
		}

		/// <summary>
		/// Returns an ADXOEAccount from the collection by index. Read-only.
		/// </summary>
		public ADXOEAccount this[int index]
		{
			// One-based: this[1] returns InnerList[0]; an index of 0 or Count + 1 makes ArrayList
			// throw ArgumentOutOfRangeException.
			get{return (ADXOEAccount)InnerList[index - 1];}
		}

		/// <summary>
		/// Returns the first account flagged as default, or null when none is.
		/// </summary>
		internal ADXOEAccount Default
		{
			get
			{
				foreach (ADXOEAccount account in this)
				{
					if (account.Default)
						return account;
				}
				return null;
			}
		}

		internal void RemoveAt(int index)
		{
			InnerList.RemoveAt(index - 1);
		}
		
		internal int IndexOf(ADXOEAccount item)
		{
			return InnerList.IndexOf(item) + 1;
		}
		
		internal void Clear()
		{
			// Runs from the end because each Dispose removes its own item; with three accounts,
			// disposing this[3], then this[2], then this[1] keeps every remaining index valid.
			for (int i = Count; i >= 1; i--)
			{
				this[i].Dispose();
			}
		}

		/// <summary>
		/// Records each file's full path during the walk; the list is created here if Refresh has
		/// not yet done so.
		/// </summary>
		private static void ProcessFiles(object sender, FileEventArgs e) 
		{  
			if (files == null)
				files = new System.Collections.ArrayList();

			files.Add(e.Info.FullName);  
		}	
	}
}
