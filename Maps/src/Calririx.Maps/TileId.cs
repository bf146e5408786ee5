/*
 * Identifies a tile by column, row and zoom, with value equality over all three. The hash
 * multiplies X and Y by different primes, XORs them with Zoom and truncates the result to int.
 */
namespace Calririx.Maps
{
    /// <summary>
    /// Identifikace dlaždice: sloupec X, řádek Y a úroveň přiblížení.
    /// </summary>
    public struct TileId
    {
        public TileId(long x, long y, int zoom)
            : this()
        {
            this.X = x;
            this.Y = y;
            this.Zoom = zoom;
        }

        public long X { get; private set; }
        public long Y { get; private set; }
        public int Zoom { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is TileId && this == (TileId)obj;
        }

        public override int GetHashCode()
        {
            // Equal tiles always hash alike. Swapping X and Y usually changes the hash because the
            // two multipliers differ.
            return (int)(X * 397 ^ Y * 7919 ^ Zoom);
        }

        public static bool operator ==(TileId t1, TileId t2)
        {
            return t1.X == t2.X && t1.Y == t2.Y && t1.Zoom == t2.Zoom;
        }

        public static bool operator !=(TileId t1, TileId t2)
        {
            return !(t1 == t2);
        }
    }
}
