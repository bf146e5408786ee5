using System;

namespace Calririx.Maps.Cache
{
    /// <summary>
    /// Výsledek získání dlaždice z cache.
    /// </summary>
    public class GetCachedTileResult
    {
        /// <summary>
        /// Tile may be null; Failed uses this to build a miss result.
        /// </summary>
        public GetCachedTileResult(string mapName, TileId id, System.Windows.Media.Imaging.BitmapImage tile, DateTime expirationDate)
        {
            this.MapName = mapName;
            this.Id = id;
            this.ExpirationDate = expirationDate;
            this.Tile = tile;
        }

        /// <summary>
        /// Dlaždice.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage Tile { get; protected set; }

        /// <summary>
        /// Datum expirace, tedy kdy má dlaždice vypršet.
        /// </summary>
        public DateTime ExpirationDate { get; protected set; }

        /// <summary>
        /// ID dlaždice
        /// </summary>
        public TileId Id { get; protected set; }

        /// <summary>
        /// UniqueName zdroje
        /// </summary>
        public string MapName { get; protected set; }

        /// <summary>
        /// True only when Tile is null, which is how Failed marks a miss.
        /// </summary>
        public bool IsTileEmpty { get { return object.ReferenceEquals(Tile, null); } }

        /// <summary>
        /// Result for a tile not found: a null Tile and an expiration at tick zero, that is
        /// DateTime.MinValue, which is earlier than any other DateTime.
        /// </summary>
        public static GetCachedTileResult Failed(string mapName, TileId id)
        {
            return new GetCachedTileResult(
                mapName,
                id,
                null,
                new DateTime(0)
                );
        }
    }
}
