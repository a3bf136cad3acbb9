/*
 * Serializable pairing of an animation name with the speed curve that AnimatorStateHandler
 * registers under that name's hash.
 */
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils {
  [System.Serializable]
  public class SpeedCurveParameters {
    public SpeedCurveParameters(string animationName, AnimationCurve curve) {
      AnimationName = animationName;
      Curve = curve;
    }

    public SpeedCurveParameters() {
    }

    [SerializeField] public string AnimationName;
    
    [SerializeField] public AnimationCurve Curve;
  }
}
