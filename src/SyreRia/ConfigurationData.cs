using UnityEngine;

namespace SyreRia {
    /// <summary>
    /// The build's configuration: the "GALRORELConfiguration" prefab in Resources.
    /// </summary>
    public class ConfigurationData : MonoBehaviour {
        //----------------------------------------
        // Public Interface
        //----------------------------------------
        public enum ConfigurationType {
            Default,
            Editor
        }

        public ConfigurationType Ads {
            get { return ads; }
            set { ads = value; }
        }

        public Config.UrlConfig Environment {
            get { return environment; }
            set { environment = value; }
        }

        public string TerminalName {
            get { return terminalName; }
            set { terminalName = value; }
        }

        /// <summary>
        /// The configuration of a build without the prefab: default ads, production server, default terminal.
        /// </summary>
        public static ConfigurationData DefaultConfiguration() {
            GameObject configurationObject = new GameObject("GALRORELConfiguration");
            DontDestroyOnLoad(configurationObject);

            return configurationObject.AddComponent<ConfigurationData>();
        }

        //----------------------------------------
        // Private Core
        //----------------------------------------
        [SerializeField]
        private ConfigurationType ads = ConfigurationType.Default;
        [SerializeField]
        private Config.UrlConfig environment = Config.UrlConfig.Production;
        [SerializeField]
        private string terminalName = "Default";
    }
}
