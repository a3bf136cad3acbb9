/*
 * Holds the options, their string forms, the search word and the selected index for a searchable
 * popup. Setting DisplayedOptions or SearchWord rebuilds Query, the case-insensitive filtered list
 * of option strings. Each assignment to SelectedIndex records in IsSelectedItemChanged whether
 * that assignment changed the value. UpdateState runs the OnUpdate callback, fills the options
 * from T's enum values or public fields when none are set, and rebuilds both derived lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// PopupSearchState represents the state and settings of a PopupSearch UI.
    /// All PopupSearch UI need a Dafault State instance.
    /// </summary>
    public class PopupSearchState<T>
    {
        private string _searchWord;
        /// <summary>
        /// -1 means no selection, and SelectedItem then returns default(T).
        /// </summary>
        private int _selectedIndex = -1;
        private IList<T> _displayedOptions;
        
        public IList<T> DisplayedOptions
        {
            get { return _displayedOptions; }
            set
            {
                // This is a reference comparison, so reassigning the same list after changing its
                // contents does not refresh anything. UpdateState does.
                if (_displayedOptions != value)
                {
                    _displayedOptions = value;
                    // The string list is rebuilt first because UpdateQuery filters it.
                    UpdateStringyDisplayedOptions();
                    UpdateQuery();
                }
            }
        }

        public Action OnUpdate { get; set; }

        public bool IsSelectedItemChanged { get; set; }

        public T SelectedItem
        {
            get
            {
                if (SelectedIndex < 0)
                {
                    return default(T);
                }

                // Any non-negative index must lie within DisplayedOptions.
                return DisplayedOptions[SelectedIndex];
            }
        }
        
        internal IList<string> StringyDisplayedOptions { get; set; }
        internal string[] Query { get; set; }

        internal int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    // The flag reflects only the latest assignment; setting the same index again
                    // resets it to false.
                    IsSelectedItemChanged = true;
                }
                else
                {
                    IsSelectedItemChanged = false;
                }
            }
        }
        
        internal string SearchWord
        {
            get
            {
                // A null word becomes empty, and since every string contains the empty string,
                // Query then lists every option.
                if (_searchWord == null)
                    _searchWord = string.Empty;
                return _searchWord;
            }
            set
            {
                if (_searchWord != value)
                {
                    _searchWord = value;
                    UpdateQuery();
                }
            }
        }

        /// <summary>
        /// Without update, DisplayedOptions stays null and Query is empty until options are set.
        /// </summary>
        public PopupSearchState(bool update = false)
        {
            StringyDisplayedOptions = new List<string>();
            Query = new string[0];
            IsSelectedItemChanged = false;
            
            if (update)
            {
                // This runs before any caller can assign OnUpdate, so here only the default option
                // fill takes effect.
                UpdateState();
            }
        }

        public void UpdateState()
        {
            if (OnUpdate != null)
            {
                OnUpdate();
            }

            if (DisplayedOptions == null)
            {
                if (typeof(T).IsEnum)
                {
                    DisplayedOptions = Enum.GetValues(typeof(T)).Cast<T>().ToList();
                }
                else
                {
                    var fields = typeof(T).GetFields();
                    DisplayedOptions = fields.Select(f => (T) f.GetValue(f)).ToList();
                }
            }
            
            UpdateStringyDisplayedOptions();
            UpdateQuery();
        }

        /// <summary>
        /// Each state is independent and starts with no options and no selection.
        /// </summary>
        public static List<PopupSearchState<T>> CreateList(int count)
        {
            return Enumerable.Range( 0, count ).Select( x => new PopupSearchState<T>()).ToList();
        }

        public void UpdateQuery()
        {
            // Example: options "Apple" and "Banana" with search word "AN" leave only "Banana".
            Query = StringyDisplayedOptions
                .Where(x => x.ToLower().Contains(SearchWord.ToLower()))
                .ToArray();
        }

        public void UpdateStringyDisplayedOptions()
        {
            // Calls ToString on each option, so DisplayedOptions and every item in it must be
            // non-null.
            StringyDisplayedOptions = DisplayedOptions.Select(x => x.ToString()).ToList();
        }
    }
}
