using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Zenratia.Config
{
    /// <summary>
    /// The free games per location, loaded from Resources/Config/FreeGame.
    /// </summary>
    public class FreeGameConfig : ScriptableObject
    {
        public List<FreeGame> FreeGameSettings = new List<FreeGame>();
    }
}
