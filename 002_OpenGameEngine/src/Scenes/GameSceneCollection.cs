/*
 * Stores scenes keyed by their Name and disposes every scene when the collection is cleared.
 */
using System;
using System.Collections.ObjectModel;

namespace OpenGameEngine.Scenes
{
    public class GameSceneCollection : KeyedCollection<String, GameScene>
    {
        public GameSceneCollection()
        { }

        protected override void ClearItems()
        {
            foreach (GameScene item in this)
                item.Dispose();
            // Scenes are disposed first, while they can still be enumerated.
            base.ClearItems();
        }

        protected override String GetKeyForItem(GameScene item)
        {
            return item.Name;
        }
    }
}
