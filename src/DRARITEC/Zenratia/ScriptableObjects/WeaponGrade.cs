using System;
using DRARITEC.Zenratia.Currency;

namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// One grade of a weapon: its damage, the buff its hits give, and the price of reaching it.
    /// </summary>
    [Serializable]
    public class WeaponGrade
    {
        public float Damage;
        public BuffSupplier Buff;
        public int PriceCoins;
        public int PriceOre;

        public MoneyPack Price => new MoneyPack(PriceCoins, PriceOre);
    }
}
