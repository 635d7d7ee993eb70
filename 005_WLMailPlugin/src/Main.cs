/*
 * Adds an anti-spam toolbar and an "Anti-spam" submenu to a mail client reached through the
 * WLMailApi COM objects, and forwards senders and selected messages to the native PCTWLTBWrap back
 * end for block or allow lists and for training. Database-change events put new inbox and sent
 * messages into the `array` queue. A one-second timer takes up to eight queued messages per tick:
 * inbox messages are written to a temp filter directory for scanning, and sent ones are trained as
 * clean or have their recipients allowed. A second timer reads scan results back from the back end
 * and moves or tags each spam message. When a tick finds no queued work, quarantine messages past
 * their age limit are purged one per tick. The queue is saved to a temp file at shutdown and
 * reloaded at init, and configuration is re-read from the back end whenever the selection changes
 * or settings are opened.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using EvtaTor;
using SelviTia;
using Microsoft.Win32;
using System.IO;
using Menu = EvtaTor.Menu;
using MenuItem = EvtaTor.MenuItem;
using Message = SelviTia.Message;

namespace WLMailPlugin
{
    /// <summary>
    /// The constructor only hooks the init and shutdown events. Every other field is set in OnInit,
    /// so no handler or timer may run before OnInit has finished.
    /// </summary>
    public class Main
    {

        /// <summary>
        /// Capacity, in characters, of the StringBuilder buffers that the back end fills with the
        /// spam tag, the quarantine folder path, the unique ID and filtered-result strings.
        /// </summary>
        private const int BRIROREN_INT_STR_LENGTH = 128;
        /// <summary>
        /// Upper bound on how many queue entries one onTimer tick attempts. This keeps each tick
        /// short because the timer runs on the UI thread.
        /// </summary>
        private const int MAX_PROCESS_CHUNK = 8;
        /// <summary>
        /// Number of scan results that GetSpamURIs asks the back end for on each onTimer2 tick.
        /// </summary>
        private const int MAX_SPAM_FILES = 1;
        /// <summary>
        /// Index passed to wlmailApiCore.GetMenu to pick the host menu that receives a separator
        /// and the "Anti-spam" submenu.
        /// </summary>
        private const int TOOLS_MENU_INDEX = 3;

        private MisaRix.WLMailApiInit wlmailApiInit;
        private MisaRix.IWLMailApiInitEvents_EventProvider initEvents;
        private IWLMailApiEvents_EventProvider apiEvents;
        private IMenuEvents_EventProvider menuEvents;
        /// <summary>
        /// One event provider for each toolbar button. They are kept here so that OnShutdown can
        /// dispose every one of them before the buttons are released.
        /// </summary>
        private List<IToolbarButtonEvents_EventProvider> buttonEvents;
        private WLMailApi wlmailApiCore;
        private int wlmailApiId;
        /// <summary>
        /// Controls whether onTimer calls Purge. Purge clears it at the start of a pass and sets it
        /// again only when it deletes a message, so purging stops after a pass that deletes nothing
        /// and resumes when a message lands in the quarantine folder.
        /// </summary>
        private bool bLastPurge;

        private string dllPath;
        /// <summary>
        /// Folder path returned by WLMSetForders. StoreSelectedEmails uses it as the prefix of the
        /// safe-senders folder path.
        /// </summary>
        private string strDefaultFolder;

        private Toolbar brirorenToolbar;
        private int brirorenToolbarId;
        private ToolbarButton spamBtn;
        private ToolbarButton nonSpamBtn;
        private ToolbarButton blockBtn;
        private ToolbarButton allowBtn;
        private ToolbarButton settingBtn;
        private Menu brirorenMenu;
        private MenuItem brirorenSubMenu;
        private MenuItem splitter0;
        private MenuItem spamMenu;
        private int spamMenuId;
        private MenuItem nonSpamMenu;
        private int nonSpamMenuId;
        private MenuItem splitter1;
        private MenuItem blockMenu;
        private int blockMenuId;
        private MenuItem allowMenu;
        private int allowMenuId;
        private MenuItem splitter2;
        private MenuItem settingMenu;
        private int settingMenuId;
        private MenuItem hideToolBarMenu;
        private int hideToolBarMenuId;
        private MenuItem splitter3;
        private MenuItem aboutMenu;
        private int aboutMenuId;

        private MailAccountManager accountManager;
        private FolderManager folderManager;

        /// <summary>
        /// This field and the configuration fields below are refreshed by
        /// getConfigurationFromAlroTraAntiSpam from back-end options, so their values can change on
        /// any selection change, timer tick or settings dialog.
        /// </summary>
        private string spamTag;
        private string quarantineFolder;
        /// <summary>
        /// Spam action read from the "MoveSpam" option. 0 moves spam to the configured quarantine
        /// folder, 1 moves it to the default account's deleted folder, and 2 only tags the subject.
        /// ProcessSpamEmail ignores any other value.
        /// </summary>
        private long nSpamAction;
        private long nPurgeSpam;
        private long nPurgeSpamPeriod;
        /// <summary>
        /// Destination folder for spam moves. It is 0 when there is no destination: for action 2,
        /// when the path can't be resolved, or when no deleted folder exists. Every move path
        /// checks for 0 first.
        /// </summary>
        private int nQuarantineFolderId;
        /// <summary>
        /// Counts CheckConfiguration calls, so that WLMSettings(false) runs only on the first call.
        /// </summary>
        private long nConfigInit = 0;
        private bool bTrainSentEmailsAsClean;
        private bool bHideToolbar; // This option set to false means show toolbar
        private bool bStoreSentRecipientsToAllow;
        private string UniqueId;
        private bool bLicensed;

        /// <summary>
        /// FIFO queue of messages still to be handled. onTimer always works on index 0 and removes
        /// an entry only when ProcessNewEmail returns true. Database events add to it and remove
        /// from it, and it is persisted across sessions.
        /// </summary>
        private List<Element> array;
        /// <summary>
        /// Both timers are System.Windows.Forms timers, so their ticks run on the UI thread and
        /// never overlap with each other or with the COM event handlers that touch `array` and
        /// rootFolder.
        /// </summary>
        private Timer timer;
        private Timer timer2;
        /// <summary>
        /// In-memory folder tree rebuilt by GetAllFolders. It is used to classify a folder as inbox
        /// or sent, to check that a folder still exists, and to turn path strings into folder IDs.
        /// </summary>
        private WLMFolder rootFolder;

        /// <summary>
        /// Stays false until the first onTimer tick. That tick reloads configuration instead of
        /// purging, and later ticks may purge.
        /// </summary>
        private bool bPurgeRun;
        /// <summary>
        /// Set by ProcessDatabaseChange when the folder structure changes. The next tick of either
        /// timer rebuilds the folder tree and clears the flag, so the rebuild never happens inside
        /// the database event itself.
        /// </summary>
        private bool bFolderChanged;

        private static string pluginsKey = @"Software\Nektra\WLMailApi\Plugins";
        private static string pluginValueName = "WLMailPlugin";
        private static string pluginValueData = "WLMailPlugin.Main";

        /// <summary>
        /// COM registration hook. It writes the value that maps the plugin name to this class's
        /// full name under a per-user key, creates the key when it is missing, and shows a message
        /// box only if creating the key fails.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterFunction(Type t)
        {
            RegistryKey pluginsRootKey = Registry.CurrentUser.OpenSubKey(pluginsKey, true);

            if (pluginsRootKey == null)
            {
                pluginsRootKey = Registry.CurrentUser.CreateSubKey(pluginsKey);
                if (pluginsRootKey == null)
                {
                    MessageBox.Show("Error registering component");
                    return;
                }
            }

            pluginsRootKey.SetValue(pluginValueName, pluginValueData);
            pluginsRootKey.Close();
            pluginsRootKey = null;
        }

        /// <summary>
        /// Removes only the plugin value and leaves the key in place. A missing key returns at
        /// once, and a missing value is ignored because DeleteValue is called with
        /// throwOnMissingValue set to false.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterFunction(Type t)
        {
            RegistryKey pluginsRootKey = Registry.CurrentUser.OpenSubKey(pluginsKey, true);

            if (pluginsRootKey == null)
                return;

            pluginsRootKey.DeleteValue(pluginValueName, false);
            pluginsRootKey.Close();
            pluginsRootKey = null;
        }

        public Main()
        {
            // Under Mono, events are hooked through the interop's providers, not += on the COM object.
            wlmailApiInit = new MisaRix.WLMailApiInit();
            initEvents = new MisaRix.IWLMailApiInitEvents_EventProvider(wlmailApiInit);
            initEvents.add_OnInit(OnInit);
            initEvents.add_OnShutdown(OnShutdown);
        }

        /// <summary>
        /// Runs when the host reports it is ready. The order matters: the back end is initialized
        /// before any PCTWLTBWrap call, rootFolder is built before CheckConfiguration resolves the
        /// quarantine path, and the buttons and menu items exist before updateEnabled touches them.
        /// The timers start last, so no tick sees half-built state.
        /// </summary>
        private void OnInit()
        {
            PCTWLTBWrap.WLMInitialize();

            wlmailApiCore = new WLMailApi();
            wlmailApiId = wlmailApiCore.GetID();
            folderManager = new FolderManager();
            accountManager = new MailAccountManager();
            dllPath = Path.GetDirectoryName(GetType().Assembly.Location);

            array = new List<Element>();
            // Restores the entries that StoreProcessedID left unprocessed at the previous
            // shutdown, so messages that arrived but were never scanned are still handled.
            LoadProcessedID();

            // Builds rootFolder. GetFolderIDFromString returns 0 while rootFolder is null, so
            // calling CheckConfiguration before this line would leave nQuarantineFolderId at 0.
            SetFolders();

            // The toolbar visibility option is read here, before the toolbar exists, because it
            // decides both SetShown and the checkmark on the "Hide toolbar" item.
            bHideToolbar = PCTWLTBWrap.WLMGetNumOption("HideToolBar") != 0;
            CheckConfiguration();

            brirorenToolbar = wlmailApiCore.CreateToolbar();
            brirorenToolbarId = brirorenToolbar.GetID();
            buttonEvents = new List<IToolbarButtonEvents_EventProvider>();
            spamBtn = CreateButton("Spam", spamBtn_OnClick);
            nonSpamBtn = CreateButton("Not spam", nonSpamBtn_OnClick);
            blockBtn = CreateButton("Block sender", blockBtn_OnClick);
            allowBtn = CreateButton("Allow sender", allowBtn_OnClick);
            settingBtn = CreateButton("Settings", settingBtn_OnClick);
            // The option stores "hidden", so 1 means the toolbar is hidden and SetShown receives
            // 0.
            brirorenToolbar.SetShown(bHideToolbar ? 0 : 1);

            // Every submenu item's click arrives through this one menu's OnItemClicked event, and
            // menuItem_OnClick tells the items apart by the IDs stored below.
            brirorenMenu = wlmailApiCore.GetMenu(TOOLS_MENU_INDEX);
            splitter0 = brirorenMenu.CreateSeparator();
            brirorenSubMenu = brirorenMenu.CreateItem("Anti-spam");
            spamMenu = brirorenSubMenu.CreateSubItem("Spam");
            spamMenuId = spamMenu.GetID();
            nonSpamMenu = brirorenSubMenu.CreateSubItem("Not spam");
            nonSpamMenuId = nonSpamMenu.GetID();
            splitter1 = brirorenSubMenu.CreateSeparator();
            blockMenu = brirorenSubMenu.CreateSubItem("Block sender");
            blockMenuId = blockMenu.GetID();
            allowMenu = brirorenSubMenu.CreateSubItem("Allow sender");
            allowMenuId = allowMenu.GetID();
            splitter2 = brirorenSubMenu.CreateSeparator();
            settingMenu = brirorenSubMenu.CreateSubItem("Settings");
            settingMenuId = settingMenu.GetID();
            hideToolBarMenu = brirorenSubMenu.CreateSubItem("Hide toolbar");
            hideToolBarMenuId = hideToolBarMenu.GetID();
            hideToolBarMenu.SetChecked(bHideToolbar ? 1 : 0);
            splitter3 = brirorenSubMenu.CreateSeparator();
            aboutMenu = brirorenSubMenu.CreateSubItem("About");
            aboutMenuId = aboutMenu.GetID();
            // One provider on the parent menu covers all items. Its handler compares the clicked
            // ID against spamMenuId, nonSpamMenuId and the others.
            menuEvents = new IMenuEvents_EventProvider(brirorenMenu);
            menuEvents.add_OnItemClicked(menuItem_OnClick);

            // These host events feed the queue (OnDatabaseChange) and keep the enabled state
            // current (OnMessageSelectionChanged).
            apiEvents = new IWLMailApiEvents_EventProvider(wlmailApiCore);
            apiEvents.add_OnDatabaseChange(OnDatabaseChange);
            apiEvents.add_OnMessageSelectionChanged(onMessageSelectionChange);
            apiEvents.add_OnFolderSelectionChanged(onFolderSelectionChange);
            apiEvents.add_OnNewMessageInOutbox(wlmailApiCore_OnNewMessageInOutbox);
            // Sets the initial enabled state from the current selection. With nothing selected,
            // the Spam, Not spam, Block and Allow commands start disabled.
            updateEnabled();

            // Both timers tick every 1000 ms. onTimer drains the queue and purges, and onTimer2
            // applies scan results that the back end has produced from the files onTimer wrote.
            timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += onTimer;
            timer.Start();
            timer2 = new Timer();
            timer2.Interval = 1000;
            timer2.Tick += onTimer2;
            timer2.Start();
        }

        /// <summary>
        /// Creates a toolbar button with only a label, since both other strings are empty. It
        /// attaches the click handler through a provider and keeps that provider in buttonEvents so
        /// OnShutdown can dispose it.
        /// </summary>
        private ToolbarButton CreateButton(string name, IToolbarButtonEvents_OnClickEventHandler onClick)
        {
            ToolbarButton btn = brirorenToolbar.CreateButton(name, "", "");
            IToolbarButtonEvents_EventProvider events = new IToolbarButtonEvents_EventProvider(btn);
            events.add_OnClick(onClick);
            buttonEvents.Add(events);
            return btn;
        }

        /// <summary>
        /// Tears things down in roughly the reverse order of OnInit. The timers stop first so that
        /// no tick runs against released objects. Next the queue is saved and the event providers
        /// are disposed, then every COM object is released, and the back end is uninitialized last.
        /// </summary>
        private void OnShutdown()
        {
            timer.Stop();
            timer.Dispose();
            timer = null;
            timer2.Stop();
            timer2.Dispose();
            timer2 = null;

            // The queue is saved before anything is released, so entries still pending at shutdown
            // survive to the next OnInit.
            StoreProcessedID();

            foreach (IToolbarButtonEvents_EventProvider events in buttonEvents)
                events.Dispose();
            buttonEvents = null;
            menuEvents.Dispose();
            menuEvents = null;
            apiEvents.Dispose();
            apiEvents = null;

            Marshal.ReleaseComObject(spamBtn);
            spamBtn = null;
            Marshal.ReleaseComObject(nonSpamBtn);
            nonSpamBtn = null;
            Marshal.ReleaseComObject(blockBtn);
            blockBtn = null;
            Marshal.ReleaseComObject(allowBtn);
            allowBtn = null;
            Marshal.ReleaseComObject(settingBtn);
            settingBtn = null;
            Marshal.ReleaseComObject(brirorenToolbar);
            brirorenToolbar = null;
            Marshal.ReleaseComObject(splitter0);
            splitter0 = null;
            Marshal.ReleaseComObject(spamMenu);
            spamMenu = null;
            Marshal.ReleaseComObject(nonSpamMenu);
            nonSpamMenu = null;
            Marshal.ReleaseComObject(splitter1);
            splitter1 = null;
            Marshal.ReleaseComObject(blockMenu);
            blockMenu = null;
            Marshal.ReleaseComObject(allowMenu);
            allowMenu = null;
            Marshal.ReleaseComObject(splitter2);
            splitter2 = null;
            Marshal.ReleaseComObject(settingMenu);
            settingMenu = null;
            Marshal.ReleaseComObject(hideToolBarMenu);
            hideToolBarMenu = null;
            Marshal.ReleaseComObject(splitter3);
            splitter3 = null;
            Marshal.ReleaseComObject(aboutMenu);
            aboutMenu = null;
            Marshal.ReleaseComObject(brirorenSubMenu);
            brirorenSubMenu = null;
            Marshal.ReleaseComObject(brirorenMenu);
            brirorenMenu = null;
            Marshal.ReleaseComObject(accountManager);
            accountManager = null;
            Marshal.ReleaseComObject(folderManager);
            folderManager = null;
            Marshal.ReleaseComObject(wlmailApiCore);
            wlmailApiCore = null;

            PCTWLTBWrap.WLMUninitialize();
        }

        /// <summary>
        /// Only drops the reference to the init object. All other cleanup belongs to OnShutdown.
        /// </summary>
        ~Main()
        {
            Trace.WriteLine("~Main");
            wlmailApiInit = null;
        }

        /// <summary>
        /// Handles a queued message from a sent folder. It adds the To and CC recipients to the
        /// allow list when StoreSentRecipients is on, and trains the message as clean when
        /// TrainSentAsClean is on. Every path returns true, so a sent message leaves the queue even
        /// when its folder, message or body can't be read.
        /// </summary>
        private bool ProcessSentEmail(Element q)
        {
            Folder folder = null;

            try
            {
                folder = folderManager.GetFolder(q.FolderID);

                if (folder != null)
                {
                    Message msg = folder.GetMessage(q.MsgID);

                    if (msg != null)
                    {
                        try
                        {
                            String recipient, cc, subject;
                            // A handle greater than 0 is needed for all header reads. Otherwise
                            // the message is skipped with only a log line.
                            int nBodyHandle = msg.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);

                            if (nBodyHandle > 0)
                            {
                                int status = 0;

                                // Get Recipient
                                recipient = msg.GetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_TO, out status);
                                // A status of 0 means the To header wasn't read, so the recipient
                                // is blanked rather than passing on whatever came back.
                                if (status == 0)
                                {
                                    recipient = "";
                                }

                                cc = msg.GetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_CC, out status);
                                if (status == 0)
                                {
                                    cc = "";
                                }

                                subject = msg.GetSubject();

                                if (bStoreSentRecipientsToAllow)
                                {
                                    // The two headers are joined with ';'. For To "a" and empty CC
                                    // the back end receives "a;".
                                    String strToCc = recipient + ";" + cc;
                                    PCTWLTBWrap.WLMAddRecipientsToAllow(strToCc);
                                    strToCc = null;
                                }

                                if (bTrainSentEmailsAsClean)
                                {
                                    // Get Message Content
                                    int htmlHandle = msg.GetHTMLBody();
                                    String body;
                                    if (htmlHandle != 0)
                                        body = msg.GetBodyText(htmlHandle);
                                    else
                                        body = "";
                                    // Pass body to eMailCore to train it as ham
                                    try
                                    {
                                        // Builds a minimal raw message for the trainer: a fixed
                                        // From line, then To, CC and Subject from the sent
                                        // message, an HTML UTF-8 content type and a blank line,
                                        // with the body appended after it.
                                        String strRawText = String.Format("From:user@mail.example\r\nTo: {0}\r\nCC: {1}\r\nSubject: {2}\r\nContent-Type: text/html; charset=utf-8\r\n\r\n", recipient, cc, subject);
                                        strRawText += body;

                                        StringBuilder strBuilder = new StringBuilder(260);
                                        // The trainer also receives the back end's "TempDirectory"
                                        // value, read into a buffer of 260 characters.
                                        PCTWLTBWrap.WLMGetStringValue("TempDirectory", strBuilder, 260);
                                        PCTWLTBWrap.WLMTrainCleanEmail(strRawText, strBuilder.ToString());

                                        strBuilder = null;
                                        strRawText = null;
                                    }
                                    catch (ArgumentNullException e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }
                                    catch (FormatException e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }
                                }
                            }
                            else
                                Trace.WriteLine("Cannot get message body handle " + q.MsgID);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                            Trace.WriteLine(ex.StackTrace);
                        }
                        finally
                        {
                            // Releases both message and folder here and nulls them, so the outer
                            // finally finds folder null and does not release it a second time.
                            Marshal.ReleaseComObject(msg);
                            msg = null;

                            Marshal.ReleaseComObject(folder);
                            folder = null;
                        }

                        return true;
                    }

                    // The message was not found. The folder is still released and the entry still
                    // counts as done.
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                    return true;
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            finally
            {
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles one queue entry. It returns false, which leaves the entry at the head for a
        /// retry, only when rootFolder no longer knows the folder or the filter directory lock
        /// can't be taken. An unmarked inbox message is saved as a .bak file plus a .clean sidecar
        /// for the back end to scan. A message already carrying the plugin's X- header is only
        /// checked for the spam tag in its subject.
        /// </summary>
        private bool ProcessNewEmail(Element q)
        {
            if (q.Sent)
            {
                return ProcessSentEmail(q);
            }

            // A folder missing from the current tree, for example one deleted before the next
            // rebuild, keeps the entry queued rather than dropping it.
            if (!rootFolder.FindFolder(q.FolderID))
            {
                return false;
            }

            Folder folder = null;

            try
            {
                String tempPath = Path.GetTempPath();

                // The back end's path is built by plain formatting, so the temp path must end in a
                // backslash before "SMFilter" is appended.
                if (!tempPath.EndsWith("\\"))
                    tempPath += "\\";

                StringBuilder strFilterBuilder = new StringBuilder(260);

                // The last folder segment comes from a localized string loaded by number into a
                // buffer of 260 characters.
                PCTWLTBWrap.WLMLoadInternationalString(223, strFilterBuilder, 260);
                String strFilter = strFilterBuilder.ToString();

                // The result has the form <temp>\SMFilter\<localized name>. The .bak and .clean
                // files below are written into it.
                String outPath = String.Format("{0}SMFilter\\{1}", tempPath, strFilter);
                // StoreSelectedEmails writes a header with this name, set to "1", on messages the
                // user marks as not spam. Its presence means the message is skipped for scanning.
                String strTaggedHeaderName = String.Format("X-{0}", UniqueId);

                folder = folderManager.GetFolder(q.FolderID);

                if (folder != null)
                {
                    Message message = folder.GetMessage(q.MsgID);

                    if (message != null)
                    {
                        String strHeader = message.GetHeader();

                        // The header is matched by name anywhere in the raw header text. With no
                        // match, the message has not been marked and is sent for scanning.
                        if (strHeader.LastIndexOf(strTaggedHeaderName) == -1)
                        {
                            // If fails to get mutex of Filter file
                            if (PCTWLTBWrap.WLMLockFilterFileDir() == 0)
                            {
                                Trace.WriteLine("Failed to lock filter file directory while process email " + q.MsgID);
                                Marshal.ReleaseComObject(message);
                                message = null;

                                Marshal.ReleaseComObject(folder);
                                folder = null;

                                strFilterBuilder = null;

                                return false;
                            }

                            try
                            {
                                // CreateDirectory does nothing when the directory already exists,
                                // so calling it on every message is harmless.
                                Directory.CreateDirectory(outPath);

                                Guid NewGuid = Guid.NewGuid();
                                // A new GUID names each file, so saves from different ticks never
                                // collide in the shared directory.
                                String fileName = String.Format("{0}\\{1}.bak", outPath, NewGuid.ToString());

                                // Reset the content handle
                                message.GetContentReset();

                                // A failed save is only logged. The .clean sidecar is still
                                // written and the entry still leaves the queue.
                                int status = message.SaveAsFile(fileName);
                                if (status == 0)
                                    Trace.WriteLine("Error to save message into file " + fileName);

                                String cleanFilename = String.Format("{0}.clean", fileName);

                                // The identifier is "<message ID>-<folder ID>", and the sidecar
                                // holds its length, a line break, then the identifier. For message
                                // 57 in folder 12 the content is "5\r\n57-12". onTimer2 later
                                // splits the same key form on the last '-'.
                                String strMsgID = String.Format("{0}-{1}", message.GetID(), q.FolderID);
                                String cleanFilenameContent = String.Format("{0}\r\n{1}", strMsgID.Length, strMsgID);

                                System.IO.File.WriteAllText(cleanFilename, cleanFilenameContent);
                            }
                            catch (Exception e)
                            {
                                Trace.WriteLine("Got exception while processNewEmail(" + e.Message + ")");
                            }
                            finally
                            {
                                // The unlock sits in finally, so the directory lock is released
                                // even when creating the directory or writing a file throws.
                                PCTWLTBWrap.WLMUnlockFilterFileDir();
                                Marshal.ReleaseComObject(message);
                                message = null;

                                Marshal.ReleaseComObject(folder);
                                folder = null;

                                strFilterBuilder = null;
                            }

                            return true;
                        }

                        try
                        {
                            String strSubject = message.GetSubject();
                            // The IsNullOrEmpty guard matters because IndexOf with an empty string
                            // returns 0, which would otherwise count every subject as tagged. A
                            // tagged subject on an already-marked message is moved to
                            // nQuarantineFolderId.
                            if (!String.IsNullOrEmpty(spamTag) && strSubject.IndexOf(spamTag) != -1)
                            {
                                this.folderManager.MoveMessage(q.FolderID, this.nQuarantineFolderId, q.MsgID);
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(e.Message);
                            Trace.WriteLine(e.StackTrace);
                        }
                        finally
                        {
                            Marshal.ReleaseComObject(message);
                            message = null;

                            Marshal.ReleaseComObject(folder);
                            folder = null;

                            strFilterBuilder = null;
                        }

                        return true;
                    }

                    // The message could not be opened. The folder is released and the entry is
                    // dropped from the queue.
                    Marshal.ReleaseComObject(folder);
                    folder = null;

                    strFilterBuilder = null;
                    return true;
                }

                strFilterBuilder = null;
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            finally
            {
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Asks the back end for up to MAX_SPAM_FILES scan results and stores each as ID to reason.
        /// An empty ID means no more results and ends the loop early.
        /// </summary>
        private void GetSpamURIs(ref Hashtable d)
        {
            for (int i = 0; i < MAX_SPAM_FILES; ++i)
            {
                StringBuilder strID = new StringBuilder(BRIROREN_INT_STR_LENGTH);
                StringBuilder strDesc = new StringBuilder(BRIROREN_INT_STR_LENGTH);

                PCTWLTBWrap.WLMGetNextFilteredURI(strID, BRIROREN_INT_STR_LENGTH, strDesc, BRIROREN_INT_STR_LENGTH);
                if (String.IsNullOrEmpty(strID.ToString()))
                    return;

                d.Add(strID.ToString(), strDesc.ToString());

                strID = null;
                strDesc = null;
            }
        }

        /// <summary>
        /// Moves a scanned spam message to nQuarantineFolderId, which under action 0 or 1 is the
        /// quarantine or the deleted folder, and tags its subject on the way. It does nothing when
        /// the destination is 0, the folder can't be opened, or the message is already gone.
        /// </summary>
        private void MoveSpamEmail(int nFolderID, int nMsgID, String strReason)
        {
            Folder folder = null;

            try
            {
                if (this.nQuarantineFolderId == 0)
                {
                    return;
                }

                folder = folderManager.GetFolder(nFolderID);
                if (folder == null)
                {
                    return;
                }

                Message message = folder.GetMessage(nMsgID);
                if (message == null)
                {
                    // Email has been already moved?
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                    return;
                }

                // Create New Subject
                String subject = "";
                // Both tag options are read on every call, so changes made in settings apply to
                // the next message without a reload.
                bool bTagSubjectBefore = PCTWLTBWrap.WLMGetNumOption("TagSubjectBefore") != 0;
                bool bSpamReasonInTag = PCTWLTBWrap.WLMGetNumOption("SpamReasonInTag") != 0;

                try
                {
                    // With tag "T", reason "R" and subject "S", the four results are: before, no
                    // reason "T S"; after, no reason "S T"; before with reason "T RS"; after with
                    // reason "S TR". No space is placed between the reason and what follows it.
                    if (!bSpamReasonInTag)
                    {
                        if (bTagSubjectBefore)
                            subject = String.Format("{0} {1}", spamTag, message.GetSubject());
                        else
                            subject = String.Format("{0} {1}", message.GetSubject(), spamTag);
                    }
                    else
                    {
                        // Add reason in tag
                        if (bTagSubjectBefore)
                            subject = String.Format("{0} {1}{2}", spamTag, strReason, message.GetSubject());
                        else
                            subject = String.Format("{0} {1}{2}", message.GetSubject(), spamTag, strReason);
                    }

                    int nBodyHandle;
                    int nStatus = 0;

                    // The clone is placed in the quarantine folder and the original is deleted
                    // after a successful commit, so this is a move rather than a copy.
                    Message msgClon = message.Clone(nQuarantineFolderId);
                    if (msgClon != null)
                    {
                        nBodyHandle = msgClon.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);
                        if (nBodyHandle > 0)
                        {
                            msgClon.SetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_SUBJECT, subject);

                            // Commit returns 0 on failure. In that case the original is not
                            // deleted, so the message stays in its folder untagged and the clone
                            // is only released.
                            nStatus = msgClon.Commit();
                            if (nStatus == 0)
                                Trace.WriteLine("Commit message failed " + message.GetID());
                            else
                            {
                                // The original's reference is dropped before its deletion, and
                                // nulling it stops the finally block below from releasing it
                                // again.
                                Marshal.ReleaseComObject(message);
                                message = null;

                                nStatus = folder.DeleteMessage(nMsgID, 1);
                            }
                        }
                        else
                        {
                            Trace.WriteLine("Cannot get message body handle for message " + msgClon.GetID());
                        }

                        Marshal.ReleaseComObject(msgClon);
                        msgClon = null;
                    }
                    else
                    {
                        Trace.WriteLine("Failed to clone message " + message.GetID());
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    Trace.WriteLine(e.StackTrace);
                }
                finally
                {
                    // Release Message Object
                    if (message != null)
                    {
                        Marshal.ReleaseComObject(message);
                        message = null;
                    }

                    // Releasing and nulling folder here means the outer finally sees null and does
                    // nothing more.
                    if (folder != null)
                    {
                        Marshal.ReleaseComObject(folder);
                        folder = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            finally
            {
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                }
            }
        }

        /// <summary>
        /// Handles action 2. It rewrites the subject of the message where it sits, using the same
        /// four tag layouts as MoveSpamEmail, and commits the change. The message never changes
        /// folder, and an unreadable body handle or a failed commit is only logged.
        /// </summary>
        private void UpdateSpamEmail(int nFolderID, int nMsgID, String strReason)
        {
            Folder folder = null;

            try
            {
                folder = folderManager.GetFolder(nFolderID);
                if (folder == null)
                {
                    return;
                }

                Message message = folder.GetMessage(nMsgID);
                if (message == null)
                {
                    // Email has been already moved?
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                    return;
                }

                // Create New Subject
                String subject = "";
                bool bTagSubjectBefore = PCTWLTBWrap.WLMGetNumOption("TagSubjectBefore") != 0;
                bool bSpamReasonInTag = PCTWLTBWrap.WLMGetNumOption("SpamReasonInTag") != 0;

                try
                {
                    if (!bSpamReasonInTag)
                    {
                        if (bTagSubjectBefore)
                            subject = String.Format("{0} {1}", spamTag, message.GetSubject());
                        else
                            subject = String.Format("{0} {1}", message.GetSubject(), spamTag);
                    }
                    else
                    {
                        // Add reason in tag
                        if (bTagSubjectBefore)
                            subject = String.Format("{0} {1}{2}", spamTag, strReason, message.GetSubject());
                        else
                            subject = String.Format("{0} {1}{2}", message.GetSubject(), spamTag, strReason);
                    }

                    int nBodyHandle;
                    int nStatus = 0;

                    bool bModOriginal = false;
                    if (bModOriginal)
                    {
                        Message msgClon = message.Clone(nFolderID);
                        if (msgClon != null)
                        {
                            nBodyHandle = msgClon.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);
                            if (nBodyHandle > 0)
                            {
                                msgClon.SetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_SUBJECT, subject);
                                try
                                {
                                    string strHeaderName = String.Format("X-{0}", UniqueId);
                                    msgClon.SetBodyPropByName(nBodyHandle, strHeaderName, "1");
                                }
                                catch (ArgumentNullException e)
                                {
                                    Trace.WriteLine(e.Message);
                                }
                                catch (FormatException e)
                                {
                                    Trace.WriteLine(e.Message);
                                }

                                nStatus = msgClon.Commit();
                                if (nStatus == 0)
                                    Trace.WriteLine("Commit message failed " + message.GetID());
                                else
                                {
                                    Marshal.ReleaseComObject(message);
                                    message = null;

                                    nStatus = folder.DeleteMessage(nMsgID, 1);
                                }
                            }
                            else
                            {
                                Trace.WriteLine("Cannot get message body handle for message " + msgClon.GetID());
                            }

                            Marshal.ReleaseComObject(msgClon);
                            msgClon = null;
                        }
                        else
                        {
                            Trace.WriteLine("Failed to clone message " + message.GetID());
                        }
                    }
                    else
                    {
                        // The subject header is set through the root body handle. Commit returns 0
                        // when the change could not be saved.
                        nBodyHandle = message.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);
                        if (nBodyHandle > 0)
                        {
                            message.SetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_SUBJECT, subject);
                            nStatus = message.Commit();
                            if (nStatus == 0)
                                Trace.WriteLine("Commit message failed " + message.GetID());
                        }
                        else
                        {
                            Trace.WriteLine("Cannot get message body handle for message " + nMsgID);
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    Trace.WriteLine(e.StackTrace);
                }
                finally
                {
                    // Release Message Object
                    if (message != null)
                    {
                        Marshal.ReleaseComObject(message);
                        message = null;
                    }
                }

                // Released after the inner try, so a commit failure still frees the folder. The
                // outer finally only covers exceptions thrown before this point.
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            finally
            {
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                    folder = null;
                }
            }
        }

        /// <summary>
        /// Dispatches one scan result by the current spam action. Values outside 0 to 2 return
        /// without touching the message.
        /// </summary>
        private void ProcessSpamEmail(int nFolderID, int nMsgID, String strReason)
        {
            // Reading nSpamAction once fixes the action for this call even if configuration
            // reloads while the message is handled.
            long lAction = nSpamAction;

            if (lAction > 2 || lAction < 0)
                return;

            switch (lAction)
            {
                // Cases 0 and 1 share the move path. The destination comes from
                // nQuarantineFolderId, which getConfigurationFromAlroTraAntiSpam sets per action.
                case 0: // Move them into Quarantine folder
                case 1: // Move them into Trash folder
                    MoveSpamEmail(nFolderID, nMsgID, strReason);
                    break;
                case 2: // Only decorate the Email
                    UpdateSpamEmail(nFolderID, nMsgID, strReason);
                    break;
            }
        }

        /// <summary>
        /// Writes the pending queue as "folder,message" pairs joined by ';'. For entries (12,57)
        /// and (3,9) the file holds "12,57;3,9", and an empty queue writes an empty file. Only the
        /// two IDs are stored and the Sent flag is not, so LoadProcessedID restores entries without
        /// it.
        /// </summary>
        private void StoreProcessedID()
        {
            StringBuilder idList = new StringBuilder();
            for (int i  = 0; i < array.Count; i++)
            {
                try
                {
                    Element q = array[i];

                    if (q != null)
                    {
                        if (idList.Length == 0)
                            idList.AppendFormat("{0},{1}", q.FolderID, q.MsgID);
                        else
                            idList.AppendFormat(";{0},{1}", q.FolderID, q.MsgID);
                    }
                    q = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            try
            {
                // The path is built the same way in LoadProcessedID, and the two must stay
                // identical for the queue to survive a restart.
                String strFilename = Path.GetTempPath();
                String processedFile = @"\WLMailPlugin.bin";

                strFilename += processedFile;

                System.IO.File.WriteAllText(strFilename, idList.ToString());
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the queue from the file StoreProcessedID wrote. A missing or unreadable file
        /// lands in the outer catch and leaves the queue empty.
        /// </summary>
        private void LoadProcessedID()
        {
            try
            {
                String strFilename = Path.GetTempPath();
                String processedFile = @"\WLMailPlugin.bin";

                strFilename += processedFile;

                String str = System.IO.File.ReadAllText(strFilename);
                if (String.IsNullOrEmpty(str))
                    return;

                String[] strTok = str.Split(new Char[] { ';' });
                if (strTok == null)
                    return;

                for (int i = 0; i < strTok.Length; i++)
                {
                    // A token without a comma, or with the comma at index 0, is skipped. For
                    // "12,57;,4;3,9" only (12,57) and (3,9) are loaded.
                    int fddl = strTok[i].IndexOf(',');
                    if (fddl <= 0)
                        continue;

                    try
                    {
                        Element q = new Element();
                        string strFolderID = strTok[i].Substring(0, fddl);
                        string strMsgID = strTok[i].Substring(fddl + 1);

                        // A token with a non-numeric or out-of-range part is logged and skipped,
                        // so one bad pair does not stop the rest from loading.
                        q.MsgID = System.Convert.ToInt32(strMsgID);
                        q.FolderID = System.Convert.ToInt32(strFolderID);

                        array.Add(q);
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                    catch (FormatException e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                    catch (OverflowException e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
                strTok = null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Applies scan results. It first rebuilds the folder tree if the structure changed, then
        /// for each result splits the key on its last '-' into message and folder IDs and hands
        /// them, with the reason, to ProcessSpamEmail.
        /// </summary>
        private void onTimer2(object sender, EventArgs e)
        {
            if (bFolderChanged)
            {
                SetFolders();
                bFolderChanged = false;
            }

            Hashtable Filters = new Hashtable();

            // Get spam URIs
            GetSpamURIs(ref Filters);


            foreach (DictionaryEntry dEntry in Filters)
            {
                string strKey = (string)dEntry.Key;
                string strReason = (string)dEntry.Value;

                try
                {
                    // The split uses the last '-', so "57-12" gives message 57 and folder 12,
                    // matching the key that ProcessNewEmail writes into the .clean sidecar.
                    int fddl = strKey.LastIndexOf('-');
                    if (fddl != -1)
                    {
                        string strMsgID = strKey.Substring(0, fddl);
                        string strFolderID = strKey.Substring(fddl + 1);

                        ProcessSpamEmail(System.Convert.ToInt32(strFolderID), System.Convert.ToInt32(strMsgID), strReason);
                    }
                    else
                        Trace.WriteLine("Failed to process scanned email " + strKey + " " + strReason);
                }
                catch (ArgumentNullException E)
                {
                    Trace.WriteLine(E.Message);
                }
            }

            Filters.Clear();
            Filters = null;
        }

        /// <summary>
        /// Drains up to MAX_PROCESS_CHUNK entries from the head of the queue. An entry that returns
        /// false stays at index 0 and is tried again on the next iteration and the next tick. Purge
        /// runs only after the first tick and only when this tick processed nothing and bLastPurge
        /// is set.
        /// </summary>
        private void onTimer(object sender, EventArgs e)
        {
            // Rebuilding the tree first means ProcessNewEmail checks folders against the current
            // structure.
            if (bFolderChanged)
            {
                SetFolders();
                bFolderChanged = false;
            }

            bool bFound = false;

            // Process max of X emails at once to unblock the MUI thread
            for (int i = 0; i < MAX_PROCESS_CHUNK; ++i)
            {
                try
                {
                    if (array.Count <= 0)
                        break;

                    Element q = array[0];
                    if (q != null)
                    {
                        // Only a true result removes the head. bFound records that real work was
                        // done, which holds purging off for this tick.
                        if (ProcessNewEmail(q))
                        {
                            bFound = true;
                            array.RemoveAt(0);
                        }
                        q = null;
                    }
                }
                catch (InvalidOperationException ex)
                {
                    Trace.WriteLine(ex.Message);
                    break;
                }
            }

            // bLastPurge starts false and is set only by the quarantine-insert case in
            // ProcessDatabaseChange or by a deletion inside Purge. Purging therefore begins only
            // after a message arrives in the quarantine folder, and it continues one deletion per
            // idle tick.
            if (bPurgeRun)
            {
                if (!bFound && bLastPurge)
                    Purge();
            }
            else
            {
                // The first tick loads configuration instead of purging, so that Purge's option
                // checks use values read after startup.
                bPurgeRun = true;
                CheckConfiguration();
            }
        }

        /// <summary>
        /// Reloads configuration, then, only for action 0 with PurgeEmails equal to 1 and a nonzero
        /// quarantine ID, walks the quarantine folder and deletes the first message whose receive
        /// time plus PurgePeriod days lies before now. At most one message is deleted per call, and
        /// bLastPurge tells onTimer whether to call again.
        /// </summary>
        private void Purge()
        {
            // Purge the contect of Quarantine folder
            CheckConfiguration();

            if ((nQuarantineFolderId != 0) && (nSpamAction == 0) && (nPurgeSpam == 1))
            {
                // We have Quarantine folder ID, we purge it
                // Get Quarantine folder with Folder Manager
                PCTWLTBWrap.WLMPCTASDebugPrint("Quarantine Folder OK to purge");
                PCTWLTBWrap.WLMPCTASDebugPrintEx("Spam Action", (int)nSpamAction);
                PCTWLTBWrap.WLMPCTASDebugPrintEx("Purge Spam", (int)nPurgeSpam);

                if (nSpamAction == 0 && nPurgeSpam == 1)
                {
                    Folder quarantineFolder = folderManager.GetFolder(nQuarantineFolderId);
                    if (quarantineFolder == null)
                    {
                        PCTWLTBWrap.WLMPCTASDebugPrintEx("Cannot get folder with id", nQuarantineFolderId);
                        return;
                    }

                    try
                    {
                        int nCount;
                        nCount = quarantineFolder.GetMessageCount();
                        PCTWLTBWrap.WLMPCTASDebugPrintEx("Items to check for purge", nCount);

                        // Iterate through all messages and get each 53 property
                        Message msg = quarantineFolder.GetFirstMessage();
                        // bLastPurge is cleared before the walk. If no message qualifies it stays
                        // false and onTimer stops purging.
                        int iPurgeCount = 0;
                        bLastPurge = false;

                        for (; msg != null; )
                        {
                            try
                            {
                                int nHandle = msg.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);
                                int nStatus = 0;
                                if (nHandle > 0)
                                {
                                    // Get PT_SYSTIME from message
                                    String brirorenStringTime = msg.GetBodyProp(nHandle, tagMIMEPROPID.DALVEZA_PID_ATT_RECVTIME, out nStatus);
                                    // A status of 0 means the message has no receive time, and it
                                    // is left in place.
                                    if (nStatus != 0)
                                    {
                                        // Conver it to date
                                        int value = brirorenStringTime.IndexOf('(');
                                        // Text from the first '(' onward is cut off before
                                        // parsing. A '(' at index 0 leaves the string unchanged.
                                        if (value > 0)
                                            brirorenStringTime = brirorenStringTime.Substring(0, value);

                                        try
                                        {
                                            DateTime res = DateTime.Parse(brirorenStringTime);

                                            // Add the days
                                            res = res.AddDays((double)nPurgeSpamPeriod);

                                            // Compare with day now
                                            int iDiff = DateTime.Compare(res, DateTime.Now);

                                            // Delete the file if overdued
                                            if (iDiff < 0)
                                            {
                                                quarantineFolder.DeleteMessage(msg.GetID(), 1);
                                                iPurgeCount++;
                                                bLastPurge = true;

                                                // Leaves after the first deletion. The finally
                                                // releases msg, so the walk never continues through
                                                // a folder it has just changed.
                                                break;
                                            }
                                        }
                                        catch (ArgumentNullException e)
                                        {
                                            Trace.WriteLine(e.Message);
                                        }
                                        catch (FormatException e)
                                        {
                                            Trace.WriteLine(e.Message);
                                        }
                                    }
                                    else
                                        Trace.WriteLine("The message doesn't include time");
                                }
                                else
                                {
                                    // A message with no readable root body is deleted without any
                                    // age check.
                                    quarantineFolder.DeleteMessage(msg.GetID(), 1);
                                    iPurgeCount++;
                                    bLastPurge = true;
                                    break;
                                }

                                Marshal.ReleaseComObject(msg);
                                msg = null;
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                                Trace.WriteLine(ex.StackTrace);
                            }
                            finally
                            {
                                if (msg != null)
                                {
                                    Marshal.ReleaseComObject(msg);
                                    msg = null;
                                }
                            }

                            msg = quarantineFolder.GetNextMessage();
                        }

                        if (msg != null)
                        {
                            Marshal.ReleaseComObject(msg);
                            msg = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        Trace.WriteLine(ex.StackTrace);
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(quarantineFolder);
                        quarantineFolder = null;
                    }
                }
            }

        }

        private void wlmailApiCore_OnNewMessageInOutbox(int nMsg)
        {

        }

        /// <summary>
        /// Maps a clicked ID to its command. IDs that match no stored item, such as separators or
        /// the submenu itself, are ignored.
        /// </summary>
        private void menuItem_OnClick(int nID)
        {
            if (nID == spamMenuId)
                Spam();
            else if (nID == nonSpamMenuId)
                NonSpam();
            else if (nID == blockMenuId)
                Block();
            else if (nID == allowMenuId)
                Allow();
            else if (nID == settingMenuId)
                Setting();
            else if (nID == hideToolBarMenuId)
                HideToolBar();
            else if (nID == aboutMenuId)
                About();
        }

        private void onFolderSelectionChange(int folderID)
        {
        }

        /// <summary>
        /// On the first call only, WLMSettings(false) runs and may ask for a restart. In that case
        /// the configuration is read and the tag and quarantine ID are passed to
        /// WLMUpdateRegisterAndRestart. Configuration is then read again on every call.
        /// </summary>
        private void CheckConfiguration()
        {
            bool bRequiresRestart = false;
            if (nConfigInit++ == 0)
                bRequiresRestart = PCTWLTBWrap.WLMSettings(false);

            if (bRequiresRestart)
            {
                getConfigurationFromAlroTraAntiSpam();
                PCTWLTBWrap.WLMUpdateRegisterAndRestart(spamTag, nQuarantineFolderId);
            }
            getConfigurationFromAlroTraAntiSpam();
        }

        /// <summary>
        /// Configuration is reloaded before the enabled state is set, so a change to bLicensed
        /// takes effect on the next selection change.
        /// </summary>
        private void onMessageSelectionChange()
        {
            CheckConfiguration();
            updateEnabled();
        }

        private void brirorenBtn_OnClick()
        {
        }

        private void spamBtn_OnClick()
        {
            Spam();
        }

        private void nonSpamBtn_OnClick()
        {
            NonSpam();
        }

        private void blockBtn_OnClick()
        {
            Block();
        }

        private void allowBtn_OnClick()
        {
            Allow();
        }

        private void settingBtn_OnClick()
        {
            Setting();
        }

        /// <summary>
        /// Keeps the queue and folder flags in step with store changes. Any folder-level change
        /// sets bFolderChanged in finally, even if an exception occurs, so the tree is rebuilt on
        /// the next timer tick.
        /// </summary>
        private void ProcessDatabaseChange(tagDATABASE_TRANSACTION dt, int folderId, int objId, int newParentId)
        {
            bool bSetFolder = false;

            try
            {
                switch (dt)
                {
                    //Delete a Folder    
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_FOLDER:
                        // Remove all emails in the folder
                        for (int i = array.Count - 1; i >= 0; --i)
                        {
                            if (array[i].FolderID == folderId)
                            {
                                array.RemoveAt(i);
                            }
                        }
                        bSetFolder = true;
                        break;
                    //Move a Folder
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_MOVE_FOLDER:
                        // Set Folders
                        bSetFolder = true;
                        break;
                    //Rename a Folder
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_RENAME_FOLDER:
                        // Set Folders
                        bSetFolder = true;
                        break;
                    //add a Folder
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_FOLDER:
                        // Set Folders
                        bSetFolder = true;
                        break;
                    // New Email
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_INSERT_MESSAGE:
                        // The inbox test comes first. A message in a folder flagged as inbox is
                        // queued for scanning, and one in a sent folder is queued with Sent set
                        // for ProcessSentEmail.
                        if (rootFolder.Inbox(folderId))
                        {
                            // New email in our account
                            Element item = new Element();
                            item.FolderID = folderId;
                            item.MsgID = objId;
                            item.Sent = false;
                            array.Add(item);
                        }
                        else if (rootFolder.Send(folderId))
                        {
                            // New Email to check and train
                            Element item = new Element();
                            item.FolderID = folderId;
                            item.MsgID = objId;
                            item.Sent = true;
                            array.Add(item);
                        }
                        else if (folderId == nQuarantineFolderId)
                        {
                            // We moved email from Quarantine folder, and we might be able to purge now
                            // Probably an email with spam tag was restored by the user 
                            bLastPurge = true;
                        }
                        break;
                    // Delete an Email
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_DELETE_MESSAGE:
                        // Remove email from array if exist
                        for (int i = 0; i < array.Count; ++i)
                        {
                            if (array[i].FolderID == folderId && array[i].MsgID == objId)
                            {
                                array.RemoveAt(i);
                                break;
                            }
                        }
                        break;
                    // Update an Email
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_UNREAD_MESSAGE:

                        break;
                    // Update an Email
                    case tagDATABASE_TRANSACTION.DALVEZA_TR_READ_MESSAGE:
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            finally
            {
                if (bSetFolder)
                    bFolderChanged = true;
            }
        }

        private void OnDatabaseChange(tagDATABASE_TRANSACTION dt, int folderId, int objId, int newParentId)
        {
            ProcessDatabaseChange(dt, folderId, objId, newParentId);
        }

        private void ShowMsgBox(string text)
        {
            MessageBox.Show(text, "WLMailApi", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// GetFirstSelectedMessageID returns a negative value when nothing is selected.
        /// </summary>
        private bool getSelection()
        {
            int msgId = wlmailApiCore.GetFirstSelectedMessageID();

            return msgId >= 0;
        }

        /// <summary>
        /// Block and Allow need only a selection. Spam and Not spam also need bLicensed. The
        /// Settings entries are never disabled here.
        /// </summary>
        private void updateEnabled()
        {
            if (getSelection())
            {
                spamMenu.SetEnabled(bLicensed ? 1 : 0);
                nonSpamMenu.SetEnabled(bLicensed ? 1 : 0);
                allowMenu.SetEnabled(1);
                blockMenu.SetEnabled(1); 
                spamBtn.SetEnabled(bLicensed ? 1 : 0);
                nonSpamBtn.SetEnabled(bLicensed ? 1 : 0);
                allowBtn.SetEnabled(1);
                blockBtn.SetEnabled(1); 
            }
            else
            {
                spamMenu.SetEnabled(0);
                nonSpamMenu.SetEnabled(0);
                allowMenu.SetEnabled(0);
                blockMenu.SetEnabled(0);
                spamBtn.SetEnabled(0);
                nonSpamBtn.SetEnabled(0);
                allowBtn.SetEnabled(0);
                blockBtn.SetEnabled(0);
            }
        }

        /// <summary>
        /// Sends the ';'-separated path list to the back end, which returns the default folder path
        /// into a buffer of 260 characters. rootFolder is rebuilt as a side effect of
        /// GetAllFolders.
        /// </summary>
        private void SetFolders()
        {
            string allFolders = GetAllFolders();
            StringBuilder strFolder = new StringBuilder(260);
			PCTWLTBWrap.WLMSetForders(allFolders, strFolder, 260);
			strDefaultFolder = strFolder.ToString();
            strFolder = null;
        }

        /// <summary>
        /// Starts from the store's first folder and replaces rootFolder with a fresh tree, so any
        /// WLMFolder reference taken from the old tree becomes stale.
        /// </summary>
        private string GetAllFolders()
        {
            Folder folder = folderManager.GetFirstFolder();
            string strInitList = "";
            string strFolder = "";
            rootFolder = null;
            rootFolder = new WLMFolder();

            strInitList = GetAllFolders(strInitList, strFolder, folder, ref rootFolder);

            Marshal.ReleaseComObject(folder);
            folder = null;

            return strInitList;
        }

        /// <summary>
        /// Names the root node but leaves it out of the path list. Its children are walked with an
        /// empty prefix, so paths are relative to the root: a child "Inbox" with a child "Old"
        /// gives "Inbox;Inbox\Old". A null or nameless root returns the list unchanged.
        /// </summary>
        private string GetAllFolders(string strFolderList, string strFolder, Folder folder, ref WLMFolder fParent)
        {
            if (folder == null || String.IsNullOrEmpty(folder.GetName()))
                return strFolderList;


            // Include children
            fParent.FolderName = folder.GetName();
            fParent.FolderID = folder.GetID();

            // Each child is added to the tree after its own subtree is built, and its COM
            // reference is released once the recursion returns.
            for (Folder fFolder = folder.GetFirstChild(); fFolder != null; fFolder = null, fFolder = folder.GetNextChild())
            {
                WLMFolder fChild = new WLMFolder();
                strFolderList = GetFolders(strFolderList, strFolder, fFolder, ref fChild);

                fParent.AddSubFolder(fChild);

                Marshal.ReleaseComObject(fFolder);
            }


            return strFolderList;
        }

        /// <summary>
        /// Pre-order walk. It appends this folder's backslash path to the ';' list, fills the
        /// node's name, ID and sent or inbox flags that rootFolder.Send and Inbox rely on, then
        /// recurses into children with this path as their prefix. A nameless folder returns early,
        /// so neither it nor its subtree appears, although the caller still attaches an empty node.
        /// </summary>
        private string GetFolders(string strFolderList, string strFolder, Folder folder, ref WLMFolder fParent)
        {
            if (folder == null || folder.GetName() == null || folder.GetName().Equals(String.Empty))
            {
                return strFolderList;
            }

            StringBuilder strBuilder = new StringBuilder();
            try
            {
                // The prefix is empty only for a direct child of the root, which gets no leading
                // backslash.
                if (strFolder.Equals(String.Empty))
                {
                    strBuilder.Append(folder.GetName());
                }
                else
                {
                    strBuilder.AppendFormat("{0}\\{1}", strFolder, folder.GetName());
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                Trace.WriteLine(e.Message);
            }
            catch (ArgumentNullException e)
            {
                Trace.WriteLine(e.Message);
            }
            catch (FormatException e)
            {
                Trace.WriteLine(e.Message);
            }

            string strCurrentFolder = strBuilder.ToString();

            strBuilder = null;

            // The first path starts the list and later ones are appended after ';', so the list
            // has no leading separator.
            if (strFolderList.Equals(String.Empty))
            {
                strFolderList = strCurrentFolder;
            }
            else
            {
                try
                {
                    StringBuilder newBuilder = new StringBuilder();
                    newBuilder.AppendFormat("{0};{1}", strFolderList, strCurrentFolder);
                    strFolderList = newBuilder.ToString();

                    newBuilder = null;

                }
                catch (ArgumentOutOfRangeException e)
                {
                    Trace.WriteLine(e.Message);
                }
                catch (ArgumentNullException e)
                {
                    Trace.WriteLine(e.Message);
                }
                catch (FormatException e)
                {
                    Trace.WriteLine(e.Message);
                }
            }

            if (folder != null)
            {
                fParent.FolderName = folder.GetName();
                fParent.FolderID = folder.GetID();
                fParent.IsSend = folder.IsSent() != 0;
                fParent.IsInbox = folder.IsInbox() != 0;

                for (Folder fFolder = folder.GetFirstChild(); fFolder != null; fFolder = null, fFolder = folder.GetNextChild())
                {
                    WLMFolder fChild = new WLMFolder();
                    strFolderList = GetFolders(strFolderList, strCurrentFolder, fFolder, ref fChild);

                    fParent.AddSubFolder(fChild);

                    Marshal.ReleaseComObject(fFolder);
                }
            }
            return strFolderList;
        }

        /// <summary>
        /// Resolves a backslash path relative to the root, such as "Spam\Old", to a folder ID by
        /// walking rootFolder one segment at a time. With bCreate set, missing segments are created
        /// under the current node and added to the tree. It returns the last segment's ID, or 0 for
        /// an empty path, a missing tree, a missing segment without bCreate, or a failed creation.
        /// </summary>
        private int GetFolderIDFromString(string strFolder, bool bCreate)
        {
            if (String.IsNullOrEmpty(strFolder))
                return 0;

            if (this.rootFolder == null)
                return 0;

            strFolder = strFolder.Trim();

            int nFolderID = 0;
            // The trailing backslash makes every segment, the last included, end at a delimiter.
            // "Spam\Old" becomes "Spam\Old\" with segments "Spam" and "Old".
            if (!strFolder.EndsWith("\\"))
            {
                strFolder += "\\";
            }

            int nFolderDelimiterPos;
            int beginIndex = 0;
            nFolderDelimiterPos = strFolder.IndexOf('\\', beginIndex);

            WLMFolder fParent = rootFolder;
            while (nFolderDelimiterPos != -1)
            {
                String strSubFolder = strFolder.Substring(beginIndex, nFolderDelimiterPos - beginIndex);
                // When a match is found, FindSubFolder moves fParent to the matching child through
                // the ref argument, so the next segment is searched one level deeper.
                bool bSubFolder = fParent.FindSubFolder(strSubFolder, ref fParent);
                if (bSubFolder)
                {
                    nFolderID = fParent.FolderID;
                }
                else
                {
                    // Create the new folder
                    if (bCreate)
                    {
                        Folder folder = folderManager.GetFolder(fParent.FolderID);
                        if (folder != null)
                        {
                            try
                            {
                                // Create subfolder and get its ID
                                int nFolderID2 = folder.CreateFolder(strSubFolder);
                                // CreateFolder returns -1 on failure. Otherwise the new node
                                // becomes the parent for the remaining segments, so later missing
                                // segments are created beneath it.
                                if (nFolderID2 != -1)
                                {
                                    WLMFolder fChild = new WLMFolder();
                                    fChild.FolderID = nFolderID2;
                                    fChild.FolderName = strSubFolder;

                                    fParent.AddSubFolder(fChild);

                                    fParent = fChild;
                                    nFolderID = nFolderID2;

                                    Marshal.ReleaseComObject(folder);
                                    folder = null;
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(folder);
                                    folder = null;

                                    Trace.WriteLine("Failed to create folder " + strSubFolder);
                                    return 0;
                                }
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                                Trace.WriteLine(ex.StackTrace);
                                return 0;
                            }
                            finally
                            {
                                if (folder != null)
                                {
                                    Marshal.ReleaseComObject(folder);
                                    folder = null;
                                }
                            }
                        }
                        else
                            return 0;
                    }
                    else
                        return 0;
                }

                beginIndex = nFolderDelimiterPos + 1;
                nFolderDelimiterPos = strFolder.IndexOf('\\', beginIndex);
            }

            return nFolderID;
        }

        /// <summary>
        /// Decides whether training should also move messages. Marking spam moves only under action
        /// 0 or 1 and only from a folder other than quarantine. Marking not spam moves only out of
        /// the quarantine folder. Under action 2, for example, marking spam never moves anything.
        /// </summary>
        private bool CheckMove(int nFolderId, bool bSpam)
        {
            bool bRet = false;

            if (bSpam)
            {
                if ((this.nSpamAction == 0 || this.nSpamAction == 1) && nFolderId != nQuarantineFolderId)
                    bRet = true;
            }
            else
            {
                if (nFolderId == nQuarantineFolderId)
                    bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Saves each queued message as file1.bak, file2.bak and so on in strDirectory while a
        /// progress dialog advances. When bMove is set it also relocates the message. In finally
        /// the back end is told to train on the files saved so far, with nIndex as their count and
        /// bBlock choosing spam or clean.
        /// </summary>
        private void StoreSelectedEmails(string strDirectory, bool bBlock, bool bMove, ref Queue tmpQueue)
        {
            int folderID = wlmailApiCore.GetSelectedFolderID();

            // A negative folder ID is only logged. The following GetFolder call still receives it.
            if (folderID < 0)
                Trace.WriteLine("Cannot get Selected folder id");

            int messageId = 0;
            Folder folder = folderManager.GetFolder(folderID);

            int nIndex = 0;
            PCTWLTBWrap.WLMStartProgressDlg((uint)tmpQueue.Count);

            try
            {
                while (tmpQueue.Count > 0)
                {
                    messageId = (int)tmpQueue.Dequeue();

                    Message msgClon = null;
                    Message message = folder.GetMessage(messageId);
                    if (message == null)
                    {
                        PCTWLTBWrap.WLMPCTASDebugPrintEx("Cannot get message ", messageId);
                        // A message that can't be opened ends the whole loop. Remaining queued
                        // messages are neither saved nor moved, but training still runs on those
                        // already saved.
                        break;
                    }

                    try
                    {
                        // nIndex is incremented before formatting, so numbering starts at 1 and
                        // ends equal to the number of files written.
                        String fileName = String.Format("{0}\\file{1}.bak", strDirectory, ++nIndex);

                        PCTWLTBWrap.WLMSetProgressPos((uint) nIndex);

                        // Reset content
                        message.GetContentReset();

                        // GetContentReset is called first so the save starts from the beginning of
                        // the message content.
                        message.SaveAsFile(fileName);

                        if (bMove)
                        {
                            // Spam goes to quarantine with the tag added, using the same before or
                            // after layout as MoveSpamEmail but never the reason. Not spam goes to
                            // the safe-senders folder with the tag stripped and the plugin header
                            // added.
                            if (bBlock)
                            {
                                // Move it into Quarantine Folder
                                if (nQuarantineFolderId != 0)
                                {
                                    String strNewSubject = "";
                                    bool bTagSubjectBefore = PCTWLTBWrap.WLMGetNumOption("TagSubjectBefore") != 0;

                                    try
                                    {
                                        if (bTagSubjectBefore)
                                            strNewSubject = String.Format("{0} {1}", spamTag, message.GetSubject());
                                        else
                                            strNewSubject = String.Format("{0} {1}", message.GetSubject(), spamTag);
                                    }
                                    catch (ArgumentNullException e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }
                                    catch (FormatException e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }

                                    // Moving is done by cloning into the target folder, committing
                                    // the new subject, and then deleting the original. If the
                                    // clone, body handle or commit fails, the original stays where
                                    // it is.
                                    msgClon = message.Clone(nQuarantineFolderId);

                                    if (msgClon != null)
                                    {
                                        int nBodyHandle = msgClon.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);
                                        if (nBodyHandle > 0)
                                        {
                                            msgClon.SetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_SUBJECT, strNewSubject);
                                            if (msgClon.Commit() == 0)
                                                Trace.WriteLine("Commit message failed " + messageId);
                                            else
                                            {
                                                Marshal.ReleaseComObject(message);
                                                message = null;

                                                folder.DeleteMessage(messageId, 1);
                                            }
                                        }
                                        else
                                        {
                                            Marshal.ReleaseComObject(message);
                                            message = null;
                                            Trace.WriteLine("Cannot get body handle for message " + msgClon.GetID());
                                        }

                                        Marshal.ReleaseComObject(msgClon);
                                        msgClon = null;
                                    }
                                    else
                                    {
                                        Trace.WriteLine("Cannot clone message " + message.GetID());
                                        Marshal.ReleaseComObject(message);
                                        message = null;
                                    }
                                }
                                else
                                {
                                    Marshal.ReleaseComObject(message);
                                    message = null;
                                    Trace.WriteLine("nQuaratinedFolderId is zero, cannot move email message");
                                }

                            }
                            else
                            {
                                // Copy it into safe folder and remark the subject

                                if (String.IsNullOrEmpty(spamTag) == true)
                                {
                                    // Get the spam tag
                                    getConfigurationFromAlroTraAntiSpam();
                                }

                                int nFolderQuery = 0;
                                StringBuilder strBuilder = new StringBuilder(260);
                                PCTWLTBWrap.WLMLoadInternationalString(214, strBuilder, 260);
                                // The safe-senders path is the default folder path plus a
                                // localized name. It is resolved with bCreate false, so a missing
                                // folder gives ID 0.
                                string strSafeSenders = strDefaultFolder + "\\" + strBuilder.ToString();

                                strBuilder = null;

                                int nFolderId = GetFolderIDFromString(strSafeSenders, false);

                                // Try to get spam tag in subject
                                if (String.IsNullOrEmpty(spamTag) == false)
                                {
                                    String strChangedSubject = null; 
                                    
                                    try 
                                    {
                                        strChangedSubject = message.GetSubject();
                                    
                                        // Removes every occurrence of the tag, last first, and
                                        // after each removal drops one leading space. With tag
                                        // "T", "T Hi" becomes "Hi", while "Hi T" becomes "Hi "
                                        // because trailing spaces are kept. The empty-tag guard
                                        // above is needed because an empty tag would always be
                                        // found and this loop would not end.
                                        while (nFolderQuery != -1)
                                        {
                                            nFolderQuery = strChangedSubject.LastIndexOf(spamTag);
                                            if (nFolderQuery != -1)
                                            {
                                                strChangedSubject = strChangedSubject.Remove(nFolderQuery, spamTag.Length);
                                                if (strChangedSubject.StartsWith(" "))
                                                    strChangedSubject = strChangedSubject.Remove(0, 1);
                                            }
                                        }
                                    }
                                    catch (ArgumentNullException e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }
                                    catch (ArgumentOutOfRangeException e)
                                    {
                                        Trace.WriteLine(e.Message);
                                    }
                                    catch (Exception e)
                                    {
                                        Trace.WriteLine(e.Message);
                                        Trace.WriteLine(e.StackTrace);
                                    }

                                    msgClon = message.Clone(nFolderId);
                                    if (msgClon == null)
                                    {
                                        Trace.WriteLine("Failed to clone message " + message.GetID());
                                        Marshal.ReleaseComObject(message);
                                        message = null;
                                    }
                                    else
                                    {
                                        int nBodyHandle = msgClon.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);
                                        if (nBodyHandle > 0)
                                        {
                                            msgClon.SetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_SUBJECT, strChangedSubject);

                                            try
                                            {
                                                // Marks the moved copy with the plugin's X- header
                                                // set to "1". ProcessNewEmail then skips scanning it
                                                // and only checks its subject for the tag.
                                                string strHeaderName = String.Format("X-{0}", UniqueId);
                                                msgClon.SetBodyPropByName(nBodyHandle, strHeaderName, "1");
                                            }
                                            catch (ArgumentNullException e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }
                                            catch (FormatException e)
                                            {
                                                Trace.WriteLine(e.Message);
                                            }

                                            // The original is deleted only after the clone
                                            // commits. On failure both copies' references are
                                            // released and the original stays in place.
                                            if (msgClon.Commit() == 0)
                                                Trace.WriteLine("Commit message failed " + messageId);
                                            else
                                            {
                                                Marshal.ReleaseComObject(message);
                                                message = null;

                                                folder.DeleteMessage(messageId, 1);
                                            }
                                        }
                                        else
                                        {
                                            Marshal.ReleaseComObject(message);
                                            message = null;
                                            Trace.WriteLine("Cannot get body handle for message " + msgClon.GetID());
                                        }

                                        Marshal.ReleaseComObject(msgClon);
                                        msgClon = null;
                                    }
                                }
                                else
                                {
                                    if (message != null)
                                    {
                                        Marshal.ReleaseComObject(message);
                                        message = null;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Marshal.ReleaseComObject(message);
                            message = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                        Trace.WriteLine(e.StackTrace);
                    }
                    finally
                    {
                        if (message != null)
                        {
                            Marshal.ReleaseComObject(message);
                            message = null;
                        }

                        if (msgClon != null)
                        {
                            Marshal.ReleaseComObject(msgClon);
                            msgClon = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
            }
            finally
            {
                Marshal.ReleaseComObject(folder);
                folder = null;
                
                PCTWLTBWrap.WLMStopProgressDlg();

                // Notify Backend that training is ready
                PCTWLTBWrap.WLMTrainFiles(strDirectory, nIndex, bBlock);
            }
        }

        /// <summary>
        /// Collects the sender of every selected message in the selected folder, adds them to the
        /// block or allow list, and for Spam or Not spam also saves and possibly moves those
        /// messages for training. Senders are joined with a leading ';', so senders a and b give
        /// ";a;b".
        /// </summary>
        private void GetSelectedSenders(string SenderList, bool bBlock, bool bTraining)
        {
            // Get selected folder ID
            int folderID = wlmailApiCore.GetSelectedFolderID();

            // Get first selected message
            int messageId = wlmailApiCore.GetFirstSelectedMessageID();
            Folder folder = folderManager.GetFolder(folderID);

            Queue tmpQueue = new Queue();

            StringBuilder strSenderList = new StringBuilder();

            Message message;
            try
            {
                // The selection is walked with GetFirst and GetNextSelectedMessageID until -1.
                // Every message that opens is queued, even when its sender can't be read, so
                // training covers the whole selection.
                while (messageId != -1)
                {
                    message = folder.GetMessage(messageId);

                    if (message != null)
                    {
                        // Enqueue the messageId
                        tmpQueue.Enqueue(messageId);

                        int nBodyHandle = message.GetBodyHandle(0, tagBODYLOCATION.DALVEZA_IBL_ROOT);

                        // Get the message sender
                        if (nBodyHandle > 0)
                        {
                            int nStatus = 0;
                            String strSender = message.GetBodyProp(nBodyHandle, tagMIMEPROPID.DALVEZA_PID_HDR_FROM, out nStatus);

                            if (nStatus != 0)
                                strSenderList.AppendFormat(";{0}", strSender.Trim());
                            else
                                Trace.WriteLine("Cannot get sender for message " + messageId);

                        }
                        else
                        {
                            Trace.WriteLine("Cannot get message body handle " + messageId);
                        }
                        Marshal.ReleaseComObject(message);
                    }
                    else
                    {
                        Trace.WriteLine("Cannot get message " + messageId);
                    }

                    message = null;

                    // Get next
                    messageId = wlmailApiCore.GetNextSelectedMessageID();
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
            }
            finally
            {
                Marshal.ReleaseComObject(folder);
                folder = null;

                // The sender list must be complete before WLMAddSendersToList, which runs right
                // after this block.
                SenderList += strSenderList.ToString();
                strSenderList = null;
            }

            bool bMove = false;

            // Plain Block and Allow never move messages. Only training calls CheckMove.
            if (bTraining)
                bMove = CheckMove(folderID, bBlock);

            int status = PCTWLTBWrap.WLMAddSendersToList(SenderList, bBlock, bTraining, bMove);

            // A status of -1 from the back end cancels the training step, and no files are saved
            // or moved.
            if (status != -1)
            {
                if (bTraining)
                {
                    // Get temp directory
                    StringBuilder strBuilder = new StringBuilder(260);
                    PCTWLTBWrap.WLMGetStringValue("TempDirectory", strBuilder, 260);

                    StoreSelectedEmails(strBuilder.ToString(), bBlock, bMove, ref tmpQueue);

                    strBuilder = null;
                }
            }

            tmpQueue = null;
        }

        /// <summary>
        /// Reloads all back-end options into fields. The quarantine destination depends on the spam
        /// action. Action 0 resolves the configured path, creating any missing folders, while
        /// action 1 uses the default account's deleted folder, or 0 when there is no account or
        /// folder. Any other action sets 0.
        /// </summary>
        private void getConfigurationFromAlroTraAntiSpam()
        {
            StringBuilder strBuilder = new StringBuilder(BRIROREN_INT_STR_LENGTH);

            // One buffer is reused for every string option, and each value is copied out before
            // the next read.
            PCTWLTBWrap.WLMGetStringValue("SpamTag", strBuilder, BRIROREN_INT_STR_LENGTH);
            spamTag = strBuilder.ToString();

            PCTWLTBWrap.WLMGetStringValue("QuarantineFolder", strBuilder, BRIROREN_INT_STR_LENGTH);
            quarantineFolder = strBuilder.ToString();

            nSpamAction = PCTWLTBWrap.WLMGetNumOption("MoveSpam");
            if (nSpamAction == 0)
            {
                nQuarantineFolderId = GetFolderIDFromString(quarantineFolder, true);
            }
            else if (nSpamAction == 1)
            {
                nQuarantineFolderId = 0;
                MailAccount defaultAccount = accountManager.GetDefaultAccount();
                if (defaultAccount != null)
                {
                    Folder fldr = folderManager.GetDeletedFolder(defaultAccount.GetAccountId());
                    if (fldr != null)
                    {
                        nQuarantineFolderId = fldr.GetID();
                        Marshal.ReleaseComObject(fldr);
                        fldr = null;
                    }

                    Marshal.ReleaseComObject(defaultAccount);
                    defaultAccount = null;
                }
            }
            else
            {
                nQuarantineFolderId = 0;
            }


            // Test log
            StringBuilder logBuilder = new StringBuilder();
            logBuilder.AppendFormat("Quarantine folder {0} is: {1}", quarantineFolder, nQuarantineFolderId);
            logBuilder = null;


            // These options control purging, whether sent mail is trained as clean, and whether
            // sent recipients are allowed, and they are used the next time each feature runs.
            nPurgeSpam = PCTWLTBWrap.WLMGetNumOption("PurgeEmails");
            nPurgeSpamPeriod = PCTWLTBWrap.WLMGetNumOption("PurgePeriod");
            bTrainSentEmailsAsClean = (PCTWLTBWrap.WLMGetNumOption("TrainSentAsClean") != 0);
            bStoreSentRecipientsToAllow = (PCTWLTBWrap.WLMGetNumOption("StoreSentRecipients") != 0);

            PCTWLTBWrap.WLMGetStringValue("UniqueId", strBuilder, BRIROREN_INT_STR_LENGTH);
            UniqueId = strBuilder.ToString();

            strBuilder = null;

            // bLicensed gates only the Spam and Not spam commands in updateEnabled.
            bLicensed = (PCTWLTBWrap.WLMGetNumOption("Licensed") != 0);
        }

        private void About()
        {
            PCTWLTBWrap.WLMAbout();
        }

        /// <summary>
        /// Blocks the senders and trains the selected messages as spam, moving them when CheckMove
        /// allows.
        /// </summary>
        private void Spam()
        {
            Trace.WriteLine("Spam Begin");
            string SenderList = "";
            GetSelectedSenders(SenderList, true, true);
        }

        /// <summary>
        /// Allows the senders and trains the selected messages as clean, moving them out of
        /// quarantine when CheckMove allows.
        /// </summary>
        private void NonSpam()
        {
            string SenderList = "";
            GetSelectedSenders(SenderList, false, true);
        }

        /// <summary>
        /// Adds the senders to the block list only, with no training and no move.
        /// </summary>
        private void Block()
        {
            string SenderList = "";
            GetSelectedSenders(SenderList, true, false);
        }

        /// <summary>
        /// Adds the senders to the allow list only, with no training and no move.
        /// </summary>
        private void Allow()
        {
            string SenderList = "";
            GetSelectedSenders(SenderList, false, false);
        }

        /// <summary>
        /// Sends the current folder list to the back end before opening settings with
        /// WLMSettings(true). It then reloads configuration, so a changed quarantine path is
        /// resolved, and passes the new tag and folder ID on if a restart is requested.
        /// </summary>
        private void Setting()
        {
            SetFolders();

            bool bRequiresRestart = PCTWLTBWrap.WLMSettings(true);
            getConfigurationFromAlroTraAntiSpam();
            Trace.WriteLine("bRequiresRestart is " + bRequiresRestart);
            if (bRequiresRestart)
            {
                PCTWLTBWrap.WLMUpdateRegisterAndRestart(spamTag, nQuarantineFolderId);
            }
        }

        /// <summary>
        /// Toggles visibility and keeps the toolbar, the menu checkmark and the stored
        /// "HideToolBar" option in step. OnInit reads that option back on the next start.
        /// </summary>
        private void HideToolBar()
        {
            
            bHideToolbar = !bHideToolbar;
            brirorenToolbar.SetShown(bHideToolbar ? 0 : 1);
            hideToolBarMenu.SetChecked(bHideToolbar ? 1 : 0);
            PCTWLTBWrap.WLMSetNumOption("HideToolBar", bHideToolbar ? 1 : 0);
        }
    }
}
