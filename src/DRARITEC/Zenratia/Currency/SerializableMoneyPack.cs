using System;

namespace DRARITEC.Zenratia.Currency
{
    /// <summary>
    /// The saved form of a MoneyPack.
    /// </summary>
    [Serializable]
    public class SerializableMoneyPack
    {
        public int Coins { get; set; }
        public int Ore { get; set; }
    }
}
