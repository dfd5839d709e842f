/*
 * Loads one XML document, found beside the running executable by a file pattern built from Name,
 * and answers lookups from it: a map node by name, a key/value dictionary of one type under that
 * node, a text element that falls back to resources, and a title attribute. A single shared
 * instance is exposed through Current, which rebuilds it when the calling thread's UI culture name
 * differs from the culture recorded at the last construction. WriteMapConfiguration works the
 * other way, writing one map element whose children WriteListElem builds from parallel arrays of
 * element names and dictionaries.
 */
namespace RenraRix.Multilang
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Xml;

    public class Re6Cache
    {
        public const string CTRL_NAME_BUTTON = "BaseButton";
        public const string CTRL_NAME_CHECKBOX = "BaseCheckBox";
        public const string CTRL_NAME_COMBOBOX = "BaseComboBox";
        public const string CTRL_NAME_DATA_GRID_VIEW = "BaseDataGridView";
        public const string CTRL_NAME_GROUPBOX = "BaseGroupBox";
        public const string CTRL_NAME_LABEL = "BaseLabel";
        public const string CTRL_NAME_MASKED_BOX = "BaseMaskedBox";
        public const string CTRL_NAME_MENUSTRIP = "BaseMenuStrip";
        public const string CTRL_NAME_RADIO_BUTTON = "BaseRadioButton";
        public const string CTRL_NAME_STRING = "String";
        public const string CTRL_NAME_TABCONTROL = "BaseTabControl";
        public const string CTRL_NAME_TABPAGE = "BaseTabPage";
        public const string CTRL_NAME_TEXT_BOX = "BaseTextBox";
        public const string CTRL_NAME_TITLE = "Title";
        /// <summary>
        /// Shared by every caller. culture holds the UI culture name recorded when current was
        /// built, and Current compares against it.
        /// </summary>
        private static Re6Cache current;
        private static string culture;
        /// <summary>
        /// Changing Name does not reload anything. The new value only takes effect when Current
        /// next builds an instance, which happens on a culture change.
        /// </summary>
        private static string name = RenraRix.Properties.Resources.Ⴈ(1447733444, 7, 22);
        private static readonly object syncLock = new object();
        /// <summary>
        /// Stays null when no file matches the pattern, so every lookup checks it before querying.
        /// </summary>
        private XmlDocument xmlDocument;

        public static string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private Re6Cache()
        {
            // The culture is recorded before any loading. If the load then fails, Current will not
            // try again until the UI culture changes.
            culture = Thread.CurrentThread.CurrentUICulture.Name;
            string directory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            string pattern = string.Format(ComPortUsb.Ⴃ(1086365953, 8, 2), name);
            // When several files match, only the first one returned by the directory search is
            // loaded.
            string[] strArray = Directory.GetFiles(directory, pattern);
            if (strArray.Length > 0)
            {
                string path = strArray[0];

                try
                {
                    this.xmlDocument = new XmlDocument();
                    this.xmlDocument.Load(path);
                }
                catch (XmlException exception)
                {
                    // Load errors are traced rather than rethrown, so construction still completes
                    // and Current still returns an instance.
                    Trace.TraceError(RenraRix.Properties.Resources.Ⴈ(1447733440, 3, 6), new object[] { exception });
                }
                catch (Exception exception2)
                {
                    Trace.TraceError(RenraRix.Properties.Resources.Ⴈ(1447733451, 8, 17), new object[] { exception2 });
                }
            }
        }

        public XmlNode GetMapConfiguration(string mapName)
        {
            XmlNode node = null;
            // Returns null when there is no document. CreateTypeDictionary needs a non-null node,
            // so callers must check this result first.
            if (this.xmlDocument != null)
            {
                string str = string.Format(MainForm.Ⴅ(null, 3, 887126466), mapName);
                node = this.xmlDocument.SelectSingleNode(str);
            }
            return node;
        }

        public Dictionary<string, string> CreateTypeDictionary(XmlNode mapNode, string strType, string mapName)
        {
            // The query combines mapName and strType and is evaluated relative to mapNode, not the
            // document root.
            string xpath = string.Format(RenraRix.Properties.Resources.Ⴈ(1447733453, 1, 21), mapName, strType);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            XmlNodeList nodes = mapNode.SelectNodes(xpath);
            foreach (XmlNode node in nodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                {
                    continue;
                }
                string key = element.GetAttribute(RenraRix.Properties.Resources.Ⴈ(1447733472, 6, 1));
                string value = element.GetAttribute(ComPortUsb.Ⴃ(1086365968, 8, 22));
                // Entries with an empty key or value are skipped, and a repeated key keeps its
                // first value. For example, key "OK" with value "A" and then "B" leaves "A".
                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value) && !dictionary.ContainsKey(key))
                {
                    dictionary.Add(key, value);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// When the document has no text for name, the resource of the same name is used, and an
        /// empty text when there is none. A marker sequence in the result is then replaced by
        /// Environment.NewLine.
        /// </summary>
        public string GetTextElement(string name)
        {
            string str = string.Empty;
            XmlNode node = null;
            if (this.xmlDocument != null)
            {
                string str2 = string.Format(ComPortUsb.ႰႭ(5, 7L, 1762055066, name), name);
                node = this.xmlDocument.SelectSingleNode(str2);
            }
            if (node != null)
            {
                str = node.InnerText;
            }
            // An element that exists but has empty text also falls back to the resource of the
            // same name.
            if (string.IsNullOrEmpty(str))
            {
                str = RenraRix.Properties.Resources.ResourceManager.GetString(name) ?? string.Empty;
            }
            // The replacement also runs on resource text, not only on document text.
            str = str.Replace(RenraRix.Properties.Resources.Ⴈ(1447733482, 5, 28), Environment.NewLine);
            return str;
        }

        public string GetTitleElement(XmlNode mapNode)
        {
            if (mapNode != null)
            {
                // A null node gives an empty string. A non-null node must be an XmlElement, or the
                // cast throws.
                return ((XmlElement)mapNode).GetAttribute(ComPortUsb.Ⴃ(1086365979, 3, 20));
            }
            return string.Empty;
        }

        public void WriteMapConfiguration(string xmlFileName, string mapName, string mapValue, string[] userCtrlArray, Dictionary<string, string>[] dictionatyList)
        {
            int num;
            XmlWriter wtr = null;
            try
            {
                // userCtrlArray and dictionatyList are parallel arrays. Entry num of each goes to
                // the same WriteListElem call, so dictionatyList needs at least as many entries as
                // userCtrlArray. Any exception, including an index error, is traced and not
                // thrown, and the output may then be partly written.
                wtr = XmlWriter.Create(xmlFileName, new XmlWriterSettings { Indent = true });
                wtr.WriteStartElement(ComPortUsb.Ⴃ(1086365985, 1, 22));
                wtr.WriteAttributeString(RenraRix.Properties.Resources.Ⴈ(1447733477, 3, 31), mapName);
                wtr.WriteAttributeString(ComPortUsb.Ⴃ(1086365979, 3, 24), mapValue);
                for (num = 0; num < userCtrlArray.Length; num++)
                {
                    this.WriteListElem(wtr, userCtrlArray[num], dictionatyList[num]);
                }
                wtr.WriteEndElement();
                wtr.WriteEndDocument();
                // Flushing before the finally block's Close pushes buffered output to the file on
                // the success path.
                wtr.Flush();
            }
            catch (Exception exception)
            {
                Trace.TraceError(RenraRix.Properties.Resources.Ⴈ(1447733445, 6, 29), new object[] { exception });
            }
            finally
            {
                if (wtr != null)
                {
                    // Close runs in finally, so the file handle is released even after a failed
                    // write.
                    wtr.Close();
                }
            }
        }

        private void WriteListElem(XmlWriter writer, string label, Dictionary<string, string> list)
        {
            // A null or empty dictionary writes nothing, so that label produces no child elements.
            if ((list != null) && (list.Count > 0))
            {
                // Each entry becomes one element named by label, carrying the entry's value and
                // key as two attributes. Elements are written in the dictionary's enumeration
                // order.
                foreach (string str in list.Keys)
                {
                    string str2;
                    list.TryGetValue(str, out str2);
                    writer.WriteStartElement(label);
                    writer.WriteAttributeString(ComPortUsb.Ⴃ(1086365980, 4, 24), str2);
                    writer.WriteAttributeString(RenraRix.Properties.Resources.Ⴈ(1447733473, 7, 28), str);
                    writer.WriteEndElement();
                }
            }
        }

        public static Re6Cache Current
        {
            get
            {
                // Double-checked locking: the second test inside the lock stops threads that saw a
                // stale instance at the same moment from rebuilding it again. Threads with
                // different UI cultures will each force a rebuild whenever they alternate.
                if ((current == null) || (culture != Thread.CurrentThread.CurrentUICulture.Name))
                {
                    lock (syncLock)
                    {
                        if ((current == null) || (culture != Thread.CurrentThread.CurrentUICulture.Name))
                        {
                            current = new Re6Cache();
                        }
                    }
                }
                return current;
            }
        }
    }
}
