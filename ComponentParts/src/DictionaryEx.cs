/*
 * A Dictionary that raises ValueChanged, with the key as sender, when Add or the indexer setter
 * changes its content.
 */
using System;
using System.Collections.Generic;

namespace ComponentParts
{
    public class DictionaryEx<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private DictionaryEx(int capacity) : base(capacity) { }
        public DictionaryEx() {  }
        public event EventHandler ValueChanged;

        private void OnValueChanged(object sender, System.EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }

        /// <summary>
        /// These members hide the base members and do not override them, so calls made through a
        /// Dictionary reference skip ValueChanged. A duplicate key throws in base.Add before the
        /// event is raised.
        /// </summary>
        new public void Add(TKey key, TValue value)
        {
            try {
                base.Add(key, value);
                OnValueChanged(key, EventArgs.Empty);
            }catch(Exception ex)
            {
                throw ex;
            }
           
        }

        new public TValue this[TKey Key]
        {
            get { return base[Key]; }
            set
            {
                // Fires only for a new key or for a value that object.Equals finds different, so
                // assigning the same value twice raises the event once.
                if (!base.ContainsKey(Key) || !object.Equals(base[Key], value))
                {
                    base[Key] = value;
                    OnValueChanged(Key, EventArgs.Empty);
                }
            }
        }

    }
}
