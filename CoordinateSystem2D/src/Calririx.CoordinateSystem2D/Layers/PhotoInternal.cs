/*
 * Wraps an IPhoto in an Image element placed on a Canvas at the photo's screen position. The
 * position is found in two steps, view.Transform to internal coordinates and then
 * FromInternalToRelative. The first result is cached so the second step can be redone alone. An
 * instance can also stand for a group of nearby photos, showing a shared group image without
 * rotation and handing out its members through GetAllPhotos. Visibility combines the Show/Hide
 * flag with the photo's own IsVisible.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calririx.Common.UI;
using System.Windows.Media.Imaging;
using Canvas = Calririx.Common.UI.Canvas;

namespace Calririx.CoordinateSystem2D.Layers
{
    internal class PhotoInternal
    {
        IPhoto photo;
        Point transformed;
        Point screenPosition;
        List<PhotoInternal> groupedItems;
        /// <summary>
        /// Optional ordering for grouped members; GetAllPhotos sorts only when ordered is false and
        /// a comparison is set.
        /// </summary>
        Comparison<IPhoto> comparsion;
        bool ordered;
        /// <summary>
        /// The group image, loaded once by the static constructor and shared by every instance.
        /// </summary>
        static ImageSource multiImage;
        static PhotoInternal()
        {
            Uri uriSource = new Uri("pack://application:,,,/CoordinateSystem2D;Component/Images/photoGroup.png");
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.UriSource = uriSource;
            bmp.EndInit();
            multiImage = bmp;
        }
        internal Image Element { get; private set; }
        internal Point ScreenPosition { get { return screenPosition; } }
        internal Point TransformedPosition { get { return transformed; } }
        internal IPhoto Photo { get { return photo; } }
        bool shown = true;
        /// <summary>
        /// The element must exist before size, position, rotation and visibility are applied to it.
        /// shown starts true, so the initial visibility follows photo.IsVisible.
        /// </summary>
        internal PhotoInternal(IPhoto photo, ViewInfoBase view, Size renderSize)
        {
            this.photo = photo;
            this.Element = new Image();
            this.Element.Source = photo.Thumbnail;
            Canvas.SetCenterX(this.Element, new ElementCenter(true, false, 0.5));
            Canvas.SetCenterY(this.Element, new ElementCenter(true, false, 0.5));
            this.UpdateSize(renderSize);
            this.UpdateTransformed(view);
            this.UpdateRotation(photo.Orientation);

            this.UpdateVisibility();
        }
        internal void UpdateTransformed(ViewInfoBase view)
        {
            // With a null view, the cached and screen positions stay as they were.
            if (view == null) return;
            this.transformed = view.Transform(this.photo.Position);
            this.UpdateScreenPosition(view);
        }
        internal void UpdateSize(Size renderSize)
        {
            this.Element.Width = renderSize.Width;
            this.Element.Height = renderSize.Height;
        }
        /// <summary>
        /// Uses the cached internal point instead of calling view.Transform again; the view must
        /// not be null.
        /// </summary>
        internal void UpdateScreenPosition(ViewInfoBase view)
        {
            this.screenPosition = view.FromInternalToRelative(this.transformed);
            Canvas.SetX(this.Element, screenPosition.X);
            Canvas.SetY(this.Element, screenPosition.Y);
        }
        /// <summary>
        /// A grouped element keeps showing the group image.
        /// </summary>
        internal void UpdateThumbnail()
        {
            if (this.groupedItems == null)
            {
                this.Element.Source = this.photo.Thumbnail;
            }
        }
        internal void Show()
        {
            this.shown = true;
            this.RefreshVisibility();
        }
        internal void Hide()
        {
            this.shown = false;
            this.RefreshVisibility();
        }
        void RefreshVisibility()
        {
            // Uses Hidden rather than Collapsed, and the property is assigned only when the value
            // actually changes.
            var visibility = shown && photo.IsVisible ? Visibility.Visible : Visibility.Hidden;
            if (visibility != this.Element.Visibility)
            {
                this.Element.Visibility = visibility;
            }
        }
        internal void UpdateRotation(PhotoOrientation rotation)
        {
            // Grouped elements show the group image unrotated, so the photo's orientation is
            // ignored.
            if (groupedItems != null) return;
            double roatation = 0;
            switch (rotation)
            {
                // Unknown, None and any other value fall through with 0 degrees.
                case PhotoOrientation.Clockwise90:
                    roatation = 90;
                    break;
                case PhotoOrientation.Degrees180:
                    roatation = 180;
                    break;
                case PhotoOrientation.Clockwise270:
                    roatation = 270;
                    break;
            }
            this.Element.RenderTransform = new RotateTransform(roatation);
            // Rotates about the element's centre so the image turns in place.
            this.Element.RenderTransformOrigin = new Point(0.5, 0.5);
        }
        internal void UpdateVisibility()
        {
            this.RefreshVisibility();
        }
        /// <summary>
        /// The list is kept by reference, not copied. A null list throws ArgumentNullException
        /// after the comparison has already been stored.
        /// </summary>
        internal void SetGroup(List<PhotoInternal> nearItems, Comparison<IPhoto> comparsion)
        {
            this.comparsion = comparsion;
            this.ordered = false;
            if (nearItems == null)
                throw new ArgumentNullException();
            this.groupedItems = nearItems;
            this.Element.Source = multiImage;
            this.Element.RenderTransform = null;
        }
        /// <summary>
        /// groupedItems must be cleared before UpdateRotation is called, because that method
        /// returns early for grouped elements.
        /// </summary>
        internal void ResetGroup()
        {
            if (groupedItems != null)
            {
                groupedItems = null;
                this.Element.Source = this.photo.Thumbnail;
                this.UpdateRotation(photo.Orientation);
            }
        }
        /// <summary>
        /// An ungrouped item returns a new one-element list. A grouped item returns the stored list
        /// itself, sorted in place, so every caller shares that same list.
        /// </summary>
        internal IList<PhotoInternal> GetAllPhotos()
        {
            if (groupedItems == null) return new List<PhotoInternal>() { this };
            if (!this.ordered && comparsion != null)
            {
                groupedItems.Sort((x, y) => comparsion(x.Photo, y.Photo));
            }
            return groupedItems;
        }
    }
}
