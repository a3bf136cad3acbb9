using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem;

namespace DRARITEC.Zenratia.Biomes
{
    /// <summary>
    /// A location of the map with its scenes; the levels of its first scene are played in the run order.
    /// </summary>
    [Serializable]
    public class LocationSettings
    {
        public EntityIDs LocationID;
        public List<SceneSettings> Scenes = new List<SceneSettings>();
    }
}
