// Stand-in for Unity's UnityEngine.CanvasGroup: the group's alpha. Nothing is drawn.
namespace UnityEngine
{
    public sealed partial class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;

        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
    }
}
