using IniParser.Model;
using IniParser.Parser;
using CitizenFX.Core.Native;

namespace Config.Reader
{
    /// <summary>
    /// Reads an INI file kept in a resource's folder. A missing file or key gives the default.
    /// </summary>
    public class iniconfig
    {
        private IniData data;

        public iniconfig(string resourceName, string fileName)
        {
            string text = API.LoadResourceFile(resourceName, fileName);
            data = text == null ? new IniData() : new IniDataParser().Parse(text);
        }

        public string GetStringValue(string section, string key, string defaultValue)
        {
            return data[section]?[key] ?? defaultValue;
        }

        public bool GetBoolValue(string section, string key, bool defaultValue)
        {
            return bool.TryParse(GetStringValue(section, key, null), out bool value) ? value : defaultValue;
        }
    }
}
