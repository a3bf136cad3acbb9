/*
 * Tests number parsing that ignores the current culture's decimal separator, enum parsing, and a
 * set of MathUtils helpers for min tracking, clamping, range mapping, fractional parts and angle
 * folding.
 */
using System;
using System.Globalization;
using DRARITEC.Generic;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Generic
{
    public class NumbersTests
    {
        private enum Mode { Off, On }

        [Fact]
        public void ParseAcceptsDotAndCommaUnderEitherCulture()
        {
            // The culture is process-wide, so it is restored in finally even if an assertion
            // fails.
            var saved = CultureInfo.CurrentCulture;
            try
            {
                var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                comma.NumberFormat.NumberDecimalSeparator = ",";
                // Both a dot and a comma are parsed under each culture, which shows the result
                // does not depend on CultureInfo.CurrentCulture.
                foreach (var culture in new[] { CultureInfo.InvariantCulture, comma })
                {
                    CultureInfo.CurrentCulture = culture;
                    Assert.Equal(1.5f, "1.5".ToFloat());
                    Assert.Equal(1.5f, Parse.ToFloat("1,5"));
                    Assert.Equal(-0.25, Parse.ToDouble("-0,25"));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
            Assert.Equal(-12, Parse.ToInt(" -12 "));
            // Enum names match regardless of case, and ToEnumFromInt reads the numeric value.
            Assert.Equal(Mode.On, Parse.ToEnum<Mode>("on"));
            Assert.Equal(Mode.On, Parse.ToEnumFromInt<Mode>("1"));
        }

        [Fact]
        public void MathHelpersClampRerangeAndFoldAngles()
        {
            var min = 5;
            // UpdateMin returns true only when the new value lowers the stored minimum.
            Assert.True(MathUtils.UpdateMin(ref min, 3));
            Assert.False(MathUtils.UpdateMin(ref min, 4));
            Assert.Equal(3, min);

            // The bounds are passed high-first and still clamp 12 to 10.
            Assert.Equal(10, MathUtils.Clamp(12, 10, 0));
            Assert.Equal(0.5f, MathUtils.Clamp(0.5f, 1f, 0f));
            // 5 is halfway through 0..10, so it maps to 100 + 0.5 × 100 = 150.
            Assert.Equal(150f, 5f.Rerange(0f, 10f, 100f, 200f));
            Assert.Equal(1f, MathUtils.RerangeClamp(15f, 0f, 10f, 0f, 1f));
            // The fractional part keeps the sign of the input.
            Assert.Equal(-0.25f, (-1.25f).Fpart());
            // 3π/2 folds to −π/2.
            Assert.Equal(-Math.PI / 2, MathUtils.AngleNormalize((float)(3 * Math.PI / 2)), 5);
            // The difference wraps across 0°: from 350° to 10° is 20°.
            Assert.Equal(20.0, MathUtils.AngleDiff(350f * UnityEngine.Mathf.Deg2Rad, 10f * UnityEngine.Mathf.Deg2Rad) * UnityEngine.Mathf.Rad2Deg, 3);
            Assert.True(4.IsWithinRange(4, 1, MathUtils.IncludeBoundaries.Upper));
            // With only the lower bound included, 4 is outside 1..4.
            Assert.False(4.IsWithinRange(1, 4, MathUtils.IncludeBoundaries.Lower));
        }
    }
}
