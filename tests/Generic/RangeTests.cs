/*
 * Tests integer and float ranges. It covers their accepted text forms, seeded random picks, lerp,
 * clamp, intersection and equality. It also checks that a FloatRange survives an XmlSerializer
 * round trip as a public field, and that malformed text throws FormatException.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using DRARITEC.Generic;
using Xunit;
using Assert = Xunit.Assert;
using Range = DRARITEC.Generic.Range;

namespace Game.Tests.Generic
{
    public class RangeTests
    {
        /// <summary>
        /// Public fields and a parameterless constructor let XmlSerializer write and read this
        /// class.
        /// </summary>
        public class Area
        {
            public FloatRange Span;
            public int Count;
        }

        [Fact]
        public void RangesParseLerpClampIntersectAndRoundTripXml()
        {
            // Parentheses and a semicolon are accepted, and reversed bounds are ordered, so (5;1)
            // gives 1..5.
            var range = Range.Parse("(5;1)");
            Assert.Equal(new[] { 1, 5 }, new[] { range.Lower, range.Upper });
            Assert.Equal(4, Range.Parse("4-7").Lower);
            // A single number sets both bounds.
            Assert.Equal(3, Range.Parse("3").Upper);
            Assert.InRange(range.Random(new System.Random(3)), 1, 4);

            var span = FloatRange.Parse("(6;2,5)");
            Assert.Equal(2.5f, span.Lower);
            // Halfway between 2.5 and 6 is 2.5 + 0.5 × 3.5 = 4.25.
            Assert.Equal(4.25f, span.Lerp(0.5f));
            Assert.Equal(6f, span.Clamp(9f));
            // Ranges that only touch at 6 count as intersecting, while one starting at 6.5 does
            // not.
            Assert.True(span.Intersect(new FloatRange(6f, 8f)));
            Assert.False(span.Intersect(new FloatRange(6.5f, 8f)));
            Assert.True(span == FloatRange.Parse("2.5;6"));

            var serializer = new XmlSerializer(typeof(Area));
            var text = new StringWriter();
            serializer.Serialize(text, new Area { Span = span, Count = 3 });
            var back = (Area)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(span, back.Span);
            Assert.Equal(3, back.Count);
        }

        [Fact]
        public void MalformedRangesThrowFormatException()
        {
            Assert.Throws<FormatException>(() => Range.Parse("1;2;3"));
            // "-1-2" has a leading minus that clashes with the dash separator, so it is rejected.
            Assert.Throws<FormatException>(() => FloatRange.Parse("-1-2"));
        }
    }
}
