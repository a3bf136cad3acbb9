/*
 * Checks the general helpers through their results: dictionary and list helpers that fetch and
 * remove, counting loops, a stable sort, string helpers, null-passing chain helpers with their
 * logged checks, and a type switch. Each test feeds small inputs and compares the outputs, so the
 * asserts read as worked examples.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Generic;
using DRARITEC.Generic.Extensions;
using DRARITEC.Generic.Monads;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Generic
{
    public class HelpersTests : EngineTest
    {
        [Fact]
        public void ExtensionsFetchModifyShowAndCount()
        {
            var dict = new Dictionary<string, int> { { "a", 1 } };
            dict.ModifyOrAdd("a", 2);
            dict.ModifyOrAdd("b", 3);
            Assert.Equal("[('a', '2'), ('b', '3')]", dict.ShowAsString());
            Assert.Equal(2, dict.Fetch("a"));
            Assert.Equal("b", dict.GetKeyByValue(3));
            Assert.Equal("y", new Dictionary<string, string> { { "x", null }, { "y", "v" } }.GetKeyByValue("v"));
            // Fetch removes the key it returns, so a second fetch of "a" throws.
            Assert.Throws<KeyNotFoundException>(() => dict.Fetch("a"));

            var lists = new Dictionary<string, List<int>>();
            // With list values ModifyOrAdd appends under the key and creates the list on first
            // use, giving [1,2].
            lists.ModifyOrAdd("k", 1);
            lists.ModifyOrAdd("k", 2);
            Assert.Equal("[('k', '[1,2]')]", lists.ShowAsString());

            var multi = new MultiValueDictionary<string, int> { { "k", 1 }, { "k", 2 } };
            // FetchFirst hands out values in insertion order, removing each, and drops the key
            // along with its last value.
            Assert.Equal(1, multi.FetchFirst("k"));
            Assert.Equal(2, multi.FetchFirst("k"));
            Assert.False(multi.ContainsKey("k"));

            var seen = new List<int>();
            // Times counts 0, 1, 2 below its bound, while To and EnumerateTo include both ends,
            // counting down or up.
            3.Times(seen.Add);
            3.To(1, seen.Add);
            Assert.Equal(new[] { 0, 1, 2, 3, 2, 1 }, seen);
            Assert.Equal(new[] { 1, 2 }, 1.EnumerateTo(2));

            var list = new List<int> { 1, 2, 3, 4 };
            // The matches are returned and also taken out of the source list.
            Assert.Equal(new[] { 2, 4 }, new List<int>(list.Fetch(x => x % 2 == 0)));
            Assert.Equal(new[] { 1, 3 }, list);

            var pairs = new[] { DraritecTuple.New(2, "b"), DraritecTuple.New(1, "a"), DraritecTuple.New(2, "c") };
            // The two 2-keyed pairs compare equal, so a stable sort keeps "b" ahead of "c" as in
            // the input.
            pairs.StableSort((x, y) => x.First.CompareTo(y.First));
            Assert.Equal("[a,b,c]", pairs.Map(p => p.Second).ShowAsString());

            Assert.True(" \t".IsBlank());
            Assert.Equal("Name", "ValidateName".TrimStart("Validate"));
            Assert.Equal("a,b", new[] { "a" }.Append("b").ShowAsString(","));
            // FullFlags combines every flag, 1|2|4 = 7, even when called on None.
            Assert.Equal(7, Parts.None.FullFlags());
        }

        [Flags]
        private enum Parts { None = 0, A = 1, B = 2, C = 4 }

        [Fact]
        public void MonadsPassNullAlong()
        {
            string none = null;
            // Return on null yields the default of the result type and never calls the lambda.
            Assert.Equal(0, none.Return(s => s.Length));
            Assert.Equal(5, "hello".Do(s => { }).If(s => s.Length > 3).Return(s => s.Length));
            // If passes null on when its predicate fails, which ends the chain.
            Assert.Null("hi".If(s => s.Length > 3));
            Assert.Equal("fallback", none.Recover(() => "fallback"));
            Assert.Null(((object)3).ToType<string>());
            Assert.Equal("b", new[] { "a", "b" }.ByIndex(1));
            Assert.Null(new[] { "a" }.ByIndex(1));
            Assert.Equal("x", ((IDictionary<string, string>)null).ByKey("k", "x"));
            Assert.Null(((IEnumerable<int>)null).ForEach(x => { }));

            Assert.Throws<ArgumentException>(() => none.CheckNull(new ArgumentException()));
            // Given a message instead of an exception, CheckNull logs it and returns null; Check
            // logs its formatted message when the predicate fails but still returns the value, and
            // the log check below expects both messages in that order.
            Assert.Null(none.CheckNull("missing"));
            Assert.Equal(4, 4.Check(x => x > 5, x => "small " + x));
            Assert.Equal(new[] { "missing", "small 4" }, EngineDriver.Log.ConvertAll(e => e.Value));
            Assert.False(Utils.Try(() => throw new InvalidOperationException()));
        }

        [Fact]
        public void TypeSwitchHandsTheValueToTheMatchingCase()
        {
            var got = new List<string>();
            // Only the first matching case runs: "text" is also IComparable but only the string
            // case fires, 4 falls to the IComparable case and a plain object to Default.
            foreach (var value in new object[] { "text", 4, new object() })
                TypeSwitch.Do(value,
                    TypeSwitch.Case<string>(s => got.Add("s:" + s.Length)),
                    TypeSwitch.Case<IComparable>(() => got.Add("comparable")),
                    TypeSwitch.Default(() => got.Add("other")));
            // Given a Type object, the switch matches on that type itself, so typeof(int) meets
            // the ValueType case.
            TypeSwitch.Do(typeof(int), TypeSwitch.Case<ValueType>(() => got.Add("type")));
            Assert.Equal(new[] { "s:4", "comparable", "other", "type" }, got);
        }
    }
}
