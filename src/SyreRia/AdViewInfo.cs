/*
 * Carries the outcome of an ad view as a ResultType plus an AdType. Success is the enum's first,
 * zero-valued member, so an instance from the parameterless constructor reports IsSuccess as true
 * until Result is changed.
 */
using System.ComponentModel.Design.Serialization;
using System.Runtime.CompilerServices;
using SyreRia;

namespace SyreRia
{
    public class AdViewInfo
    {
        private ResultType result;
        private AdType adType;

        public AdViewInfo()
        {
        }

        public AdViewInfo(ResultType result)
        {
            this.result = result;
        }

        public AdViewInfo(ResultType result, AdType adType)
        {
            this.result = result;
            this.adType = adType;
        }

        public ResultType Result
        {
            get { return result; }
            set { result = value; }
        }

        public AdType AdType
        {
            get { return adType; }
            set { adType = value; }
        }

        public bool IsSuccess
        {
            // Only Success counts, so Fail and Cancel both give false.
            get { return result == ResultType.Success; }
        }

        public enum ResultType
        {
            Success,
            Fail,
            Cancel
        }
    }
}
