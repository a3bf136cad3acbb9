/*
 * Spins a rigidbody about its local x axis from the arrow keys and feeds its spin rate to a shader
 * property on a separate renderer. Motion amount is negative x angular velocity divided by 100,
 * then clamped to plus or minus 0.25.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    private static class Uniforms
    {
        /// <summary>
        /// Caches the shader property id once, so `Update` avoids a string lookup every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    // Start is called before the first frame update
    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raising the angular-speed cap lets the wheel reach the spin rates that the motion
        // scaling below expects.
        m_Rigidbody.maxAngularVelocity = 100.0f;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0, 0), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0, 0), ForceMode.Acceleration);

        // For example, x angular velocity -10 gives 0.1. Any magnitude of 25 or more hits the
        // clamp.
        var motionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
    }
}
