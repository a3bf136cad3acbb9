using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.CurrencySystem
{
    /// <summary>
    /// The game's currencies, loaded from Resources/CurrencySystem/CurrencyModelKeeper.
    /// </summary>
    public class CurrencyModelKeeper : ScriptableObject
    {
        public List<CurrencyModel> CurrencyModels;
    }
}
