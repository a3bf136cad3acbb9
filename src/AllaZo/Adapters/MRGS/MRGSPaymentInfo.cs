/*
 * Holds two string parameters for a payment as a value type.
 */
namespace AllaZo.Adapters.MRGS {
    public struct MRGSPaymentInfo {
        public string Param1;
        public string Param2;
    }
}
