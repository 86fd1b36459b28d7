/*
 * Tracks which keys are held. SetKey adds a key to a set or removes it, and the indexer tests
 * whether a key is in the set. Copy fills a new set, so a saved state is not changed by later key
 * events.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace OpenGameEngine.Input
{
    public class KeyboardStateInfo
    {
        /// <summary>
        /// The keys that are down.
        /// </summary>
        private readonly HashSet<Keys> _keys = new HashSet<Keys>();

        public bool this[Keys key]
        {
            get { return _keys.Contains(key); }
        }

        internal void SetKey(Keys key, bool val)
        {
            if (val)
                _keys.Add(key);
            else
                _keys.Remove(key);
        }

        internal KeyboardStateInfo Copy()
        {
            KeyboardStateInfo copy = new KeyboardStateInfo();
            copy._keys.UnionWith(_keys);
            return copy;
        }
    }
}
