/*
 * Displays items from a bound observable collection of IPhoto as elements on a canvas, placed by
 * the current view. Each source photo maps to one PhotoInternal in a dictionary, which owns the
 * element added to the canvas. Collection events add or remove dictionary entries, canvas children
 * and per-photo property listeners together. After most changes, ViewUpdateCompleted merges photos
 * whose screen positions are too close into groups, hides the absorbed ones, and then refreshes
 * screen positions. Hit-testing at the pointer finds photos for the info popup, the menu and
 * clicks; a click opens or reuses one shared PhotoWindow.
 */
using Calririx.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Specialized;
using Calririx.Common;

namespace Calririx.CoordinateSystem2D.Layers
{
    public class PhotosLayer : LayerBase
    {
        public static readonly DependencyProperty PhotosProperty =
            DependencyProperty.Register("Photos", typeof(INotifyCollectionChanged), typeof(PhotosLayer), new UIPropertyMetadata(null, PhotosChanged));

        public static readonly DependencyProperty PhotoInfoTemplateProperty =
            DependencyProperty.Register("PhotoInfoTemplate", typeof(DataTemplate), typeof(PhotosLayer), new UIPropertyMetadata(null));

        public static readonly DependencyProperty PhotoMenuTemplateProperty =
            DependencyProperty.Register("PhotoMenuTemplate", typeof(DataTemplate), typeof(PhotosLayer), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty PhotoInfoTemplateSelectorProperty =
            DependencyProperty.Register("PhotoInfoTemplateSelector", typeof(DataTemplateSelector), typeof(PhotosLayer), new UIPropertyMetadata(null));

        public static readonly DependencyProperty PhotoMenuTemplateSelectorProperty =
            DependencyProperty.Register("PhotoMenuTemplateSelector", typeof(DataTemplateSelector), typeof(PhotosLayer), new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty RenderSizeProperty =
            DependencyProperty.Register("RenderSize", typeof(Size), typeof(PhotosLayer), new UIPropertyMetadata(new Size(32, 32), RenderSizeChanged));

        public static readonly DependencyProperty TooltipTemplateProperty =
            DependencyProperty.Register("TooltipTemplate", typeof(DataTemplate), typeof(PhotosLayer), new UIPropertyMetadata(null, PhotoWindowTooltipTemplateChanged));

        public static readonly DependencyProperty TooltipTemplateSelectorProperty =
            DependencyProperty.Register("TooltipTemplateSelector", typeof(DataTemplateSelector), typeof(PhotosLayer), new UIPropertyMetadata(null, PhotoWindowTooltipTemplateChanged));
        
        public static readonly DependencyProperty GroupsEnabledProperty =
            DependencyProperty.Register("GroupsEnabled", typeof(bool), typeof(PhotosLayer), new UIPropertyMetadata(true, GroupsEnabledChanged));

        /// <summary>
        /// Defaults to null; the value is passed unchanged to each group lead's SetGroup.
        /// </summary>
        public static readonly DependencyProperty GroupedPhotosOrderProperty =
            DependencyProperty.Register("GroupedPhotosOrder", typeof(Comparison<IPhoto>), typeof(PhotosLayer), new UIPropertyMetadata(null, PhotosOrderChanged));
        
        /// <summary>
        /// Keyed by the source item. Each entry has its element in the canvas and four listeners
        /// registered, so removing an entry must undo all three.
        /// </summary>
        Dictionary<IPhoto, PhotoInternal> photos = new Dictionary<IPhoto, PhotoInternal>();
        Calririx.Common.UI.Canvas canvas = new Calririx.Common.UI.Canvas();
        /// <summary>
        /// Null while no window is open; the Closed handler resets it, so the next ShowImages call
        /// creates a new window.
        /// </summary>
        PhotoWindow photoWindow;

        public PhotosLayer()
        {
            // There is one listener per watched property, shared by all photos, so
            // RemovePropertyChangedListener passes the same instance that AddListener received.
            this.positionChangedListener = new WeakEventListener(RefreshPosition);
            this.thumbnailChangedListener = new WeakEventListener(RefreshThumbnail);
            this.rotationChangedListener = new WeakEventListener(RefreshRotation);
            this.isVisibleChangedListener = new WeakEventListener(RefreshVisibility);
            this.Content = this.canvas;
        }
        
        protected override void InfoPopupOpening(object sender, OpenPopupEventArgs e)
        {
            // Null means nothing was hit, which clears the popup. Otherwise every hit photo is
            // expanded with GetAllPhotos. An empty list (hits that match no photo element) still
            // goes through CreateContent.
            var photos = FindPhotosAt(e.RelativePosition);
            if (photos == null)
            {
                this.InfoContent = null;
            }
            else
            {
                this.InfoContent = LayerHelper.CreateContent(this.PhotoInfoTemplate, this.PhotoInfoTemplateSelector,
                    photos.SelectMany(p => p.GetAllPhotos()));
            }
        }
        
        protected override void MenuOpening(object sender, OpenPopupEventArgs e)
        {
            var photos = FindPhotosAt(e.RelativePosition);
            if (photos == null)
            {
                this.MenuContent = null;
            }
            else
            {
                this.MenuContent = LayerHelper.CreateContent(this.PhotoMenuTemplate, this.PhotoMenuTemplateSelector,
                    photos.SelectMany(p => p.GetAllPhotos()));
            }
        }

        /// <summary>
        /// A click on empty space does nothing; otherwise every photo under the pointer, including
        /// group members, is sent to the photo window.
        /// </summary>
        public override void MouseClick(MousePosition mousePosition)
        {
            var photos = FindPhotosAt(mousePosition.RelativePosition);
            if (photos == null)
                return;

            ShowImages(photos.SelectMany(p => p.GetAllPhotos()));
        }

        /// <summary>
        /// The result callback collects every hit, not only the topmost one, so all overlapping
        /// photos are found. The filter skips elements whose Visibility is not Visible, together
        /// with their children. Each hit is matched by reference to a photo's Element with a scan
        /// over all photos.
        /// </summary>
        private List<PhotoInternal> FindPhotosAt(Point relativePosition)
        {
            List<HitTestResult> hits = new List<HitTestResult>();
            VisualTreeHelper.HitTest(this.canvas, 
                (o) => (((FrameworkElement)o).Visibility == Visibility.Visible) ? HitTestFilterBehavior.Continue : HitTestFilterBehavior.ContinueSkipSelfAndChildren,
                delegate(HitTestResult a) { hits.Add(a); return HitTestResultBehavior.Continue; }, 
                new PointHitTestParameters(relativePosition));

            // Null is returned only when the hit test found nothing; callers treat that as "no
            // photos here".
            if (hits.Count == 0)
            {
                return null;
            }

            List<PhotoInternal> result = new List<PhotoInternal>();
            
            foreach (var hit in hits)
	        {
                result.AddRange(this.photos.Values.Where(p => ReferenceEquals(p.Element, hit.VisualHit)));
            }

            return result;
        }
        
        /// <summary>
        /// Unwraps the internal entries into the list of source photos that the public overload
        /// expects.
        /// </summary>
        private void ShowImages(IEnumerable<PhotoInternal> images)
        {
            ShowImages(images.Select(i => i.Photo).ToList());
        }

        /// <summary>
        /// One window is reused across calls. The tooltip template is set on every call, so a
        /// window that is already open still picks up the current template.
        /// </summary>
        public void ShowImages(IList<IPhoto> images)
        {
            if (this.photoWindow == null)
            {
                this.photoWindow = new PhotoWindow();
                this.photoWindow.Closed += delegate { this.photoWindow = null; };
                this.photoWindow.Show();
            }
            
            this.photoWindow.SetTooltipTemplate(this.TooltipTemplate, this.TooltipTemplateSelector);
            this.photoWindow.ShowImages(images);
        }

        /// <summary>
        /// Recomputes each photo's screen position from the view; it does not regroup.
        /// </summary>
        protected override void ViewUpdated()
        {
            foreach (var photo in this.photos.Values)
            {
                photo.UpdateScreenPosition(this.view);
            }
        }

        /// <summary>
        /// A greedy pass in dictionary order. Each remaining photo becomes the lead of every later
        /// photo closer than the larger render dimension. For example, with RenderSize 32x32,
        /// A(0,0), B(20,0) and C(40,0): A takes B (20 &lt; 32) but not C (40). C is never compared
        /// with B, because distance is measured only from the lead.
        /// </summary>
        protected override void ViewUpdateCompleted()
        {
            if (this.GroupsEnabled)
            {
                var orderedItems = this.photos.Values.ToArray();
                double minDistance = Math.Max(this.RenderSize.Width, this.RenderSize.Height);
                // The last element is skipped because no item follows it; any still-ungrouped item
                // is handled by the second loop.
                for (int i = 0; i < orderedItems.Length - 1; i++)
                {
                    var item = orderedItems[i];
                    if (item == null)
                        continue;

                    var itemsInGroup = GetItemsInGroup(orderedItems, minDistance, i + 1, item);

                    if (itemsInGroup != null && itemsInGroup.Count > 0)
                    {
                        itemsInGroup.Insert(0, item);
                        item.SetGroup(itemsInGroup, this.GroupedPhotosOrder);
                        item.Show();
                        // Nulling the lead marks it as grouped, so the second loop does not reset
                        // its group.
                        orderedItems[i] = null;
                    }
                    
                }
                // Everything left was not grouped on this pass. Showing it and resetting its group
                // undoes any grouping from earlier passes.
                for (int i = 0; i < orderedItems.Length; i++)
                {
                    var item = orderedItems[i];
                    if (item != null)
                    {
                        item.Show();
                        item.ResetGroup();
                    }
                }
            }
            // Screen positions are refreshed whether or not grouping ran.
            ViewUpdated();
        }

        /// <summary>
        /// Modifies the caller's array: each member it takes is hidden and set to null there, so no
        /// later lead can claim it. Lazy creates the list only on the first match, which lets the
        /// method return null when no item qualifies. The comparison is strict, so items exactly
        /// minDistance apart stay separate.
        /// </summary>
        private List<PhotoInternal> GetItemsInGroup(PhotoInternal[] items, double minDistance, int start, PhotoInternal item1)
        {
            Lazy<List<PhotoInternal>> result = new Lazy<List<PhotoInternal>>();
            for (int i = start; i < items.Length; i++)
            {
                var item2 = items[i];
                if (item2 == null)
                    continue;

                var distance = (item1.ScreenPosition - item2.ScreenPosition).Length; 
                if (distance < minDistance)
                {
                    item2.Hide();
                    result.Value.Add(item2);
                    items[i] = null;
                }
            }
            return result.IsValueCreated ? result.Value : null;
        }

        
        protected override void ViewChanged(ViewInfoBase oldValue, ViewInfoBase viewInfoBase)
        {
            TransformationChanged();
        }

        /// <summary>
        /// Transformed positions must be updated before ViewUpdated converts them to screen
        /// positions. Groups are not rebuilt here.
        /// </summary>
        protected override void TransformationChanged()
        {
            foreach (var photo in this.photos.Values)
            {
                photo.UpdateTransformed(this.view);
            }
            ViewUpdated();
        }

        public INotifyCollectionChanged Photos
        {
            get { return (INotifyCollectionChanged)GetValue(PhotosProperty); }
            set { SetValue(PhotosProperty, value); }
        }

        public DataTemplate PhotoInfoTemplate
        {
            get { return (DataTemplate)GetValue(PhotoInfoTemplateProperty); }
            set { SetValue(PhotoInfoTemplateProperty, value); }
        }

        public DataTemplate PhotoMenuTemplate
        {
            get { return (DataTemplate)GetValue(PhotoMenuTemplateProperty); }
            set { SetValue(PhotoMenuTemplateProperty, value); }
        }

        public DataTemplateSelector PhotoInfoTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(PhotoInfoTemplateSelectorProperty); }
            set { SetValue(PhotoInfoTemplateSelectorProperty, value); }
        }

        public DataTemplateSelector PhotoMenuTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(PhotoMenuTemplateSelectorProperty); }
            set { SetValue(PhotoMenuTemplateSelectorProperty, value); }
        }

        public Size RenderSize
        {
            get { return (Size)GetValue(RenderSizeProperty); }
            set { SetValue(RenderSizeProperty, value); }
        }

        public DataTemplate TooltipTemplate
        {
            get { return (DataTemplate)GetValue(TooltipTemplateProperty); }
            set { SetValue(TooltipTemplateProperty, value); }
        }

        public DataTemplateSelector TooltipTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(TooltipTemplateSelectorProperty); }
            set { SetValue(TooltipTemplateSelectorProperty, value); }
        }
        
        public bool GroupsEnabled
        {
            get { return (bool)GetValue(GroupsEnabledProperty); }
            set { SetValue(GroupsEnabledProperty, value); }
        }
        
        public Comparison<IPhoto> GroupedPhotosOrder
        {
            get { return (Comparison<IPhoto>)GetValue(GroupedPhotosOrderProperty); }
            set { SetValue(GroupedPhotosOrderProperty, value); }
        }
        
        /// <summary>
        /// Turning grouping on runs a full regroup. Turning it off resets every group and shows
        /// each photo, without touching positions.
        /// </summary>
        private static void GroupsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var layer = sender as PhotosLayer;
            if (layer.GroupsEnabled)
            {
                layer.ViewUpdateCompleted();
            }
            else
            {
                foreach (var item in layer.photos.Values)
                {
                    item.ResetGroup();
                    item.Show();
                }
            }
        }
        
        /// <summary>
        /// Re-running ViewUpdateCompleted rebuilds groups so that SetGroup receives the new
        /// comparison.
        /// </summary>
        private static void PhotosOrderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var layer = sender as PhotosLayer;
            layer.ViewUpdateCompleted();
        }
        
        /// <summary>
        /// Moves the CollectionChanged subscription from the old collection to the new one. It then
        /// discards all current photos and their listeners and loads the new collection from
        /// scratch.
        /// </summary>
        private static void PhotosChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var layer = sender as PhotosLayer;
            var collectionNew = e.NewValue as INotifyCollectionChanged;
            var collectionOld = e.OldValue as INotifyCollectionChanged;
            if (collectionNew != null)
            {
                collectionNew.CollectionChanged += layer.Photos_CollectionChanged;
            }
            if (collectionOld != null)
            {
                collectionOld.CollectionChanged -= layer.Photos_CollectionChanged;
            }
            
            foreach (var photo in layer.photos.Keys)
                layer.RemovePropertyChangedListener(photo);
            layer.photos.Clear();
            layer.canvas.Children.Clear();
            // The property is typed INotifyCollectionChanged, so items are read only if the value
            // is also enumerable. A null value makes AddPhotos return early, which also skips
            // regrouping.
            layer.AddPhotos(layer.Photos as System.Collections.IEnumerable);
        }
        
        /// <summary>
        /// The grouping distance comes from RenderSize, so resizing the elements is followed by a
        /// regroup.
        /// </summary>
        private static void RenderSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PhotosLayer layer = sender as PhotosLayer;
            var newSize = (Size)e.NewValue;
            foreach (var item in layer.photos.Values)
            {
                item.UpdateSize(newSize);
            }
            layer.ViewUpdateCompleted();
        }

        /// <summary>
        /// Without an open window nothing changes here; ShowImages applies the templates when it
        /// next runs.
        /// </summary>
        private static void PhotoWindowTooltipTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PhotosLayer layer = sender as PhotosLayer;
            if (layer.photoWindow != null)
            {
                layer.photoWindow.SetTooltipTemplate(layer.TooltipTemplate, layer.TooltipTemplateSelector);
            }
        }
        
        /// <summary>
        /// On Reset, every photo is dropped and the method returns without reading the collection
        /// or regrouping.
        /// </summary>
        private void Photos_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var photo in this.photos.Keys)
                    RemovePropertyChangedListener(photo);
                this.photos.Clear();
                this.canvas.Children.Clear();
                return;
            }

            // Items are added before the old ones are removed. For Move, the items are already in
            // the dictionary, so adding does nothing and removal is skipped, which keeps them.
            // Each helper call that receives items regroups on its own.
            AddPhotos(e.NewItems);
            if (e.Action != NotifyCollectionChangedAction.Move)
            {
                RemovePhotos(e.OldItems);
            }
        }

        /// <summary>
        /// Every item must be an IPhoto, or the foreach cast throws. Items that are not in the
        /// dictionary are ignored.
        /// </summary>
        private void RemovePhotos(System.Collections.IEnumerable items)
        {
            if (items == null)
                return;

            PhotoInternal itemInternal;
            foreach (IPhoto item in items)
            {
                if (this.photos.TryGetValue(item, out itemInternal))
                {
                    this.photos.Remove(item);
                    this.canvas.Children.Remove(itemInternal.Element);
                    RemovePropertyChangedListener(item);
                }
            }
            ViewUpdateCompleted();
        }

        /// <summary>
        /// An item that is already a key is skipped, so a photo listed twice gets only one element.
        /// Key equality follows IPhoto's Equals and GetHashCode.
        /// </summary>
        private void AddPhotos(System.Collections.IEnumerable items)
        {
            if (items == null)
                return;

            PhotoInternal itemInternal;
            foreach (IPhoto item in items)
            {
                if (!this.photos.ContainsKey(item))
                {
                    // New entries use the current view and RenderSize; later changes to either are
                    // handled by ViewChanged and RenderSizeChanged.
                    itemInternal = new PhotoInternal(item, this.view, this.RenderSize);
                    this.photos[item] = itemInternal;
                    this.canvas.Children.Add(itemInternal.Element);
                    AddPropertyChangedListener(item);
                }
            }
            ViewUpdateCompleted();
        }

        /// <summary>
        /// The strings must match the property names the photo raises in PropertyChanged; any other
        /// name is not watched.
        /// </summary>
        private void AddPropertyChangedListener(IPhoto item)
        {
            PropertyChangedEventManager.AddListener(item, this.positionChangedListener, "Position");
            PropertyChangedEventManager.AddListener(item, this.thumbnailChangedListener, "Thumbnail");
            PropertyChangedEventManager.AddListener(item, this.rotationChangedListener, "Orientation");
            PropertyChangedEventManager.AddListener(item, this.isVisibleChangedListener, "IsVisible");
        }

        private void RemovePropertyChangedListener(IPhoto item)
        {
            PropertyChangedEventManager.RemoveListener(item, this.positionChangedListener, "Position");
            PropertyChangedEventManager.RemoveListener(item, this.thumbnailChangedListener, "Thumbnail");
            PropertyChangedEventManager.RemoveListener(item, this.rotationChangedListener, "Orientation");
            PropertyChangedEventManager.RemoveListener(item, this.isVisibleChangedListener, "IsVisible");
        }
       
        WeakEventListener positionChangedListener;
        WeakEventListener thumbnailChangedListener;
        WeakEventListener rotationChangedListener;
        WeakEventListener isVisibleChangedListener;

        /// <summary>
        /// The sender is the photo that raised the change. The indexer requires that photo to still
        /// be a key in the dictionary.
        /// </summary>
        private bool RefreshThumbnail(Type managerType, object sender, EventArgs e)
        {
            var photo = sender as IPhoto;  
            this.photos[photo].UpdateThumbnail();
            return false;
        }

        /// <summary>
        /// Updates only this photo's transformed position; no regroup follows, so groups keep their
        /// old membership until the next ViewUpdateCompleted.
        /// </summary>
        private bool RefreshPosition(Type managerType, object sender, EventArgs e)
        {
            var photo = sender as IPhoto;  
            this.photos[photo].UpdateTransformed(this.view);
            return false;
        }

        private bool RefreshRotation(Type managerType, object sender, EventArgs e)
        {
            var photo = sender as IPhoto;
            // The new orientation is read from the photo itself rather than from the event
            // arguments.
            this.photos[photo].UpdateRotation(photo.Orientation);
            return false;
        }

        private bool RefreshVisibility(Type managerType, object sender, EventArgs e)
        {
            var photo = sender as IPhoto;
            this.photos[photo].UpdateVisibility();
            return false;
        }
    }
}
