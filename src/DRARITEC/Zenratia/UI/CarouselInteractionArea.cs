/*
 * Turns pointer input on a UI area into control of a Carousel, which must be assigned before
 * Start. Pointer down records the x position and starts rotation, drags pass a scaled offset to
 * the carousel, and pointer up snaps to the nearest item and raises EventPointerUp. A click
 * without a drag raycasts from the carousel's camera to select a location.
 */
using System.Linq;
using Sidema.CarouselPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DRARITEC.Zenratia.UI
{
    public class CarouselInteractionArea : MonoBehaviour,  IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [HideInInspector] public Carousel Carousel;

        private Camera _carouselCamera;

        private float _lastPosX;

        void Start()
        {
            _carouselCamera = Carousel.transform.root.GetComponentInChildren<Camera>();
        }

        public void OnDrag(PointerEventData eventData) 
        {
            // Measured against the x stored at pointer down, so it is the total offset since the
            // press: pressed at 500 and now at 420 gives 80, passed on as 20.
            var delta = _lastPosX - Input.mousePosition.x;
            
            Carousel.UpdateRotation(delta / 4f);
            var ray = _carouselCamera.ScreenPointToRay(eventData.position);
            Debug.DrawRay(ray.origin, ray.direction);
        }

        public void OnPointerDown(PointerEventData eventData) 
        {
            _lastPosX = eventData.position.x;
            Carousel.StartRotation();
        }

        public void OnPointerUp(PointerEventData eventData) 
        {
            var angleOffset = 360f / Carousel.count;

            // Rounds to the nearest item slot: with 6 items each slot is 60 degrees, so 130 gives
            // 2, and 350 rounds to 6, which wraps to 0.
            int selIndex = Mathf.RoundToInt(Carousel.currentRotation / angleOffset) % Carousel.count;

            Carousel.SetSelection(selIndex, null);
            
            EventPointerUp?.Invoke();
        }

        public event System.Action EventPointerUp;

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click that ends a drag is ignored, so a rotation does not also select a location.
            if (eventData.dragging)
                return;
            
            var ray = _carouselCamera.ScreenPointToRay(eventData.position);
            Debug.DrawRay(ray.origin, ray.direction);
            // Hits are taken nearest first, so the nearest LocationObjClick is selected.
            var castedHits = Physics.RaycastAll(ray).OrderBy(h => h.distance);
            foreach (var hit in castedHits)
            {
                var location = hit.transform.GetComponent<LocationObjClick>();
                if (location != null)
                {
                    location.SelectLocation();
                    return;
                }

            }
        }
    }
}
