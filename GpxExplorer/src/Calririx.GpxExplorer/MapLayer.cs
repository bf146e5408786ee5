/*
 * Draws a tiled map as a rotatable layer. When the view settles, RefreshTileList picks a zoom
 * level, walks tile offsets in rings outward from the centre, and asks the provider for each
 * available tile. The tilesCount counter splits the tiles list into tiles kept for the current
 * view and leftovers from the previous refresh. Leftovers are cancelled, and finished ones move to
 * oldTiles, which keeps painting underneath while new tiles load. Drawing happens in the
 * VisualHost's Render event, which repeats whenever a tile finishes or the view moves.
 */
using Calririx.CoordinateSystem2D;
using Calririx.CoordinateSystem2D.Layers;
using Calririx.Common.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using Calririx.Common;
using Calririx.Maps;
using Calririx.Maps.Downloader;

namespace Calririx.GpxExplorer
{
    public class MapLayer : LayerBase
    {
        /// <summary>
        /// During a refresh, indices below tilesCount hold tiles claimed for the current view; the
        /// rest are candidates for removal.
        /// </summary>
        private List<TileInfo> tiles = new List<TileInfo>();
        private VisualHost host = new VisualHost();
        private TextBlock infoTextBlock = new TextBlock();
        /// <summary>
        /// Finished tiles dropped from earlier views. They are capped at 100 and drawn beneath the
        /// current tiles so gaps stay filled while replacements download.
        /// </summary>
        private Queue<TileInfo> oldTiles = new Queue<TileInfo>();
        /// <summary>
        /// Set when the provider changes, so the next refresh discards every tile instead of
        /// reusing any.
        /// </summary>
        private bool fullRefresh;
        private ZoomLevel zoom;
        /// <summary>
        /// Count of tiles claimed in the running refresh; also the boundary between kept and
        /// leftover entries in tiles.
        /// </summary>
        private int tilesCount;
        private int created;
        private int reused;

        public MapLayer()
        {
            host.Render += host_Render;
            Content = host;
            InfoContent = infoTextBlock;
            infoTextBlock.FontSize = 9;
        }
        private void host_Render(object sender, RenderEventArgs e)
        {
            DrawingContext drawingContext = e.Context;
            // The pivot is the on-screen position of internal point (0,0), which matches the
            // -Rotation used to unrotate coordinates elsewhere.
            Point rotatePoint = view.ToRelative(new Point(0, 0));
            drawingContext.PushTransform(new RotateTransform(Rotation, rotatePoint.X, rotatePoint.Y));
            // Old tiles are drawn first so current tiles paint over them. Tiles still downloading
            // are skipped, leaving any old tile below them visible.
            foreach (TileInfo tile in oldTiles.Concat(tiles))
            {
                if (tile.Task.IsCompleted)
                {
                    drawingContext.DrawImage(GetBitmap(tile), GetDestination(tile));
                }
            }
            drawingContext.Pop();
        }
        /// <summary>
        /// While the view is still changing, only a redraw happens and existing tiles move to their
        /// new screen positions. The tile list is rebuilt once the change completes.
        /// </summary>
        protected override void ViewUpdated()
        {
            RequestRedraw();
        }
        protected override void ViewUpdateCompleted()
        {
            RefreshTileList();
            RequestRedraw();
        }
        protected override void ViewChanged(ViewInfoBase oldValue, ViewInfoBase viewInfoBase)
        {
        }
        protected override void InfoPopupOpening(object sender, OpenPopupEventArgs e)
        {
            infoTextBlock.Inlines.Clear();
            // The inlines are cleared before these checks so a hidden entry never shows stale
            // coordinates.
            if (Map == null) return;
            if (!ShowGpsCoordinatesInPopup) return;
            GpsCoordinates coordinates = GetGpsCoordinates(e.Position);
            infoTextBlock.Inlines.Add(coordinates.ToString(UnitsSettings.Instance.Gps));
        }
        public GpsCoordinates GetGpsCoordinates(Point position)
        {
            // Screen positions are rotated back by -Rotation into the projection's unrotated frame
            // before conversion.
            return Map.Projection.ToGpsCoordinates(MathEx.RotatePointD(position, -Rotation));
        }
        private void RefreshTileList()
        {
            if (view == null) return;
            if (fullRefresh || Map == null)
            {
                // A provider change, or a missing provider, cancels every tile download and also
                // drops the parked old tiles.
                foreach (TileInfo ti in tiles)
                {
                    ti.Destroy();
                }
                tiles.Clear();
                oldTiles.Clear();
                fullRefresh = false;
            }
            if (Map == null) return;
            // Publishes the GPS position of the view centre through the read-only GpsCoordinates
            // property.
            GpsCoordinates = Map.Projection.ToGpsCoordinates(MathEx.RotatePointD(view.Center, -Rotation));
            if (!SelectZoomLevel())
            {
                return;
            }
            // Tiles needed along the longer view side, multiplied by √2 so a rotated view's
            // diagonal is covered. Example: a 1000-wide view with 256-unit tiles gives
            // ceil(1000/256·1.414) = ceil(5.52) = 6. That makes halfCount 3, and rings 0–3 cover a
            // 7×7 block of 49 offsets.
            int count = (int)Math.Ceiling(Math.Max(view.LeftToRight, view.TopToBottom) / Math.Min(zoom.InternalTileSize.Width, zoom.InternalTileSize.Height) * Math.Sqrt(2));
            int halfCount = (int)Math.Ceiling(count / 2.0);
            Point position = MathEx.RotatePointD(view.Center, -Rotation);
            Point tileCoord = Map.GetTileCoordinates(position, zoom.Num);
            // Internal position of the top-left corner of the tile under the centre. Example: with
            // tileCoord.X 10.25, tile width 256 and position.X 5000, the corner X is 5000 −
            // 0.25·256 = 4936.
            Point tileInternalCoord = new Point(position.X - (tileCoord.X - Math.Floor(tileCoord.X)) * zoom.InternalTileSize.Width, position.Y - (tileCoord.Y - Math.Floor(tileCoord.Y)) * zoom.InternalTileSize.Height);
            TileId tile0Id = new TileId((long)Math.Floor(tileCoord.X), (long)Math.Floor(tileCoord.Y), zoom.Num);
            BeginTileRefreshing();
            
            // Ring order means the tiles nearest the centre are requested first.
            foreach (Tuple<int, int> item in GetTilesOrder(halfCount))
            {
                int x = item.Item2;
                int y = item.Item1;
                TileId tileId = new TileId(tile0Id.X + x, tile0Id.Y + y, zoom.Num);
                // Offsets outside the provider's coverage are skipped and take no slot.
                if (!Map.IsTileAvailable(tileId))
                {
                    continue;
                }
                Point pos = new Point(tileInternalCoord.X + x * zoom.InternalTileSize.Width, tileInternalCoord.Y + y * zoom.InternalTileSize.Height);
                AddTile(tileId, pos);
            }
            ResetTileCounters();
            EndTileRefreshing();
        }
        /// <summary>
        /// Yields (0,0) first. For ring i it then yields both full edges from -i to i, followed by
        /// the two other edges without their corners, which gives 8·i offsets per ring (8 for ring
        /// 1).
        /// </summary>
        IEnumerable<Tuple<int, int>> GetTilesOrder(int halfCount)
        {
            for (int i = 0; i <= halfCount; i++)
            {
                if (i == 0)
                {
                    yield return new Tuple<int, int>(0, 0);
                }
                else
                {
                    for (int x = -i; x <= i; x++)
                    {
                        yield return new Tuple<int, int>(x, i);
                        yield return new Tuple<int, int>(x, -i);
                    }
                    for (int y = -i + 1; y < i; y++)
                    {
                        yield return new Tuple<int, int>(i, y);
                        yield return new Tuple<int, int>(-i, y);
                    }
                }
            }
        }
        /// <summary>
        /// Takes the first zoom level as a fallback, then keeps the last level in Map.ZoomLevels
        /// whose tile is at least the view's internal tile size in both dimensions. If the provider
        /// lists no levels, it returns false and leaves zoom unchanged.
        /// </summary>
        private bool SelectZoomLevel()
        {
            Size internalSize = view.GetInternalSize(Map.TileDIPSize);
            ZoomLevel selected = new ZoomLevel();
            bool first = false;
            foreach (var currentZoom in Map.ZoomLevels)
            {
                if (!first)
                {
                    first = true;
                    selected = currentZoom;
                }
                if (currentZoom.InternalTileSize.Width >= internalSize.Width && currentZoom.InternalTileSize.Height >= internalSize.Height)
                {
                    selected = currentZoom;
                }
            }
            if (!first)
            {
                return false;
            }
            zoom = selected;
            return true;
        }
        private void ResetTileCounters()
        {
            created = 0;
            reused = 0;
        }
        #region draw
        private void RequestRedraw()
        {
            host.InvalidateVisual();
        }
        private Rect GetDestination(TileInfo tile)
        {
            Point pos = view.ToRelative(tile.RenderPosition);
            // The size comes from the tile's own zoom level, so old tiles from another zoom are
            // drawn at their own scale.
            Size size = view.GetDipSize(Map.ZoomLevels.Where(z => z.Num == tile.Task.TileId.Zoom).FirstOrDefault().InternalTileSize);
            return new Rect(pos, size);
        }
        
        private BitmapSource GetBitmap(TileInfo tile)
        {
            if (!tile.Task.IsCompleted) return null;
            return tile.Tile;
        }
        #endregion


        private void BeginTileRefreshing()
        {
            tilesCount = 0;
            if (fullRefresh)
            {
                tiles.Clear();
                oldTiles.Clear();
                fullRefresh = false;
            }
        }
        /// <summary>
        /// An existing tile is swapped into slot tilesCount and keeps its download and original
        /// position. Otherwise a new Normal-priority request is made, and any leftover entry it
        /// displaces moves to the end so it stays among the leftovers.
        /// </summary>
        private void AddTile(TileId tile, Point position)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                TileInfo ti = tiles[i];
                if (ti.Task.TileId.Equals(tile))
                {
                    TileInfo tmp = tiles[tilesCount];
                    tiles[tilesCount] = ti;
                    tiles[i] = tmp;
                    tilesCount++;
                    reused++;
                    return;
                }
            }
            // Passing RequestRedraw lets the tile trigger a repaint when its download finishes.
            TileInfo newTile = new TileInfo(Map.GetTile(tile, DownloadTaskPriority.Normal, NetworkMode), position, RequestRedraw);
            created++;
            if (tiles.Count == tilesCount)
            {
                tiles.Add(newTile);
                tilesCount++;
            }
            else
            {
                TileInfo first = tiles[tilesCount];
                tiles[tilesCount] = newTile;
                tiles.Add(first);
                tilesCount++;
            }

        }
        /// <summary>
        /// Entries from tilesCount onward were not claimed by this refresh. Their downloads are
        /// cancelled, finished ones are parked in oldTiles, and all of them are removed from tiles.
        /// </summary>
        private void EndTileRefreshing()
        {
            for (int i = tiles.Count - 1; i >= tilesCount; i--)
            {
                TileInfo ti = tiles[i];
                ti.Destroy();
                if (ti.Task.IsCompleted)
                {
                    AddOldTile(ti);
                }
            }
            tiles.RemoveRange(tilesCount, tiles.Count - tilesCount);
            
        }
        private void AddOldTile(TileInfo tile)
        {
            oldTiles.Enqueue(tile);
            // Drops the oldest parked tile once more than 100 are held.
            if (oldTiles.Count > 100)
            {
                oldTiles.Dequeue();
            }
        }
        #region Tile

        private class TileInfo
        {
            private Action redrawRequest;
            private BitmapSource generatedTile;
            public TileInfo(GetTileTask tile, Point internalPosition, Action redrawDelegate)
            {
                redrawRequest = redrawDelegate;
                Task = tile;
                RenderPosition = internalPosition;
                // An already finished task would never raise Completed, so the handler runs
                // directly.
                if (tile.IsCompleted)
                {
                    tile_Completed(tile, EventArgs.Empty);
                    return;
                }
                tile.Completed += tile_Completed;
            }
            private void tile_Completed(object sender, EventArgs e)
            {
                // Unsubscribing means the handler runs at most once per task.
                Task.Completed -= tile_Completed;
                if (Task.Exception != null)
                {
                    TileGeneratorArgs args = TileGeneratorArgs.GetRed();
                    args.Text = Task.Exception.Message;
                    // A failed download is replaced by a 256×256 red image at 96 DPI that shows
                    // the exception message.
                    generatedTile = TileGenerator.Generate(args, 256, 256, 96);
                }
                redrawRequest();
            }
            public double Alpha { get; set; }
            public Point RenderPosition { get; protected set; }
            public GetTileTask Task { get; protected set; }
            public BitmapSource Tile
            {
                get
                {
                    // The error image takes precedence over anything the task returned.
                    if (generatedTile != null)
                    {
                        return generatedTile;
                    }
                    return Task.Image;
                }
            }

            internal void Destroy()
            {
                Task.CancelDownload();
            }
        }
        #endregion
        #region properties
        public IMapProvider Map
        {
            get { return (IMapProvider)GetValue(MapProperty); }
            set { SetValue(MapProperty, value); }
        }
        public double Rotation
        {
            get { return (double)GetValue(RotationProperty); }
            set { SetValue(RotationProperty, value); }
        }
        public bool Animations
        {
            get { return (bool)GetValue(AnimationsProperty); }
            set { SetValue(AnimationsProperty, value); }
        }
        public NetworkMode NetworkMode
        {
            get { return (NetworkMode)GetValue(NetworkModeProperty); }
            set { SetValue(NetworkModeProperty, value); }
        }
        public GpsCoordinates GpsCoordinates
        {
            get { return (GpsCoordinates)GetValue(GpsCoordinatesProperty); }
            protected set { SetValue(GpsCoordinatesPropertyKey, value); }
        }
        public bool ShowGpsCoordinatesInPopup
        {
            get { return (bool)GetValue(ShowGpsCoordinatesInPopupProperty); }
            set { SetValue(ShowGpsCoordinatesInPopupProperty, value); }
        }

        public static readonly DependencyProperty MapProperty = DependencyProperty.Register(
            "Map",
            typeof(IMapProvider),
            typeof(MapLayer),
            new UIPropertyMetadata(null, MapProviderChanged));

        public static readonly DependencyProperty RotationProperty = DependencyProperty.Register(
            "Rotation",
            typeof(double),
            typeof(MapLayer),
            new UIPropertyMetadata((double)0, RotationChanged));

        public static readonly DependencyProperty AnimationsProperty = DependencyProperty.Register(
            "Animations",
            typeof(bool),
            typeof(MapLayer),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty NetworkModeProperty = DependencyProperty.Register(
            "NetworkMode",
            typeof(NetworkMode),
            typeof(MapLayer),
            new UIPropertyMetadata(NetworkMode.Online));

        /// <summary>
        /// Registered read-only, so only the layer can set the value, through the private key.
        /// </summary>
        private static readonly DependencyPropertyKey GpsCoordinatesPropertyKey = DependencyProperty.RegisterReadOnly(
            "GpsCoordinates",
            typeof(GpsCoordinates),
            typeof(MapLayer),
            new PropertyMetadata());

        public static readonly DependencyProperty GpsCoordinatesProperty = GpsCoordinatesPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ShowGpsCoordinatesInPopupProperty = DependencyProperty.Register(
            "ShowGpsCoordinatesInPopup",
            typeof(bool),
            typeof(MapLayer),
            new UIPropertyMetadata(true));

        #endregion

        #region Callbacks
        private static void RotationChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MapLayer owner = sender as MapLayer;
            // Rotation needs only a redraw, because tile positions are kept in unrotated internal
            // coordinates.
            owner.ViewUpdated();
        }
        private static void MapProviderChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MapLayer owner = sender as MapLayer;
            // The flag is set before the refresh so RefreshTileList discards the previous
            // provider's tiles and loads the new provider's tiles right away.
            owner.fullRefresh = true;
            owner.ViewUpdateCompleted();
        }
        #endregion


    }
}
