/*
 * Immutable coin and ore amounts that add and subtract field by field and copy both fields
 * unchanged to and from SerializableMoneyPack for storage.
 */
using UnityEngine;

namespace DRARITEC.Zenratia.Currency
{
    public struct MoneyPack
    {
        public MoneyPack(int coins, int ore)
        {
            Coins = coins;
            Ore = ore;
        }

        public int Coins { get; }
        public int Ore { get; }

        public static MoneyPack operator+ (MoneyPack src, MoneyPack delta)
        {
            return new MoneyPack(src.Coins + delta.Coins, src.Ore + delta.Ore);
        }

        /// <summary>
        /// Results are not clamped, so 3 coins minus 5 coins gives -2 coins.
        /// </summary>
        public static MoneyPack operator -(MoneyPack src, MoneyPack delta)
        {
            return new MoneyPack(src.Coins - delta.Coins, src.Ore - delta.Ore);
        }

        public SerializableMoneyPack ToSerializable()
        {
            return new SerializableMoneyPack
            {
                Coins = Coins,
                Ore = Ore
            };
        }

        public static MoneyPack FromSerializable(SerializableMoneyPack serializable)
        {
            return new MoneyPack(serializable.Coins, serializable.Ore);
        }
        
    }
}
