/*
 * Keeps the tiles used most recently in memory. A dictionary maps each TileId to its node in a
 * linked list, which is ordered from most to least recently used.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Calririx.Maps
{
    /// <summary>
    /// Omezená cache dlaždic v paměti; při překročení kapacity zahodí nejdéle nepoužitou dlaždici.
    /// </summary>
    public class RamCache
    {
        public RamCache(int capacity)
        {
            this.capacity = capacity;
        }

        public BitmapImage GetTile(TileId id)
        {
            LinkedListNode<KeyValuePair<TileId, BitmapImage>> node;
            if (!tiles.TryGetValue(id, out node))
                return null;
            // Moving the node to the front marks the tile as the most recently used one, so it is
            // evicted last.
            order.Remove(node);
            order.AddFirst(node);
            return node.Value.Value;
        }

        public void AddTile(TileId id, BitmapImage image)
        {
            LinkedListNode<KeyValuePair<TileId, BitmapImage>> node;
            if (tiles.TryGetValue(id, out node))
                order.Remove(node);
            node = order.AddFirst(new KeyValuePair<TileId, BitmapImage>(id, image));
            tiles[id] = node;
            // With capacity 2, adding A and B, reading A and then adding C evicts B. With capacity
            // 0, each tile is dropped as soon as it is added.
            if (order.Count > capacity)
            {
                tiles.Remove(order.Last.Value.Key);
                order.RemoveLast();
            }
        }

        readonly int capacity;
        readonly Dictionary<TileId, LinkedListNode<KeyValuePair<TileId, BitmapImage>>> tiles = new Dictionary<TileId, LinkedListNode<KeyValuePair<TileId, BitmapImage>>>();
        readonly LinkedList<KeyValuePair<TileId, BitmapImage>> order = new LinkedList<KeyValuePair<TileId, BitmapImage>>();
    }
}
