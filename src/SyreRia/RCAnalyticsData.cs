/*
 * Holds the fields of an analytics command: an event name and two data/value pairs, as plain
 * read-write properties with no checks.
 */
namespace SyreRia {

    public class RCAnalyticsData : RCCommandData {

        private string eventName;

        private string data;
        private int value;

        private string data2;
        private int value2;

        public string Data {
            get {
                return data;
            }
            set {
                data = value;
            }
        }

        public string Data2 {
            get {
                return data2;
            }
            set {
                data2 = value;
            }
        }

        public string EventName {
            get {
                return eventName;
            }
            set {
                eventName = value;
            }
        }

        public int Value {
            get {
                return value;
            }
            set {
                // The field shares the setter parameter's name, so this. is needed; a bare value =
                // value would assign the parameter to itself.
                this.value = value;
            }
        }

        public int Value2 {
            get {
                return value2;
            }
            set {
                this.value2 = value;
            }
        }
    }

}
