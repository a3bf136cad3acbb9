/*
 * Checks that one DebugDraw instance sends each shape to the renderer type selected at that
 * moment. The recorded output is then read back from GL, Debug and Gizmos. It also checks that
 * CircleFilled throws on the gizmo renderer.
 */
using System;
using DRARITEC.Unity.DebugUtils;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class DebugDrawTests : EngineTest
    {
        [Fact]
        public void ShapesReachEachRendererType()
        {
            var draw = DebugDraw.Instance;
            draw.EdgeCount = 16;
            draw.Color = Color.red;
            draw.SetRendererType(DebugDraw.RendererType.GL);
            draw.Circle(Vector3.zero, Quaternion.identity, 2f);
            draw.SetRendererType(DebugDraw.RendererType.GL2D);
            draw.RectangleFilled(Vector3.zero, Quaternion.identity, new Rect(0f, 0f, 4f, 2f));
            draw.SetRendererType(DebugDraw.RendererType.DEBUG);
            draw.Box(Vector3.zero, Quaternion.identity, new Bounds(Vector3.zero, Vector3.one));
            draw.SetRendererType(DebugDraw.RendererType.GIZMO);
            draw.Cross(Vector3.zero, Quaternion.identity, 1f);
            Assert.Throws<NotImplementedException>(() => draw.CircleFilled(Vector3.zero, Quaternion.identity, 1f));

            var circle = GL.Drawn[0];
            // With EdgeCount 16 the circle is drawn as 16 segments in GL.LINES mode, two vertices
            // each, giving 32 vertices, every one at radius 2 from the centre.
            Assert.Equal((GL.LINES, 32, false), (circle.Mode, circle.Vertices.Count, circle.PixelMatrix));
            Assert.All(circle.Vertices, v => Assert.Equal(2f, v.magnitude, 4));
            var rectangle = GL.Drawn[1];
            // The filled rectangle is two triangles with six vertices, drawn with the pixel matrix
            // because GL2D was selected.
            Assert.Equal((GL.TRIANGLES, 6, true), (rectangle.Mode, rectangle.Vertices.Count, rectangle.PixelMatrix));
            // A box has 12 edges, and each becomes one debug line.
            Assert.Equal(12, Debug.DrawnLines.Count);
            // The cross gives three gizmo lines, all in the colour set above, and Gizmos.color is
            // back to white afterwards.
            Assert.Equal(3, Gizmos.Drawn.Count);
            Assert.All(Gizmos.Drawn, line => Assert.Equal(Color.red, line.Color));
            Assert.Equal(Color.white, Gizmos.color);
        }
    }
}
