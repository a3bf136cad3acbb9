using DRARITEC.Zenratia.Currency;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The player's coins and ore. Revert returns to the last Commit.
    /// </summary>
    public class Wallet
    {
        private MoneyPack _committed;

        public MoneyPack Money { get; set; }

        public void AddCoins(int coins)
        {
            Money += new MoneyPack(coins, 0);
        }

        public void AddOre(int ore)
        {
            Money += new MoneyPack(0, ore);
        }

        public void Commit()
        {
            _committed = Money;
        }

        public void Revert()
        {
            Money = _committed;
        }
    }
}
