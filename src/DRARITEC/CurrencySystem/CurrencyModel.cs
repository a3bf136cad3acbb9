using System;
using UnityEngine;

namespace DRARITEC.CurrencySystem
{
    /// <summary>
    /// A currency and its icon.
    /// </summary>
    [Serializable]
    public class CurrencyModel
    {
        public CurrencyId CurrencyId;
        public Sprite Icon;
    }
}
