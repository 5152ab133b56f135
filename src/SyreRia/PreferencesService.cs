/*
 * Wraps Unity PlayerPrefs with a fixed key prefix and typed get, save and remove helpers. On top
 * of these it builds two records: app-open info, stored as just the device serial, and config
 * info, stored as five separate keys. Each write flushes to disk at once. Each record reader first
 * checks that all its keys exist and returns null otherwise.
 */
using UnityEngine;

namespace SyreRia
{
	public class PreferencesService  : AbstractGalrorelService
	{
        /// <summary>
        /// Every key passes through formatKey, so "device-serial" is stored as
        /// "galrorel-key-device-serial"; callers always pass the bare key.
        /// </summary>
        private const string KeyPrefix = "galrorel-key-";

        public string formatKey(string key)
        {
            return KeyPrefix + key;
        }

        public void SaveString(string key, string value)
        {
            PlayerPrefs.SetString(formatKey(key), value);
            // Saving right after each set writes the value to disk immediately rather than only
            // when the application quits.
            PlayerPrefs.Save();
        }

        public void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(formatKey(key), value);
            PlayerPrefs.Save();
        }

        public void SaveFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(formatKey(key), value);
            PlayerPrefs.Save();
        }

        public void SaveAppOpenInfo(AppOpenInfo appOpenInfo)
        {
            // Only the device serial is persisted and the access token is not, so GetAppOpenInfo
            // rebuilds an object with DeviceSerial alone.
            SaveString("device-serial", appOpenInfo.DeviceSerial);
        }

        public void SaveConfigInfo(ConfigInfo configInfo)
        {
            SaveString("config-terminal-name", configInfo.TerminalName);
            // Booleans are stored as 1 or 0 and the enum as its int value. GetConfigInfo reverses
            // this and reads any stored int other than 1 as false.
            SaveInt("config-url-config", (int)configInfo.UrlConfig);
            SaveInt("config-is-demo", configInfo.IsDemo ? 1 : 0);
            SaveInt("config-foods-disabled", configInfo.FoodsDisabled ? 1 : 0);
            SaveInt("config-idle-disabled", configInfo.IdleDisable ? 1 : 0);
        }

        public AppOpenInfo GetAppOpenInfo()
        {
            if (HasAppOpenInfo())
            {
                return new AppOpenInfo
                {
                    DeviceSerial = GetString("device-serial", string.Empty)
                };
            }

            return null;
        }




        /// <summary>
        /// Returns null unless all five keys exist, so a partly saved or removed config counts as
        /// absent rather than being filled with defaults.
        /// </summary>
        public ConfigInfo GetConfigInfo()
        {
            if (HasConfigInfo())
            {
                return new ConfigInfo
                {
                    TerminalName = GetString("config-terminal-name", string.Empty),
                    UrlConfig = (Config.UrlConfig)GetInt("config-url-config", 0),
                    IsDemo = GetInt("config-is-demo", 0) == 1,
                    FoodsDisabled = GetInt("config-foods-disabled", 0) == 1,
                    IdleDisable = GetInt("config-idle-disabled", 0) == 1
                };
            }

            return null;
        }

        public bool HasConfigInfo()
        {
            return HasAllValues(
                "config-terminal-name",
                "config-url-config",
                "config-is-demo",
                "config-foods-disabled",
                "config-idle-disabled");
        }

        public void RemoveConfigInfo()
        {
            RemoveValue("config-terminal-name");
            RemoveValue("config-url-config");
            RemoveValue("config-is-demo");
            RemoveValue("config-foods-disabled");
            RemoveValue("config-idle-disabled");
        }

        public bool HasAppOpenInfo()
        {
            return HasAllValues("device-serial");
        }

        public string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(formatKey(key), defaultValue);
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(formatKey(key), defaultValue);
        }

        public float GetFloat(string key, float defaultValue = 0.0f)
        {
            return PlayerPrefs.GetFloat(formatKey(key), defaultValue);
        }

        public void RemoveValue(string key)
        {
            PlayerPrefs.DeleteKey(formatKey(key));
            PlayerPrefs.Save();
        }

        public bool HasValue(string key)
        {
            return PlayerPrefs.HasKey(formatKey(key));
        }

        /// <summary>
        /// Returns true at the first key found and false when given no keys; HasAllValues with no
        /// keys returns true.
        /// </summary>
        public bool HasAnyValue(params string[] keys)
        {
            foreach (string key in keys)
            {
                if (HasValue(key))
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasAllValues(params string[] keys)
        {
            foreach (string key in keys)
            {
                if (!HasValue(key))
                {
                    return false;
                }
            }

            return true;
        }
	}
}
