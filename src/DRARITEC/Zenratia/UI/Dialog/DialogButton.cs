/*
 * Speech-bubble button type that DialogView picks per speaker; it adds a ReservedForPlayer flag.
 */
using UnityEngine;

namespace DRARITEC.Zenratia.UI.Dialog
{
    public class DialogButton : AnimatedButton
    {
        public bool ReservedForPlayer;
       
    }
}
