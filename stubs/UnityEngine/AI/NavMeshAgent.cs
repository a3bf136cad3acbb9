// Stand-in for Unity's UnityEngine.AI.NavMeshAgent. There is no baked navigation mesh: each frame the
// agent moves in a straight line towards its destination at its speed.
namespace UnityEngine.AI
{
    public partial class NavMeshAgent : Behaviour
    {
        private Vector3? _destination;

        public float speed { get; set; } = 3.5f;

        public Vector3 destination
        {
            get { return _destination ?? transform.position; }
            set { _destination = value; }
        }

        internal override void EngineUpdate()
        {
            if (_destination.HasValue)
                transform.position = Vector3.MoveTowards(transform.position, _destination.Value, speed * Time.deltaTime);
        }
    }
}
