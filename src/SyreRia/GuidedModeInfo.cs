/*
 * Wraps a Success or Fail result. Because Success is the enum's zero member, an instance from the
 * parameterless constructor reports IsSuccess as true.
 */
using SyreRia;

namespace SyreRia
{
    public class GuidedModeInfo
    {
        private ResultType result;

        public GuidedModeInfo(ResultType result)
        {
            this.result = result;
        }

        public GuidedModeInfo()
        {
        }

        public ResultType Result
        {
            get { return result; }
            set { result = value; }
        }

        public bool IsSuccess
        {
            get { return result == ResultType.Success; }
        }

        public enum ResultType
        {
            Success,
            Fail
        }
    }
}
