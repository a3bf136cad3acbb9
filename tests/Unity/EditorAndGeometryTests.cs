/*
 * Exercises the editor popup search state and controls, the 2D and 3D line segment types and the
 * vector helpers, checking each against small worked inputs. No frames are driven, so every
 * assertion follows straight from a single call or property read.
 */
using DRARITEC.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class EditorAndGeometryTests
    {
        private enum Fruit
        {
            Apple,
            Apricot,
            Banana
        }

        [Fact]
        public void PopupSearchStateFiltersAndTracksTheSelection()
        {
            // The filter on "AP" keeps Apple and Apricot. So the search matches prefixes without
            // regard to case.
            var state = new PopupSearchState<Fruit>(true);
            state.SearchWord = "AP";
            // Index 2 yields Banana even though the filtered query holds only two names, so
            // SelectedIndex indexes the full option list.
            state.SelectedIndex = 2;
            Assert.Equal((Fruit.Banana, true), (state.SelectedItem, state.IsSelectedItemChanged));
            // Assigning the same index again clears IsSelectedItemChanged, so the flag reports
            // only a change from the previous selection.
            state.SelectedIndex = 2;

            Assert.Equal(new[] { "Apple", "Apricot" }, state.Query);
            Assert.False(state.IsSelectedItemChanged);
            // For a reference type with nothing selected, SelectedItem is the type's default,
            // null.
            Assert.Null(new PopupSearchState<string>().SelectedItem);
        }

        [Fact]
        public void CustomControlsReturnTheirInput()
        {
            var state = new PopupSearchState<Fruit>();
            Assert.Equal(Fruit.Banana, CustomControls.PopupSearch("Fruit", Fruit.Banana, state));
            // DisplayedOptions is filled with all three enum values when no search word is set.
            Assert.Equal(3, state.DisplayedOptions.Count);
            Assert.Equal(1, CustomControls.PopupSearch("Name", 1, new PopupSearchState<string>()));
            // A value missing from the option list comes back unchanged.
            Assert.Equal(Fruit.Apricot, CustomControls.Popup("Fruit", Fruit.Apricot, new[] { Fruit.Apple }));
            // With no options at all, the result is the enum's first value, Apple.
            Assert.Equal(Fruit.Apple, CustomControls.Popup("Fruit", Fruit.Banana, new Fruit[0]));
        }

        [Fact]
        public void SegmentsMeasureAndIntersect()
        {
            var floor = new LineSegment2(Vector2.zero, new Vector2(2f, 0f));
            // Start, direction and length: (1,-1) plus up times 2 ends at (1,1), crossing the
            // floor at x = 1.
            var post = new LineSegment2(new Vector2(1f, -1f), Vector2.up, 2f);
            Assert.True(floor.Intersection(post, out var hit));
            Assert.Equal(new Vector2(1f, 0f), hit);
            Assert.True(floor.Intersection(new Vector3(1.5f, 5f, 0f), Vector3.down, out hit));
            Assert.Equal(new Vector2(1.5f, 0f), hit);
            // Parallel segments do not meet, and the out value is left with float.MaxValue
            // components.
            Assert.False(floor.Intersection(new LineSegment2(new Vector2(0f, 1f), new Vector2(2f, 1f)), out hit));
            Assert.Equal(float.MaxValue, hit.x);
            // Projection of (1,5) is 1 over the length 2, giving 0.5 as a fraction along the
            // segment. Cross with (1,1) gives 1, matching a unit direction.
            Assert.Equal((0.5f, 1f), (floor.Projection(new Vector2(1f, 5f)), floor.Cross(new Vector2(1f, 1f))));

            var beam = new LineSegment3(new Vector3(0f, 0f, 1f), new Vector3(0f, 4f, 1f));
            // The center is the midpoint (0,2,1). The point's y of 1 over length 4 projects to
            // 0.25.
            Assert.Equal((new Vector3(0f, 2f, 1f), 0.25f), (beam.Center, beam.Projection(new Vector3(3f, 1f, 0f))));
            var shaft = new LineSegment3(new Vector3(1f, 0f, 1f), new Vector3(1f, 0f, 3f));
            // Direction is the normalized difference, while Vector is the raw end minus start.
            Assert.Equal<Vector3>(new Vector3(0f, 0f, 1f), shaft.Direction);
            Assert.Equal<Vector3>(new Vector3(0f, 0f, 2f), shaft.Vector);
        }

        [Fact]
        public void VectorHelpersInterpolateAndCompareDirections()
        {
            // 5 is halfway through 0..10, so the result is halfway between the two vectors.
            Assert.Equal(new Vector3(5f, 0f, 0f), VectorUtils.Linear(5f, 0f, 10f, Vector3.zero, new Vector3(10f, 0f, 0f)));
            // 15 lies past the range end, so LinearClamp holds it at the end vector.
            Assert.Equal(new Vector3(10f, 0f, 0f), VectorUtils.LinearClamp(15f, 0f, 10f, Vector3.zero, new Vector3(10f, 0f, 0f)));
            // Unity's == compares vectors approximately, which absorbs the float error of
            // cos(PI/2).
            Assert.True(VectorUtils.MakeByAngle(Mathf.PI / 2f, 2f) == new Vector2(0f, 2f));
            // A right triangle with legs 4 and 3 has area 6, checked to four decimal places.
            Assert.Equal(6f, VectorUtils.TriangleArea(Vector2.zero, new Vector2(4f, 0f), new Vector2(0f, 3f)), 4);
            // Equals compares direction only: right and (5,0,0) match despite their lengths.
            Assert.True(VectorUtils.Equals(Vector3.right, new Vector3(5f, 0f, 0f)));
            Assert.False(VectorUtils.Equals(Vector3.right, Vector3.up));
        }
    }
}
