// Stand-in for Unity's UnityEngine.Rigidbody, rotation only: torques gather during the frame, then each
// frame they integrate into angularVelocity (mass and inertia of 1, capped at maxAngularVelocity), which
// turns the transform. There is no gravity and no collision response.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public partial class Rigidbody : Component
    {
        private Vector3 _angularAcceleration;
        private Vector3 _angularVelocity;

        public float maxAngularVelocity { get; set; } = 7f;

        public Vector3 angularVelocity
        {
            get { return _angularVelocity; }
            set { _angularVelocity = Vector3.ClampMagnitude(value, maxAngularVelocity); }
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            var world = transform.rotation * torque;
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange)
                angularVelocity += world;
            else
                _angularAcceleration += world;
        }

        internal override void EngineUpdate()
        {
            angularVelocity += _angularAcceleration * Time.deltaTime;
            _angularAcceleration = Vector3.zero;
            var step = _angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
            if (step > 0f)
                transform.rotation = Quaternion.AngleAxis(step, _angularVelocity.normalized) * transform.rotation;
        }
    }
}
