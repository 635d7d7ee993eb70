// Stand-in for the plug-in's backend: its state (options, sender lists, training counts, kept in
// one plain settings file in Backend.DataFolder) and its filter (sender lists, then a naive-Bayes
// score over the word tokens learnt from training).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WLMailToolbarStub
{
    internal static class Engine
    {
        internal const int InboxStringId = 214;
        internal const int FilterStringId = 223;

        // Numeric options and their defaults. "Licensed" is deliberately absent: it always reads 0
        // and can be neither set nor loaded.
        internal static readonly Dictionary<string, int> NumDefaults = new Dictionary<string, int>
        {
            { "MoveSpam", 0 },              // 0 quarantine folder, 1 Deleted folder, 2 tag only
            { "TagSubjectBefore", 1 },
            { "SpamReasonInTag", 0 },
            { "PurgeEmails", 0 },
            { "PurgePeriod", 30 },          // days
            { "TrainSentAsClean", 1 },
            { "StoreSentRecipients", 1 },
            { "HideToolBar", 0 },
        };

        internal static readonly string[] StringNames = { "SpamTag", "QuarantineFolder", "UniqueId", "TempDirectory" };

        // A message scores as spam above this probability.
        const double SpamThreshold = 0.9;

        static readonly Regex TokenPattern = new Regex(@"[\p{L}\p{N}]{3,40}");
        static readonly Regex TagPattern = new Regex(@"<[^>]*>");

        static bool loaded;
        static readonly Dictionary<string, string> options = new Dictionary<string, string>();
        static readonly Dictionary<string, string> registered = new Dictionary<string, string>();
        internal static readonly HashSet<string> Blocked = new HashSet<string>();
        internal static readonly HashSet<string> Allowed = new HashSet<string>();
        // Index 0 clean, 1 spam: messages learnt, and per token the number of those messages
        // holding it.
        internal static readonly int[] Messages = new int[2];
        static readonly Dictionary<string, int>[] tokens = { new Dictionary<string, int>(), new Dictionary<string, int>() };

        // The folder path whose child is the inbox, from the last WLMSetForders.
        static string defaultFolder = "";
        static FileStream filterLock;

        static string SettingsFile
        {
            get { return Path.Combine(Backend.DataFolder, "WLMailToolbar.ini"); }
        }

        internal static string FilterDir
        {
            get { return Path.Combine(Path.Combine(Path.GetTempPath(), "SMFilter"), LoadString(FilterStringId)); }
        }

        internal static void Ensure()
        {
            if (!loaded)
                Load();
        }

        internal static void Unload()
        {
            loaded = false;
        }

        internal static void Load()
        {
            options.Clear();
            registered.Clear();
            Blocked.Clear();
            Allowed.Clear();
            Messages[0] = Messages[1] = 0;
            tokens[0].Clear();
            tokens[1].Clear();

            string section = "";
            if (File.Exists(SettingsFile))
            {
                foreach (string raw in File.ReadAllLines(SettingsFile))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = line.Substring(1, line.Length - 2);
                        continue;
                    }

                    int eq = line.IndexOf('=');
                    string key = eq < 0 ? line : line.Substring(0, eq);
                    string value = eq < 0 ? "" : line.Substring(eq + 1);
                    int count;
                    int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out count);

                    switch (section)
                    {
                        case "Options":
                            if (NumDefaults.ContainsKey(key) || StringNames.Contains(key))
                                options[key] = value;
                            break;
                        case "Registered": registered[key] = value; break;
                        case "Block": Blocked.Add(line); break;
                        case "Allow": Allowed.Add(line); break;
                        case "Training": Messages[key == "SpamMessages" ? 1 : 0] = count; break;
                        case "CleanTokens": tokens[0][key] = count; break;
                        case "SpamTokens": tokens[1][key] = count; break;
                    }
                }
            }
            loaded = true;

            // The id names the header that marks filtered mail, so it is made once and kept.
            if (!options.ContainsKey("UniqueId"))
            {
                options["UniqueId"] = "SMF" + Guid.NewGuid().ToString("N").Substring(0, 12);
                Save();
            }
        }

        internal static void Save()
        {
            if (!loaded)
                return;

            var text = new StringBuilder("# Stand-in for the plug-in's backend: its settings file.\n");
            AppendSection(text, "Options", options.Select(p => p.Key + "=" + p.Value));
            AppendSection(text, "Registered", registered.Select(p => p.Key + "=" + p.Value));
            AppendSection(text, "Block", Blocked);
            AppendSection(text, "Allow", Allowed);
            AppendSection(text, "Training", new[] { "CleanMessages=" + Messages[0], "SpamMessages=" + Messages[1] });
            AppendSection(text, "CleanTokens", tokens[0].Select(p => p.Key + "=" + p.Value));
            AppendSection(text, "SpamTokens", tokens[1].Select(p => p.Key + "=" + p.Value));
            File.WriteAllText(SettingsFile, text.ToString());
        }

        static void AppendSection(StringBuilder text, string name, IEnumerable<string> lines)
        {
            text.Append('[').Append(name).Append("]\n");
            foreach (string line in lines)
                text.Append(line).Append('\n');
        }

        internal static void Uninitialize()
        {
            Save();
            UnlockFilterDir();
            loaded = false;
        }

        internal static string GetString(string name)
        {
            Ensure();
            string value;
            if (options.TryGetValue(name, out value))
                return value;

            switch (name)
            {
                case "SpamTag": return "[SPAM]";
                case "QuarantineFolder": return defaultFolder.Length == 0 ? "Quarantine" : defaultFolder + "\\Quarantine";
                case "TempDirectory":
                    string dir = Path.Combine(Backend.DataFolder, "Temp");
                    Directory.CreateDirectory(dir);
                    return dir;
            }
            return "";
        }

        /// <summary>Sets a known option without saving; false for any other name.</summary>
        internal static bool Set(string name, string value)
        {
            Ensure();
            if (!NumDefaults.ContainsKey(name) && !StringNames.Contains(name))
                return false;
            options[name] = value;
            return true;
        }

        internal static int GetNum(string name)
        {
            Ensure();
            int value;
            if (!NumDefaults.TryGetValue(name, out value))
                return 0;

            string text;
            if (options.TryGetValue(name, out text))
                int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        internal static void SetNum(string name, int value)
        {
            if (!NumDefaults.ContainsKey(name) || !Set(name, value.ToString(CultureInfo.InvariantCulture)))
            {
                Trace.WriteLine("WLMailToolbar stand-in: option not settable: " + name);
                return;
            }
            Save();
        }

        internal static string LoadString(int id)
        {
            switch (id)
            {
                case InboxStringId: return "Inbox";
                case FilterStringId: return "Incoming";
            }
            return "";
        }

        /// <summary>
        /// Takes the plug-in's ';'-separated folder paths and answers the default folder: the path
        /// whose child is the inbox (string 214), or "" when there is none.
        /// </summary>
        internal static string SetFolders(string list)
        {
            string inbox = LoadString(InboxStringId);
            defaultFolder = "";
            foreach (string path in (list ?? "").Split(';').Select(p => p.Trim()))
            {
                int k = path.LastIndexOf('\\');
                if (k > 0 && string.Equals(path.Substring(k + 1), inbox, StringComparison.OrdinalIgnoreCase))
                {
                    defaultFolder = path.Substring(0, k);
                    break;
                }
            }
            return defaultFolder;
        }

        /// <summary>
        /// A restart is needed when the options no longer match what was last registered with
        /// WLMUpdateRegisterAndRestart (nothing registered yet needs none).
        /// </summary>
        internal static bool NeedsRestart()
        {
            string tag, folder;
            if (!registered.TryGetValue("SpamTag", out tag) || !registered.TryGetValue("QuarantineFolder", out folder))
                return false;
            return tag != GetString("SpamTag") || folder != GetString("QuarantineFolder");
        }

        internal static void RecordRegistration(string tag, int folderId)
        {
            Ensure();
            registered["SpamTag"] = tag ?? "";
            registered["QuarantineFolder"] = GetString("QuarantineFolder");
            registered["QuarantineFolderId"] = folderId.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        /// <summary>"Name &lt;Addr&gt;" or "addr" to the lower-case address.</summary>
        internal static string Address(string sender)
        {
            string s = sender.Trim();
            int lt = s.LastIndexOf('<'), gt = s.LastIndexOf('>');
            if (lt >= 0 && gt > lt)
                s = s.Substring(lt + 1, gt - lt - 1).Trim();
            return s.ToLowerInvariant();
        }

        static int AddToList(IEnumerable<string> senders, bool block)
        {
            Ensure();
            int added = 0;
            foreach (string address in senders.Select(Address).Where(a => a.Length > 0))
            {
                (block ? Allowed : Blocked).Remove(address);
                if ((block ? Blocked : Allowed).Add(address))
                    added++;
            }
            Save();
            return added;
        }

        /// <summary>Answers the number of senders newly added, or -1 when the list held none.</summary>
        internal static int AddSenders(string senders, bool block)
        {
            string[] list = (senders ?? "").Split(';').Where(s => s.Trim().Length > 0).ToArray();
            if (list.Length == 0)
                return -1;
            return AddToList(list, block);
        }

        internal static void AddRecipientsToAllow(string recipients)
        {
            AddToList((recipients ?? "").Split(';', ',').Where(r => r.Contains("@")), false);
        }

        static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        /// <summary>A simple header read: the From: address and the text of subject and body.</summary>
        internal static void Parse(string raw, out string from, out string text)
        {
            string[] lines = raw.Replace("\r\n", "\n").Split('\n');
            string subject = "";
            from = "";
            int i = 0;
            for (; i < lines.Length && lines[i].Length > 0; i++)
            {
                string header = lines[i];
                // Folded headers continue on lines starting with white space.
                while (i + 1 < lines.Length && lines[i + 1].Length > 0 && char.IsWhiteSpace(lines[i + 1][0]))
                    header += " " + lines[++i].Trim();

                if (header.StartsWith("From:", StringComparison.OrdinalIgnoreCase))
                    from = Address(header.Substring(5));
                else if (header.StartsWith("Subject:", StringComparison.OrdinalIgnoreCase))
                    subject = header.Substring(8);
            }
            text = subject + "\n" + string.Join("\n", lines.Skip(i));
        }

        static HashSet<string> Tokens(string text)
        {
            var set = new HashSet<string>();
            foreach (Match m in TokenPattern.Matches(TagPattern.Replace(text, " ")))
                set.Add(m.Value.ToLowerInvariant());
            return set;
        }

        static void Learn(string raw, bool spam)
        {
            string from, text;
            Parse(raw, out from, out text);
            int c = spam ? 1 : 0;
            foreach (string token in Tokens(text))
            {
                int n;
                tokens[c].TryGetValue(token, out n);
                tokens[c][token] = n + 1;
            }
            Messages[c]++;
        }

        /// <summary>Learns dir\file1.bak ... dir\file{n}.bak as spam or clean and deletes them.</summary>
        internal static void TrainFiles(string dir, int n, bool spam)
        {
            Ensure();
            for (int i = 1; i <= n; i++)
            {
                string file = Path.Combine(LocalPath(dir), "file" + i + ".bak");
                if (!File.Exists(file))
                    continue;
                Learn(File.ReadAllText(file), spam);
                File.Delete(file);
            }
            Save();
        }

        internal static void TrainClean(string raw)
        {
            Ensure();
            Learn(raw ?? "", false);
            Save();
        }

        /// <summary>
        /// Probability that text is spam: naive Bayes over the tokens seen in training, each
        /// weighed by the share of spam and of clean messages that held it (add-one smoothing).
        /// </summary>
        internal static double SpamProbability(string text)
        {
            Ensure();
            double logOdds = Math.Log((Messages[1] + 1.0) / (Messages[0] + 1.0));
            bool known = false;
            foreach (string token in Tokens(text))
            {
                int s, c;
                tokens[1].TryGetValue(token, out s);
                tokens[0].TryGetValue(token, out c);
                if (s + c == 0)
                    continue;
                known = true;
                logOdds += Math.Log((s + 1.0) / (Messages[1] + 2.0)) - Math.Log((c + 1.0) / (Messages[0] + 2.0));
            }
            return known ? 1.0 / (1.0 + Math.Exp(-logOdds)) : 0.0;
        }

        /// <summary>Answers the reason when the message is spam, or null when it is clean.</summary>
        internal static string Classify(string raw)
        {
            string from, text;
            Parse(raw, out from, out text);
            if (Blocked.Contains(from))
                return "(Blocked sender) ";
            if (Allowed.Contains(from))
                return null;

            double p = SpamProbability(text);
            return p > SpamThreshold ? string.Format(CultureInfo.InvariantCulture, "(Score {0:0}%) ", p * 100) : null;
        }

        /// <summary>
        /// Scans the pairs &lt;guid&gt;.bak + &lt;guid&gt;.bak.clean in the filter folder, oldest
        /// first, deleting each, until one is spam: its "&lt;msgID&gt;-&lt;folderID&gt;" and reason.
        /// Both are "" when no spam is left or the folder is locked by the plug-in.
        /// </summary>
        internal static void NextFiltered(out string id, out string reason)
        {
            id = reason = "";
            Ensure();
            if (!Directory.Exists(FilterDir) || !LockFilterDir())
                return;

            try
            {
                var files = new DirectoryInfo(FilterDir).GetFiles("*.bak")
                    .Where(f => f.Name.EndsWith(".bak", StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name);
                foreach (FileInfo bak in files)
                {
                    string clean = bak.FullName + ".clean";
                    if (!File.Exists(clean))
                        continue;

                    // "<length>\r\n<id>"
                    string[] parts = File.ReadAllText(clean).Split(new[] { "\r\n", "\n" }, 2, StringSplitOptions.None);
                    int length;
                    string msgId = parts.Length == 2 ? parts[1] : "";
                    if (int.TryParse(parts[0].Trim(), out length) && length >= 0 && length <= msgId.Length)
                        msgId = msgId.Substring(0, length);

                    string why = Classify(File.ReadAllText(bak.FullName));
                    File.Delete(bak.FullName);
                    File.Delete(clean);

                    if (why != null && msgId.Length > 0)
                    {
                        id = msgId;
                        reason = why;
                        return;
                    }
                }
            }
            finally
            {
                UnlockFilterDir();
            }
        }

        /// <summary>An exclusive lock file in the filter folder; false when it is held elsewhere.</summary>
        internal static bool LockFilterDir()
        {
            if (filterLock != null)
                return false;
            Directory.CreateDirectory(FilterDir);
            try
            {
                filterLock = new FileStream(Path.Combine(FilterDir, "filter.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        internal static void UnlockFilterDir()
        {
            if (filterLock == null)
                return;
            filterLock.Dispose();
            filterLock = null;
        }
    }
}
