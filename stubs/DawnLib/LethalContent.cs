/*
 * Replacement for DawnLib, the library mod with which mods register content: only the dungeon
 * registry, which takes keys until it is frozen.
 */
using System;
using System.Collections.Generic;

namespace Dawn
{
    public static class LethalContent
    {
        public static Registry Dungeons = new Registry();
    }

    public class Registry
    {
        private readonly List<string> keys = new List<string>();

        public bool IsFrozen { get; private set; }
        public int Count => keys.Count;
        public IEnumerable<string> Keys => keys;

        public void Register(string key)
        {
            if (IsFrozen) throw new InvalidOperationException("The registry is frozen.");
            keys.Add(key);
        }

        public void Freeze()
        {
            IsFrozen = true;
        }
    }
}
