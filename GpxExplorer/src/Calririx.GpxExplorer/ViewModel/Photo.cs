/*
 * View model for one photo file. The constructor reads the first image frame for size, name,
 * capture time and EXIF orientation. If reading the metadata fails, it falls back to the file's
 * creation time, and then it decodes a small thumbnail. If the frame cannot be created, Fail is
 * set and the remaining properties stay at their defaults. Full-size images are shared through a
 * static cache keyed case-insensitively by path. Setters raise change notifications for binding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Linq;
using Calririx.CoordinateSystem2D.Layers;
using Calririx.MVVM;
using System.ComponentModel;

namespace Calririx.GpxExplorer.ViewModel
{
    public class Photo: DataItem, INotifyPropertyChanged, ISelectable
    {
        /// <summary>
        /// The cache is shared by all Photo instances and holds at most this many full images.
        /// </summary>
        const int fullPhotoCacheCount = 5;
        static List<Tuple<string, ImageSource>> fullPhotoCache = new List<Tuple<string, ImageSource>>();

        public ObservableCollectionEx<LocatedPhoto> Locations
        {
            get { return GetWatchedProperty<ObservableCollectionEx<LocatedPhoto>>("Locations"); }
        }

        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }

        public double Widht { get; protected set; }
        public double Height { get; protected set; }

        public DateTime CreationTime { get; protected set; }

        /// <summary>
        /// Derived value; the TimeCorrection setter raises notifications for both properties.
        /// </summary>
        public DateTime CorrectedCreationTime { get { return CreationTime + TimeCorrection; } }

        public string FileName { get; protected set; }

        public string FullName { get; protected set; }

        public ImageSource Thumbnail { get; protected set; }

        public bool Fail { get; private set; }

        public bool FileCreationTimeUsed { get; protected set; }

        Uri source;

        TimeSpan timeCorrection;

        public TimeSpan TimeCorrection
        {
            get { return timeCorrection; }
            set
            {
                timeCorrection = value;
                OnPropertyChanged("TimeCorrection");
                OnPropertyChanged("CorrectedCreationTime");
            }
        }

        bool isVisible = true;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        PhotoOrientation orientation;

        public PhotoOrientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                OnPropertyChanged("Orientation");
            }
        }

        private void LoadThumbnail(string path)
        {
            // Scales the image so its larger side becomes 256 pixels; 4000×3000 gives min(0.064,
            // 0.0853) = 0.064, which decodes at 256×192.
            double thumbnailDivider = Math.Min(256d / PixelWidth, 256d / PixelHeight);

            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.UriSource = new Uri(path);
            bi.DecodePixelHeight = (int)(PixelHeight * thumbnailDivider);
            bi.DecodePixelWidth = (int)(PixelWidth * thumbnailDivider);
            bi.EndInit();

            Thumbnail = bi;
        }

        public ImageSource PhotoFull
        {
            get
            {
                // A cache hit does not reorder the entries, so eviction follows insertion order
                // rather than recent use.
                var pc = fullPhotoCache.FirstOrDefault(t => string.Equals(FullName, t.Item1, StringComparison.InvariantCultureIgnoreCase));
                if (pc != null)
                    return pc.Item2;

                BitmapImage result = new BitmapImage(new Uri(FullName));
                // Freezing makes the bitmap read-only, which lets WPF use it from other threads.
                result.Freeze();

                fullPhotoCache.Add(new Tuple<string, ImageSource>(FullName, result));
                // Removes index 0, the earliest-added entry.
                if (fullPhotoCache.Count > fullPhotoCacheCount)
                    fullPhotoCache.RemoveAt(0);

                return result;
            }
        }

        public BitmapImage LoadPhoto()
        {
            return new BitmapImage(source);
        }

        public Photo(Uri source) : this(source, TimeSpan.Zero) { }
        
        public Photo(Uri source, TimeSpan timeCorrection)
        {
            // Locations is defined first because its getter reads the watched property.
            DefineWatchedProperty("Locations", new ObservableCollectionEx<LocatedPhoto>());

            this.source = source;
            TimeCorrection = timeCorrection;

            BitmapFrame frame;

            try
            {
                // Any failure here leaves Fail true and skips every later step, including the
                // thumbnail.
                frame = BitmapFrame.Create(source);
            }
            catch
            {
                Fail = true;
                return;
            }

            PixelHeight = frame.PixelHeight;
            PixelWidth = frame.PixelWidth;
            Widht = frame.Width;
            Height = frame.Height;
            FileName = Path.GetFileName(source.LocalPath);
            FullName = source.LocalPath;

            try
            {
                var md = frame.Metadata as BitmapMetadata;

                // If DateTaken is missing or unparsable, the exception sends control to the
                // fallback below.
                CreationTime = DateTime.Parse(md.DateTaken);
                // Tag 274 is the EXIF orientation entry, read only when present.
                if (md.ContainsQuery("/app1/ifd/exif:{uint=274}"))
                    Orientation = (PhotoOrientation)(ushort)md.GetQuery("/app1/ifd/exif:{uint=274}");
            }
            catch
            {
                // A DateTaken value that parsed successfully is kept even if the orientation query
                // threw afterwards.
                if (CreationTime == default(DateTime))
                {
                    CreationTime = new FileInfo(source.LocalPath).CreationTime;
                    FileCreationTimeUsed = true;
                }
            }

            LoadThumbnail(FullName);
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Backing field for IsSelected.
        /// </summary>
        bool isSelected;
    }
}
