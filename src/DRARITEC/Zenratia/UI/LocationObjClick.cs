using DRARITEC.EntitySystem;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// A location on the map's carousel. Selected, it starts its level if it is the location of the
    /// current quest or one already complete, and the full version is not needed to play on.
    /// </summary>
    public class LocationObjClick : SceneObject
    {
        [SerializeField]
        private EntityIDs _locationId;

        [Dependency]
        public GameController GameController { get; set; }

        [Dependency]
        public UserState UserState { get; set; }

        public void SelectLocation()
        {
            if (_locationId != UserState.CurrentLocationType && !UserState.IsLocationComplete(_locationId) || GameController.IsNeedPurchaseForPlayingGame())
            {
                return;
            }

            GameController.StartLevel(_locationId);
        }
    }
}
