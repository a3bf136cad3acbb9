using DRARITEC.EntitySystem;
using DRARITEC.Zenratia.Currency;
using UnityDI;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The grades of the player's weapons and characters, kept with the game's progress: each starts at
    /// level 0, and an upgrade pays its price from the wallet.
    /// </summary>
    public class GradeController
    {
        [Dependency]
        public UserState UserState { get; set; }

        public int GetGradeLevel(EntityIDs entityId)
        {
            int level;
            return UserState.GameProgressState.GradeLevels.TryGetValue(entityId, out level) ? level : 0;
        }

        public bool CanPay(MoneyPack price)
        {
            var money = UserState.Wallet.Money;
            return money.Coins >= price.Coins && money.Ore >= price.Ore;
        }

        public void Upgrade(EntityIDs entityId, MoneyPack price)
        {
            UserState.Wallet.Money -= price;
            UserState.GameProgressState.GradeLevels[entityId] = GetGradeLevel(entityId) + 1;
        }
    }
}
