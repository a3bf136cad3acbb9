/*
 * Checks the random helpers with seeded System.Random instances, so runs repeat: the bounds of
 * ranged draws, the share weights give, that shuffles produce every order about equally often, and
 * that empty or all-zero weights yield no pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic;
using DRARITEC.Generic.Extensions;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Generic
{
    public class RandomTests
    {
        private enum Suit { Hearts, Spades, Clubs }

        [Fact]
        public void SeededDrawsFollowBoundsAndWeights()
        {
            var random = new System.Random(7);
            // Range excludes its upper bound, so 400 draws from 2 to 5 should cover exactly 2, 3
            // and 4.
            var draws = Enumerable.Range(0, 400).Select(_ => random.Range(2, 5)).ToList();
            Assert.Equal(new[] { 2, 3, 4 }, draws.Distinct().OrderBy(x => x));

            var weighted = Enumerable.Range(0, 400).Select(_ => random.Element(new[] { "a", "b" }, s => s == "a" ? 1 : 3)).ToList();
            // Weights 1 and 3 give "b" an expected 300 of 400 draws; the test allows 260 to 340.
            Assert.InRange(weighted.Count(s => s == "b"), 260, 340);

            // With only one nonzero weight each pick is forced: index 3, Clubs, and the element 8
            // at index 1.
            Assert.Equal(3, random.Range(0, 5, i => i == 3 ? 2 : 0));
            Assert.Equal(Suit.Clubs, random.Enum<Suit>(s => s == Suit.Clubs ? 1 : 0));
            Assert.Equal(1, random.ElementIndex(new[] { 9, 8, 7 }, x => x == 8 ? 1 : 0));
        }

        [Fact]
        public void ShufflesGiveEveryOrderAlike()
        {
            var whole = Enumerable.Range(0, 30000).Select(_ => { var l = new List<int> { 1, 2, 3 }; l.Shuffle(); return string.Concat(l); });
            // Shuffle(1, 4) is expected to move three positions only, giving the same 3! = 6
            // orders as the whole three-item list; with 30000 runs each order should come up about
            // 5000 times.
            var part = Enumerable.Range(0, 30000).Select(_ => { var l = new List<int> { 0, 1, 2, 3 }; l.Shuffle(1, 4); return string.Concat(l); });
            foreach (var orders in new[] { whole.GroupBy(o => o).ToList(), part.GroupBy(o => o).ToList() })
            {
                Assert.Equal(6, orders.Count);
                Assert.All(orders, g => Assert.InRange(g.Count(), 4650, 5350));
            }
        }

        [Fact]
        public void EmptyOrZeroWeightsGiveNoPick()
        {
            var random = new System.Random(1);
            Assert.Equal(-1, random.Range(0, 3, i => 0));
            Assert.Equal(-1, random.ElementIndex(new int[0], x => 1));
            Assert.Null(random.Element(new[] { "a" }, s => 0));
            Assert.Null(RandomUtils.GetRandomWeightedValue(new DraritecTuple<string, int>[0]));

            var spans = new[] { DraritecTuple.New("none", 0), DraritecTuple.New("a", 2), DraritecTuple.New("b", 3) };
            // The spans have widths 0, 2 and 3 in order: 1 lands in "a", 2 starts "b", and 5 is
            // past the total of 5, so nothing is found.
            Assert.Equal("a", RandomUtils.GetValueForRangeOrDefault(spans, 1));
            Assert.Equal("b", RandomUtils.GetValueForRangeOrDefault(spans, 2));
            Assert.Null(RandomUtils.GetValueForRangeOrDefault(spans, 5));
        }
    }
}
