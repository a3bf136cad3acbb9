// Stand-in for the CarouselPro asset's Sidema.CarouselPro.Carousel, with the project's StartRotation and
// UpdateRotation: its items are its children, one every 360/count degrees, and it turns about its up axis.
using System;
using UnityEngine;

namespace Sidema.CarouselPro
{
    public class Carousel : MonoBehaviour
    {
        private float _rotationAtStart;

        public int count { get { return transform.childCount; } }

        public float currentRotation { get; private set; }

        public void SetSelection(int index, Action onComplete = null)
        {
            Turn(index * 360f / count);
            onComplete?.Invoke();
        }

        public void StartRotation()
        {
            _rotationAtStart = currentRotation;
        }

        public void UpdateRotation(float delta)
        {
            Turn(_rotationAtStart + delta);
        }

        private void Turn(float rotation)
        {
            currentRotation = Mathf.Repeat(rotation, 360f);
            transform.localRotation = Quaternion.Euler(0f, -currentRotation, 0f);
        }
    }
}
