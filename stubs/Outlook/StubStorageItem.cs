// Stand-in for the Outlook object model (not the real interop): a hidden storage item kept as a text file in the
// mailbox folder. One user property per line, "name|type|value" (type olText or olYesNo, yes/no values True/False);
// a value's further lines follow, each with one leading space. Empty lines and lines starting with # are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    internal class StubStorageItem : StorageItem
    {
        private readonly string _file;
        private readonly StubUserProperties _properties = new StubUserProperties();

        internal StubStorageItem(string file)
        {
            _file = file;
            if (!File.Exists(file))
                return;
            StubUserProperty last = null;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                if (line.StartsWith(" ") && last != null)
                {
                    last.Value = last.Value + Environment.NewLine + line.Substring(1);
                }
                else if (line.Length > 0 && !line.StartsWith("#"))
                {
                    string[] fields = line.Split(new[] { '|' }, 3);
                    var type = (OlUserPropertyType)Enum.Parse(typeof(OlUserPropertyType), fields[1].Trim());
                    last = (StubUserProperty)_properties.Add(fields[0].Trim(), type);
                    string value = fields.Length > 2 ? fields[2] : "";
                    last.Value = type == OlUserPropertyType.olYesNo ? (object)bool.Parse(value.Trim()) : value;
                }
            }
        }

        // A new item that was never saved has size 0.
        public int Size => File.Exists(_file) ? (int)new FileInfo(_file).Length : 0;
        public UserProperties UserProperties => _properties;

        public void Save()
        {
            var lines = _properties.List.Select(p => p.Name + "|" + p.Type + "|"
                + string.Join(Environment.NewLine + " ", (Convert.ToString(p.Value) ?? "").Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None)));
            File.WriteAllLines(_file, lines, new UTF8Encoding(false));
        }

        public void Delete()
        {
            if (File.Exists(_file))
                File.Delete(_file);
        }
    }

    internal class StubUserProperties : StubList<UserProperty>, UserProperties
    {
        // By name (as Outlook, without regard to case) or by 1-based position.
        public UserProperty this[object Index] => Index is string name ? Find(name) : At(Index);

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            var property = new StubUserProperty(Name, Type);
            List.Add(property);
            return property;
        }

        public UserProperty Find(string Name, object Custom = null)
            => List.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
    }

    internal class StubUserProperty : UserProperty
    {
        internal StubUserProperty(string name, OlUserPropertyType type)
        {
            Name = name;
            Type = type;
            Value = type == OlUserPropertyType.olYesNo ? (object)false : "";
        }
        public string Name { get; }
        public OlUserPropertyType Type { get; }
        public object Value { get; set; }
    }
}
