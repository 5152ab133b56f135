/*
 * Holds the client, reward order and reward claim that go with a claim command, as plain
 * read-write properties with no checks.
 */
namespace SyreRia {

    public class RCClaimData : RCCommandData {

        private User client;
        private RewardOrder order;
        private RewardClaim claim;

        public User Client {
            get {
                return client;
            }
            set {
                client = value;
            }
        }

        public RewardOrder Order {
            get {
                return order;
            }
            set {
                order = value;
            }
        }

        public RewardClaim Claim {
            get {
                return claim;
            }
            set {
                claim = value;
            }
        }
    }

}
