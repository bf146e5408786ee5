/*
 * Shows a list of IPhoto items one at a time in a window sized to the current photo. ShowImages
 * supplies the list and resets to the first photo. Mouse handlers step through the list, zoom with
 * the wheel, drag the window and toggle the maximized state, and each of these changes goes
 * through ShowPhoto. ShowPhoto rotates the image by its PhotoOrientation and sizes the window so
 * its longer side equals maxSize. It also sets the full image as the DataContext and as the
 * tooltip's data.
 */
namespace Calririx.CoordinateSystem2D.Layers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Okno fotky. Protože jsou z fotoaparátu fotky ve většině případů natočeny o 90°,
    /// je nutné to detekovat a okno otočit.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "File simplification.")]
    public partial class PhotoWindow : Window
    {
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1120:CommentsMustContainText", Justification = "Documented in project level.")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1625:ElementDocumentationMustNotBeCopiedAndPasted", Justification = "Documented in project level.")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Documented in project level.")]
        public PhotoWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// currentPhoto indexes photos. maxSize is the window's target longest side in
        /// device-independent pixels; the mouse wheel changes it, and it never drops below 100.
        /// </summary>
        private IList<IPhoto> photos;
        private int currentPhoto;
        private double maxSize = 700;

        private DataTemplate tooltipTemplate;
        private DataTemplateSelector tooltipTemplateSelector;

        private void nextBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Stops at the last photo, so the index never passes Count - 1.
            if (this.currentPhoto == this.photos.Count - 1)
                return;

            this.currentPhoto++;
            this.ShowPhoto(this.currentPhoto);
        }

        private void previousBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.currentPhoto == 0)
                return;

            this.currentPhoto--;
            this.ShowPhoto(this.currentPhoto);
        }

        private void closeBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void fullscreenBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Fullscreen();
        }

        private void Fullscreen()
        {
            if (this.WindowState != System.Windows.WindowState.Maximized)
                this.WindowState = System.Windows.WindowState.Maximized;
            else
                this.WindowState = System.Windows.WindowState.Normal;
        }

        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each standard wheel notch (Delta 120) changes maxSize by 48. One notch up from 700
            // gives 748, two notches down give 604, and the floor is 100.
            this.maxSize = Math.Max(100, this.maxSize + (e.Delta / 120.0) * 48);
            this.ShowPhoto(this.currentPhoto);
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove is called first; a double click then also toggles between maximized and
                // normal.
                this.DragMove();
                if (e.ClickCount == 2)
                    this.Fullscreen();
            }
        }

        /// <summary>
        /// Zobrazí obrázky.
        /// </summary>
        /// <param name="images">Obrázky.</param>
        internal void ShowImages(IList<IPhoto> images)
        {
            // Always restarts at the first photo of the new list.
            this.photos = images;
            this.currentPhoto = 0;
            this.ShowPhoto(this.currentPhoto);
        }

        /// <summary>
        /// Nastaví šablonu pro popisek u fotky.
        /// </summary>
        /// <param name="template">Šablona.</param>
        /// <param name="selector">Selektor šablon.</param>
        internal void SetTooltipTemplate(DataTemplate template, DataTemplateSelector selector)
        {
            this.tooltipTemplate = template;
            this.tooltipTemplateSelector = selector;
            // Showing the current photo again rebuilds the tooltip with the new template.
            this.ShowPhoto(this.currentPhoto);
        }

        private void ShowPhoto(int index)
        {
            // A null list or an index out of range leaves an empty square window of maxSize.
            if (this.photos == null || this.photos.Count <= index || index < 0)
            {
                this.Reset();
                return;
            }

            var photo = this.photos[index];
            ImageSource image = photo.PhotoFull;
            if (image == null)
            {
                this.Reset();
                return;
            }

            this.DataContext = image;

            // The tooltip's data is the ImageSource, not the IPhoto. With neither a template nor a
            // selector, CreateContent returns null, which clears the tooltip.
            this.img.ToolTip = LayerHelper.CreateContent(this.tooltipTemplate, this.tooltipTemplateSelector, image, null);

            // The larger ratio makes the longer side fit maxSize. A 1400x1050 image at maxSize 700
            // gives scale 2 and a 700x525 window, while a 350x200 image gives scale 0.5 and is
            // enlarged to 700x400.
            var scale = Math.Max(image.Width / this.maxSize, image.Height / this.maxSize);
            var orientation = photo.Orientation;

            switch (orientation)
            {
                case PhotoOrientation.Clockwise270:
                    this.img.LayoutTransform = new RotateTransform(270);
                    break;
                case PhotoOrientation.Clockwise90:
                    this.img.LayoutTransform = new RotateTransform(90);
                    break;
                case PhotoOrientation.Degrees180:
                    this.img.LayoutTransform = new RotateTransform(180);
                    break;
                // Any other orientation shows the image unrotated.
                default:
                    this.img.LayoutTransform = null;
                    break;
            }

            // A 90 or 270 degree LayoutTransform swaps the image's width and height on screen, so
            // the window swaps them too.
            if (orientation == PhotoOrientation.Clockwise90 || orientation == PhotoOrientation.Clockwise270)
            {
                this.Width = image.Height / scale;
                this.Height = image.Width / scale;
            }
            else
            {
                this.Width = image.Width / scale;
                this.Height = image.Height / scale;
            }
        }

        private void Reset()
        {
            this.Width = this.maxSize;
            this.Height = this.maxSize;
            this.DataContext = null;
        }
    }
}
