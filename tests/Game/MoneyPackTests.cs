/*
 * Checks MoneyPack arithmetic: (5,3)+(2,1)-(10,0) gives (-3,4), so coins go negative rather than
 * clamp at zero. It also checks that the pack serializes to JSON and back to an equal value.
 */
using DRARITEC.Zenratia.Currency;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests.Game
{
    public class MoneyPackTests
    {
        [Fact]
        public void AddsAndSubtractsWithoutClampingAndComesBackFromItsSavedForm()
        {
            var pack = new MoneyPack(5, 3) + new MoneyPack(2, 1) - new MoneyPack(10, 0);
            var saved = JsonConvert.SerializeObject(pack.ToSerializable());

            Assert.Equal(new[] { -3, 4 }, new[] { pack.Coins, pack.Ore });
            Assert.Equal(pack, MoneyPack.FromSerializable(JsonConvert.DeserializeObject<SerializableMoneyPack>(saved)));
        }
    }
}
