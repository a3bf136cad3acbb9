/*
 * Holds the levels of one scene of a location, in order.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Zenratia.Biomes
{
    [Serializable]
    public class SceneSettings
    {
        public List<LevelSettings> Levels = new List<LevelSettings>();
    }
}
