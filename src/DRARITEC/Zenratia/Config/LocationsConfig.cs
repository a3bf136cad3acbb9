using System.Collections.Generic;
using DRARITEC.Zenratia.Biomes;
using UnityEngine;

namespace DRARITEC.Zenratia.Config
{
    /// <summary>
    /// The locations, their scenes and levels, loaded from Resources/Config/Locations.
    /// </summary>
    public class LocationsConfig : ScriptableObject
    {
        public List<LocationSettings> LocationsSettings = new List<LocationSettings>();
    }
}
