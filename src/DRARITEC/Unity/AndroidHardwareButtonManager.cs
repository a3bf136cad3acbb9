/*
 * Polls Unity input every frame and turns presses of Escape, Home and Menu into BackButtonDown,
 * HomeButtonDown and MenuButtonDown events. Unity reports the Android back button as Escape.
 */
using System;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Unity
{  
    public class AndroidHardwareButtonManager : SceneObject, IDependent
    {
        private const KeyCode BackButtonKey = KeyCode.Escape;
        private const KeyCode HomeButtonKey = KeyCode.Home;
        private const KeyCode MenuButtonKey = KeyCode.Menu;
        
        public event Action BackButtonDown;
        public event Action HomeButtonDown;
        public event Action MenuButtonDown;

        /// <summary>
        /// Empty body that satisfies IDependent; the manager needs no setup after injection.
        /// </summary>
        public void OnInjected()
        {
            
        }

        //for detecting android buttons use Input.GetKeyDown
        private void Update () {
            // GetKeyDown is true only in the frame a key goes down, so each press raises one
            // event. Several events can fire in the same frame.
            if (Input.GetKeyDown(BackButtonKey) && BackButtonDown != null)
            {
                BackButtonDown();
            }
            if (Input.GetKeyDown(HomeButtonKey) && HomeButtonDown != null)
            {
                HomeButtonDown();
            }
            if (Input.GetKeyDown(MenuButtonKey) && MenuButtonDown != null)
            {
                MenuButtonDown();
            }
        }
    }
}
