/*
 * SKU kinds whose Description attributes hold the strings inapp and subs.
 */
using System.ComponentModel;

namespace DRARITEC.Purchasing
{
public enum SkuType {
        [Description("inapp")]
        Inap,
        [Description("subs")]
        Subscription
    }
}
