using System.Collections.Generic;

namespace SyreRia {
    public class Config {
        //----------------------------------------
        // Public Interface
        //----------------------------------------
        /// <summary>
        /// The platform server environments, in the order of the config change popup.
        /// </summary>
        public enum UrlConfig {
            Production,
            Stage,
            Development,
            Local
        }

        public static Config Instance {
            get {
                return instance;
            }
        }

        public static UrlConfig CurrentUrlConfig {
            get {
                return currentUrlConfig;
            }
            set {
                currentUrlConfig = value;
            }
        }

        /// <summary>
        /// The platform server of the Local environment: the start points it at the stand-in server.
        /// </summary>
        public static string LocalServerUrl {
            get {
                return serverUrls[UrlConfig.Local];
            }
            set {
                serverUrls[UrlConfig.Local] = value;
            }
        }

        /// <summary>
        /// The platform server of the current environment, without a trailing slash.
        /// </summary>
        public static string ServerUrl {
            get {
                return serverUrls[currentUrlConfig];
            }
        }

        public string ClientVersion {
            get {
                return CLIENT_VERSION;
            }
        }

        public string SurvataSurveyUrl {
            get {
                return ServerUrl + "/surveys/survata";
            }
        }

        public string TypeFormSurveyUrl {
            get {
                return ServerUrl + "/surveys/typeform";
            }
        }

        public string VastAdUrl {
            get {
                return ServerUrl + "/ads/vast";
            }
        }

        //----------------------------------------
        // Private Core
        //----------------------------------------
        private const string CLIENT_VERSION = "1.0.0";

        private static readonly Config instance = new Config();
        private static UrlConfig currentUrlConfig = UrlConfig.Production;
        private static readonly Dictionary<UrlConfig, string> serverUrls = new Dictionary<UrlConfig, string> {
            { UrlConfig.Production, "https://api.galrorel.example" },
            { UrlConfig.Stage, "https://api-stage.galrorel.example" },
            { UrlConfig.Development, "https://api-dev.galrorel.example" },
            { UrlConfig.Local, "http://localhost:8080" }
        };

        private Config() {
        }
    }
}
