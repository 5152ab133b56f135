namespace SyreRia {
    public class AppStoreInfo {
        private string gameName;
        private bool iosStoreVersionExists;
        private bool playStoreVersionExists;
        private string logoUrl;
        private int tokensToEarn;
        private int rewardsToEarn;

        public AppStoreInfo() {
        }

        public string GameName {
            get { return gameName; }
            set { gameName = value; }
        }

        public bool IosStoreVersionExists {
            get { return iosStoreVersionExists; }
            set { iosStoreVersionExists = value; }
        }

        public bool PlayStoreVersionExists {
            get { return playStoreVersionExists; }
            set { playStoreVersionExists = value; }
        }

        public string LogoUrl {
            get { return logoUrl; }
            set { logoUrl = value; }
        }

        public int TokensToEarn {
            get { return tokensToEarn; }
            set { tokensToEarn = value; }
        }

        public int RewardsToEarn {
            get { return rewardsToEarn; }
            set { rewardsToEarn = value; }
        }
    }
}
