// Stand-in for the BepInEx plugin loader's API, which no registry here serves: the plugin attribute,
// the plugin base class and its settings file, BepInEx/config/<plugin ID>.cfg under the game's folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }

        /// <summary>
        /// Name and Version are dropped here, while the BepInEx attribute keeps both as properties,
        /// with Version parsed into a System.Version.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
        }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        public ConfigFile Config { get; }

        public BaseUnityPlugin()
        {
            string id = GetType().GetCustomAttribute<BepInPlugin>().GUID;
            Config = new ConfigFile(Path.Combine("BepInEx", "config", id + ".cfg"));
        }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigDescription
    {
        public string Description { get; }

        public ConfigDescription(string description)
        {
            Description = description;
        }
    }

    public class ConfigEntry<T>
    {
        /// <summary>
        /// Setting Value here only stores it; in BepInEx it also raises SettingChanged and, when
        /// save-on-set is on, writes the file.
        /// </summary>
        public T Value { get; set; }
    }

    /// <summary>
    /// Reads the file at start; each Bind takes the value written there, or keeps its default when
    /// the value is missing or does not parse, and writes the file back with every bound entry.
    /// </summary>
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<string, string> written = new Dictionary<string, string>();
        private readonly List<string> sections = new List<string>();
        private readonly Dictionary<string, StringBuilder> bound = new Dictionary<string, StringBuilder>();

        public ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path))
            {
                return;
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (!line.StartsWith("#") && equals > 0)
                {
                    written[section + "." + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
        }

        /// <summary>
        /// Binding the same section and key twice adds a second line in this stub, whereas BepInEx
        /// returns the entry it already bound.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription description)
        {
            ConfigEntry<T> entry = new ConfigEntry<T> { Value = defaultValue };
            if (written.TryGetValue(section + "." + key, out string text))
            {
                try
                {
                    entry.Value = typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), text, true)
                        : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException)
                {
                }
            }

            if (!bound.ContainsKey(section))
            {
                sections.Add(section);
                bound[section] = new StringBuilder();
            }
            bound[section].AppendLine().AppendLine("## " + description.Description)
                .AppendLine(key + " = " + Convert.ToString(entry.Value, CultureInfo.InvariantCulture));
            Save();
            return entry;
        }

        private void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (string section in sections)
            {
                text.AppendLine("[" + section + "]").Append(bound[section]).AppendLine();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, text.ToString());
        }
    }
}
