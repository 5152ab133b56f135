namespace SyreRia {
    public class ConfigInfo {
        private string terminalName;
        private Config.UrlConfig urlConfig;
        private bool isDemo;
        private bool foodsDisabled;
        private bool idleDisable;

        public ConfigInfo() {
        }

        public string TerminalName {
            get { return terminalName; }
            set { terminalName = value; }
        }

        public Config.UrlConfig UrlConfig {
            get { return urlConfig; }
            set { urlConfig = value; }
        }

        public bool IsDemo {
            get { return isDemo; }
            set { isDemo = value; }
        }

        public bool FoodsDisabled {
            get { return foodsDisabled; }
            set { foodsDisabled = value; }
        }

        public bool IdleDisable {
            get { return idleDisable; }
            set { idleDisable = value; }
        }
    }
}
