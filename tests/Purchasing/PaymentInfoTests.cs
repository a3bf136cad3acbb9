/*
 * Shows that the payment info type is a value type: assignment makes an independent copy, so
 * changing the copy's field leaves the original untouched.
 */
using AllaZo.Adapters.MRGS;
using Xunit;

namespace Game.Tests.Purchasing
{
    public class PaymentInfoTests
    {
        [Fact]
        public void PaymentInfoIsCopiedByValue()
        {
            var info = new MRGSPaymentInfo { Param1 = "sku", Param2 = "order-1" };
            var copy = info;
            copy.Param2 = "order-2";
            Assert.Equal("order-1", info.Param2);
            Assert.Equal("sku", copy.Param1);
        }
    }
}
