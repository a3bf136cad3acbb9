/*
 * Draws debug shapes through the single Instance, which the static constructor creates with GL
 * rendering, materials and default settings. Each shape method builds a world-space vertex array
 * from a position/rotation/scale matrix and passes it to Line, PolyLine or Polygon. Those three
 * forward the array to the line or triangle callback chosen by SetRendererType. Color, Duration
 * and DepthTest are read when a shape is rendered, and EdgeCount sets how many segments a round
 * shape gets. GL modes draw straight into the current render target, Debug mode uses
 * Debug.DrawLine, and Gizmo mode uses the Gizmos API.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
    public class DebugDraw
    {
        /// <summary>
        /// DEBUG and GIZMO have no triangle renderer, so filled shapes with three or more points
        /// throw NotImplementedException in those modes.
        /// </summary>
        public enum RendererType
        {
            GL,
            GL2D,
            DEBUG,
            GIZMO
        }

        public static DebugDraw Instance { get; private set; }

        private delegate void RenderLinesCallback(Vector3[] points, bool closed);
        private delegate void RenderTrianglesCallback(Vector3[] points);

        private RenderLinesCallback _currentRenderLinesCallback;
        private RenderTrianglesCallback _currentRenderTrianglesCallback;

        private Material _glRenderersMaterialZTest;
        private Material _glRenderersMaterialNoZTest;

        /// <summary>
        /// Swaps both callbacks together. A value outside the four cases leaves the previous
        /// callbacks in place.
        /// </summary>
        public void SetRendererType(RendererType rendererType)
        {
            switch (rendererType)
            {
                case RendererType.GL:
                    _currentRenderLinesCallback = RenderLinesGL;
                    _currentRenderTrianglesCallback = RenderTrianglesGL;
                    return;
                case RendererType.GL2D:
                    _currentRenderLinesCallback = RenderLinesGL2D;
                    _currentRenderTrianglesCallback = RenderTrianglesGL2D;
                    return;
                case RendererType.DEBUG:
                    _currentRenderLinesCallback = RenderLinesDebug;
                    _currentRenderTrianglesCallback = RenderNotImplemented;
                    return;
                case RendererType.GIZMO:
                    _currentRenderLinesCallback = RenderLinesGizmo;
                    _currentRenderTrianglesCallback = RenderNotImplemented;
                    return;
            }
        }

        public Color Color { get; set; }
        /// <summary>
        /// Number of vertices on a circle outline. At 0 the arrays are empty and PolyLine only logs
        /// a warning.
        /// </summary>
        public int EdgeCount { get; set; }
        public float Duration { get; set; }
        public bool DepthTest { get; set; }

        /// <summary>
        /// Runs on the first use of the class. InitRenderers therefore searches the scene for
        /// DebugDrawSettings at that moment, and only then.
        /// </summary>
        static DebugDraw()
        {
            Instance = new DebugDraw();
            Instance.SetRendererType(RendererType.GL);
            Instance.InitRenderers();
            Instance.Color = Color.white;
            Instance.EdgeCount = 16;
            Instance.Duration = 0.1F;
            Instance.DepthTest = true;
        }

        private DebugDraw() {}

        public void Line(Vector3 start, Vector3 end)
        {
            // Allocates a new two-point array on each call.
            _currentRenderLinesCallback(new[] { start, end }, false);
        }

        public void PolyLine(Vector3[] points, bool closed = false)
        {
            // A two-point array goes to Line, so the closed flag is ignored there.
            if (points.Length < 2)
            {
                Debug.LogWarning("DebugDraw::PolyLine: Not enough points: " + points.Length);
            }
            else if (points.Length == 2)
            {
                Line(points[0], points[1]);
            }
            else
            {
                _currentRenderLinesCallback(points, closed);
            }
        }

        public void Polygon(Vector3[] points)
        {
            // A single point becomes a zero-length line. An empty array falls through to the
            // triangle callback, which draws nothing in GL modes and throws in the others.
            if (points.Length == 1)
            {
                Line(points[0], points[0]);
            }
            else if (points.Length == 2)
            {
                Line(points[0], points[1]);
            }
            else
            {
                // The triangle renderers fan out from points[0], so the shape should be convex as
                // seen from that vertex.
                _currentRenderTrianglesCallback(points);
            }
        }

        public void Circle(Vector3 position, Quaternion rotation, float radius)
        {
            Vector3[] points = new Vector3[EdgeCount];
            // With the default EdgeCount of 16 the step is pi/8, which is 22.5 degrees.
            float stepAngle = 2 * Mathf.PI / EdgeCount;
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
            for (int i = 0; i < EdgeCount; i++)
            {
                float angle = i * stepAngle;
                // Unit circle in the local XY plane. The Vector2 converts to a Vector3 with z 0,
                // and the matrix scales it by the radius.
                points[i] = matrix.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
            }
            PolyLine(points, true);
        }

        public void CircleFilled(Vector3 position, Quaternion rotation, float radius)
        {
            Vector3[] points = new Vector3[EdgeCount];
            float stepAngle = 2 * Mathf.PI / EdgeCount;
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
            for (int i = 0; i < EdgeCount; i++)
            {
                float angle = i * stepAngle;
                points[i] = matrix.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)));
            }
            Polygon(points);
        }

        public void StarFilled(Vector3 position, Quaternion rotation, float minRadius, float maxRadius)
        {
            // Twice EdgeCount because the tips and the inner corners alternate.
            int pointCount = EdgeCount * 2;
            Vector3[] points = new Vector3[pointCount + 2];
            float stepAngle = 2 * Mathf.PI / pointCount;
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one * maxRadius);
            // Centre point, so the fan of triangles spans from the middle rather than from a rim
            // vertex.
            points[0] = matrix.MultiplyPoint3x4(Vector2.zero);

            // Tips sit at 1 in the unit space that the matrix scales by maxRadius, and inner
            // corners sit at this ratio.
            float radiusRatio = minRadius / maxRadius;
            // One extra pass lands on angle 2*pi and repeats the first tip, which closes the fan.
            // With EdgeCount 16 that gives 33 rim points plus the centre, filling all 34 slots.
            for (int i = 0; i < pointCount + 1; i++)
            {
                float angle = i * stepAngle;
                float radius = (i & 1) == 0 ? 1 : radiusRatio;
                points[i + 1] = matrix.MultiplyPoint3x4(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius);
            }
            Polygon(points);
        }

        public void Rectangle(Vector3 position, Quaternion rotation, Rect rect)
        {
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
            // Corners in order around the rectangle in the local XY plane at z 0, so the closed
            // polyline traces its outline.
            var points = new[]
            {
                matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMin, 0.0F)),
                matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMin, 0.0F)),
                matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0.0F)),
                matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMax, 0.0F))
            };
            PolyLine(points, true);
        }

        public void RectangleFilled(Vector3 position, Quaternion rotation, Rect rect)
        {
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
            var points = new[]
            {
                matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMin, 0.0F)),
                matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMin, 0.0F)),
                matrix.MultiplyPoint3x4(new Vector3(rect.xMax, rect.yMax, 0.0F)),
                matrix.MultiplyPoint3x4(new Vector3(rect.xMin, rect.yMax, 0.0F))
            };
            Polygon(points);
        }

        public void Box(Vector3 position, Quaternion rotation, Bounds bounds)
        {
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one);
            var max = bounds.max;
            var min = bounds.min;
            // Both faces list their corners in the same x/y order, so index i on one face matches
            // index i on the other when the loop draws the four connecting edges.
            var pointsMax = new[]
            {
                matrix.MultiplyPoint3x4(new Vector3(max.x, max.y, max.z)),
                matrix.MultiplyPoint3x4(new Vector3(max.x, min.y, max.z)),
                matrix.MultiplyPoint3x4(new Vector3(min.x, min.y, max.z)),
                matrix.MultiplyPoint3x4(new Vector3(min.x, max.y, max.z))
            };
            var pointsMin = new[]
            {
                matrix.MultiplyPoint3x4(new Vector3(max.x, max.y, min.z)),
                matrix.MultiplyPoint3x4(new Vector3(max.x, min.y, min.z)),
                matrix.MultiplyPoint3x4(new Vector3(min.x, min.y, min.z)),
                matrix.MultiplyPoint3x4(new Vector3(min.x, max.y, min.z))
            };
            PolyLine(pointsMax, true);
            PolyLine(pointsMin, true);
            for (int i = 0; i < 4; i++)
            {
                Line(pointsMax[i], pointsMin[i]);
            }
        }

        public void BoxCollider(BoxCollider collider)
        {
            var transform = collider.transform;
            // The size is multiplied by the transform's localScale, while the centre is passed as
            // stored.
            Box(transform.position, transform.rotation, new Bounds(collider.center, Vector3.Scale(collider.size, transform.localScale)));
        }

        public void Sphere(Vector3 position, Quaternion rotation, float radius)
        {
            Circle(position, rotation, radius);
            // A 90-degree turn about Y moves the XY circle into the YZ plane, and the next turn
            // about X gives the XZ plane, which makes three orthogonal rings.
            Circle(position, rotation * Quaternion.Euler(0, 90, 0), radius);
            Circle(position, rotation * Quaternion.Euler(90, 0, 0), radius);
        }

        public void SphereCollider(SphereCollider collider)
        {
            var transform = collider.transform;
            // The centre is rotated into world space, and the radius is used as stored.
            Sphere(transform.position + transform.rotation * collider.center, transform.rotation, collider.radius);
        }

        /// <summary>
        /// Draws a capsule outline in the local XY plane as two half circles joined by straight
        /// sides, which the closed polyline connects.
        /// </summary>
        public void CapsuleProjection(Vector3 position, Quaternion rotation, float radius, float height)
        {
            var pillarHeight = Mathf.Max(0, height - radius * 2);
            var matrix = Matrix4x4.TRS(position, rotation, Vector3.one * radius);
            // Example: EdgeCount 16 gives 9 points per half, a step of pi/9, and 18 points in all.
            var halfEdgeCount = EdgeCount / 2 + 1;
            var points = new Vector3[halfEdgeCount * 2];
            float stepAngle = Mathf.PI / halfEdgeCount;
            // Divided by radius because the matrix already scales by radius. Radius 0.5 and height
            // 2 give a pillar of 1 and an offset of 1 unit, which is 0.5 in world space.
            var postDelta = new Vector2(0, pillarHeight / 2 / radius);
            for (int i = 0; i < halfEdgeCount; i++)
            {
                float angle = i * stepAngle;
                var dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) + postDelta;
                points[i] = matrix.MultiplyPoint3x4(dir);
            }
            postDelta = -postDelta;
            // The second sweep covers angles from pi onward and is shifted down, forming the lower
            // cap.
            for (int i = halfEdgeCount; i < halfEdgeCount * 2; i++)
            {
                float angle = i * stepAngle;
                var dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) + postDelta;
                points[i] = matrix.MultiplyPoint3x4(dir);
            }
            PolyLine(points, true);
        }

        public void Capsule(Vector3 position, Quaternion rotation, float radius, float height, int direction)
        {
            // Indices 0, 1 and 2 turn the local up axis onto X, Y and Z respectively, and
            // direction is clamped to that range.
            var directionRotations = new Quaternion[] { Quaternion.Euler(0, 0, 90), Quaternion.identity, Quaternion.Euler(90, 0, 0) };
            var currentRotation = rotation * directionRotations[Mathf.Clamp(direction, 0, 2)];
            var pillarHeight = Mathf.Max(0, height - radius * 2);
            CapsuleProjection(position, currentRotation, radius, height);
            // The second outline is turned 90 degrees about the capsule axis, so the two outlines
            // cross.
            CapsuleProjection(position, currentRotation * Quaternion.Euler(0, 90, 0), radius, height);
            var pillarDelta = currentRotation * Vector3.up * (pillarHeight / 2);
            var circleRotation = currentRotation * Quaternion.Euler(90, 0, 0);
            // Rings around the axis where each cap meets the pillar.
            Circle(position + pillarDelta, circleRotation, radius);
            Circle(position - pillarDelta, circleRotation, radius);
        }

        public void VertCapsule(Vector3 from, Vector3 to, float radius)
        {
            // Drawn along the world Y axis through the midpoint, using only the from-to distance
            // and not its direction. The whole distance is the height, caps included.
            Capsule((from + to) / 2, Quaternion.identity, radius, (to - from).magnitude, 1);
        }

        public void CapsuleCollider(CapsuleCollider collider)
        {
            var transform = collider.transform;
            // The centre is rotated into world space without being scaled, and direction picks the
            // axis as in the collider.
            Capsule(transform.position + transform.rotation * collider.center, transform.rotation, collider.radius, collider.height, collider.direction);
        }

        public void Cross(Vector3 position, Quaternion rotation, float halfsize)
        {
            Vector3 forward = rotation * Vector3.forward;
            // Uses left rather than right; either one gives the same line because each line runs
            // from minus to plus halfsize.
            Vector3 right = rotation * Vector3.left;
            Vector3 up = rotation * Vector3.up;
            Line(position - forward * halfsize, position + forward * halfsize);
            Line(position - right * halfsize, position + right * halfsize);
            Line(position - up * halfsize, position + up * halfsize);
        }

        private void InitRenderers()
        {
            // Runs once, because the NoZTest material is set on every branch. A settings Material
            // takes precedence over a settings Shader, which takes precedence over the named
            // shaders.
            if (_glRenderersMaterialNoZTest == null)
            {
                var setting = UnityEngine.Object.FindObjectOfType<DebugDrawSettings>();
                if (setting != null && setting.Material != null)
                {
                    _glRenderersMaterialZTest = setting.Material;
                    // The same material serves both slots here and in the Shader branch, so
                    // DepthTest does not change GL output in those cases.
                    _glRenderersMaterialNoZTest = _glRenderersMaterialZTest;
                }
                else if (setting != null && setting.Shader != null)
                {
                    _glRenderersMaterialZTest = new Material(setting.Shader)
                    {
                        hideFlags = HideFlags.HideAndDontSave
                    };
                    _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                    _glRenderersMaterialNoZTest = _glRenderersMaterialZTest;
                }
                else
                {
                    var zTestShader = Shader.Find("Debug/Draw3D ZTest");
                    if (zTestShader != null)
                    {
                        _glRenderersMaterialZTest = new Material(zTestShader)
                        {
                            hideFlags = HideFlags.HideAndDontSave
                        };
                        _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                    }
                    else
                    {
                        // Fallback used when the named debug shader is not found.
                        _glRenderersMaterialZTest = new Material(Shader.Find("Legacy Shaders/Diffuse"))
                        {
                            hideFlags = HideFlags.HideAndDontSave
                        };
                        _glRenderersMaterialZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                    }

                    var noZTestShader = Shader.Find("Debug/Draw3D No ZTest");
                    if (noZTestShader != null)
                    {
                        _glRenderersMaterialNoZTest = new Material(noZTestShader)
                        {
                            hideFlags = HideFlags.HideAndDontSave
                        };
                        _glRenderersMaterialNoZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                    }
                    else
                    {
                        _glRenderersMaterialNoZTest = new Material(Shader.Find("Legacy Shaders/Diffuse"))
                        {
                            hideFlags = HideFlags.HideAndDontSave
                        };
                        _glRenderersMaterialNoZTest.shader.hideFlags = HideFlags.HideAndDontSave;
                    }
                }
            }
        }

        private void SelectMaterial()
        {

            // SetPass(0) activates the material's first pass for the GL calls that follow, so it
            // has to come before GL.Begin. If depth testing is off, or the depth-test material is
            // missing, this falls back to the no-depth-test material.
            if (DepthTest && _glRenderersMaterialZTest != null)
            {
                _glRenderersMaterialZTest.SetPass(0);
            }
            else if (_glRenderersMaterialNoZTest != null)
            {
                _glRenderersMaterialNoZTest.SetPass(0);
            }
        }

        private void RenderLinesGL(Vector3[] points, bool closed)
        {
            SelectMaterial();
            // Push and Pop keep the caller's GL matrices unchanged across the draw.
            GL.PushMatrix();
            // GL.LINES consumes vertices in pairs, so each segment emits both of its ends, and
            // closing adds a last-to-first pair.
            GL.Begin(GL.LINES);
            GL.Color(Color);
            for (int i = 0; i < points.Length - 1; i++)
            {
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }
            if (closed)
            {
                GL.Vertex(points[points.Length - 1]);
                GL.Vertex(points[0]);
            }
            GL.End();
            GL.PopMatrix();
        }

        private void RenderLinesGL2D(Vector3[] points, bool closed)
        {
            SelectMaterial();
            GL.PushMatrix();
            // Switches to pixel coordinates with the origin at the bottom left, so the points must
            // be screen pixels.
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);
            GL.Color(Color);
            for (int i = 0; i < points.Length - 1; i++)
            {
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }
            if (closed)
            {
                GL.Vertex(points[points.Length - 1]);
                GL.Vertex(points[0]);
            }
            GL.End();
            GL.PopMatrix();
        }

        private void RenderLinesDebug(Vector3[] points, bool closed)
        {
            for (int i = 0; i < points.Length - 1; i++)
            {
                // Each line stays for Duration seconds and is depth-tested only if DepthTest is
                // set.
                Debug.DrawLine(points[i], points[i + 1], Color, Duration, DepthTest);
            }
            if (closed)
            {
                Debug.DrawLine(points[points.Length - 1], points[0], Color, Duration, DepthTest);
            }
        }

        private void RenderLinesGizmo(Vector3[] points, bool closed)
        {
            // Saves the Gizmos colour and restores it at the end, so the caller's colour survives
            // the draw.
            var oldColor = Gizmos.color;
            Gizmos.color = Color;
            for (int i = 0; i < points.Length - 1; i++)
            {
                Gizmos.DrawLine(points[i], points[i + 1]);
            }
            if (closed)
            {
                Gizmos.DrawLine(points[points.Length - 1], points[0]);
            }
            Gizmos.color = oldColor;
        }

        private void RenderTrianglesGL(Vector3[] points)
        {
            SelectMaterial();
            GL.PushMatrix();
            GL.Begin(GL.TRIANGLES);
            GL.Color(Color);
            // A fan of triangles: n points make n-2 triangles, each sharing points[0].
            for (int i = 1; i < points.Length - 1; i++)
            {
                GL.Vertex(points[0]);
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }
            GL.End();
            GL.PopMatrix();
        }

        private void RenderTrianglesGL2D(Vector3[] points)
        {
            SelectMaterial();
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.TRIANGLES);
            GL.Color(Color);
            for (int i = 1; i < points.Length - 1; i++)
            {
                GL.Vertex(points[0]);
                GL.Vertex(points[i]);
                GL.Vertex(points[i + 1]);
            }
            GL.End();
            GL.PopMatrix();
        }

        private void RenderNotImplemented(Vector3[] points)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Scene component that InitRenderers looks up once to supply a custom material or shader for
    /// GL drawing.
    /// </summary>
    class DebugDrawSettings : MonoBehaviour
    {
        public Shader Shader;
        public Material Material;
    }
}
