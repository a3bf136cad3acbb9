/*
 * Selection helpers that keep their state in a PopupSearchState. The generic PopupSearch fills the
 * state's options on first use, from an enum's values or from the type's public fields. It then
 * sets the selected index from the passed item and returns the state's selected item. Popup draws
 * only GUILayout labels and returns the passed item unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Unity
{
    public static class CustomControls
    {
        public static T PopupSearch<T>(string label, T selectedItem, PopupSearchState<T> state )
        {
            if (state == null)
            {
                Debug.LogError("[CustomControls] state is null"); return selectedItem;
            }
            
            if (state.DisplayedOptions == null)
            {
                if (typeof(T).IsEnum)
                {
                    // Options appear in the order Enum.GetValues returns them.
                    state.DisplayedOptions = Enum.GetValues(typeof(T)).Cast<T>().ToList();
                }
                else
                {
                    var fields = typeof(T).GetFields();
                    // For static fields, GetValue ignores its argument, so this reads each public
                    // static field's value as an option of type T.
                    state.DisplayedOptions = fields.Select(f => (T) f.GetValue(f)).ToList();
                }
            }

            // IndexOf gives -1 when the item is not in the list, and SelectedItem then returns
            // default(T).
            state.SelectedIndex = state.DisplayedOptions.IndexOf(selectedItem);

            PopupSearch(label, state);
            
            return state.SelectedItem;
        }

        /// <summary>
        /// Passes the index through the state and returns the state's index afterwards.
        /// </summary>
        public static int PopupSearch( string label, int selectedIndex, PopupSearchState<string> state )
        {
            state.SelectedIndex = selectedIndex;
            PopupSearch( label, state );
            return state.SelectedIndex;
        }

        public static void PopupSearch<T>( string label, PopupSearchState<T> state )
        {
        }

         public static T Popup<T>(string label, T selectedItem, IList<T> displayedOptions, params GUILayoutOption[] options)
    {
        // A null or empty list draws a label and returns default(T) instead of the selected item.
        if (displayedOptions == null || displayedOptions.Any() == false)
        {
            GUILayout.Label("Список пустой", options);
            return default(T);
        }

        displayedOptions.IndexOf(selectedItem);
        
        GUILayout.Label("Попап работает только в эдиторе");
        
        return selectedItem;
    }
        
        private static float GetControlWidth()
        {
            return 200f;
        }
    }
}
