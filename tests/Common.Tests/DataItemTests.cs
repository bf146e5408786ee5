/*
 * xUnit tests for DataItem, Wrapper<T> and ObservableCollectionEx. They check the order of
 * notifications when a watched property is set and how changes in child items bubble to the parent
 * with a slash-separated path. They also check that nested BeginUpdate/EndUpdate calls fold
 * changes into one Reset, that an object cannot be watched under two properties, that each wrapper
 * type keeps its own registrations, and which add and remove events each collection operation
 * raises.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Calririx.MVVM;
using Xunit;

namespace Calririx.Common.Tests
{
    public class DataItemTests
    {
        class Item : DataItem
        {
            public Item()
            {
                // Watched properties are registered with their default values. Children starts as
                // a new collection, so its additions and removals can be observed.
                DefineWatchedProperty("Name", null);
                DefineWatchedProperty("Child", null);
                DefineWatchedProperty("Children", new ObservableCollectionEx<Item>());
            }

            public string Name { get { return GetWatchedProperty<string>("Name"); } set { SetWatchedProperty("Name", value); } }
            public Item Child { get { return GetWatchedProperty<Item>("Child"); } set { SetWatchedProperty("Child", value); } }
            public ObservableCollectionEx<Item> Children { get { return GetWatchedProperty<ObservableCollectionEx<Item>>("Children"); } }
        }

        class Source : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
        }

        class FirstWrapper : Wrapper<Source>
        {
            /// <summary>
            /// Both wrapper types register a property named "Part" on the same source type. The
            /// fourth argument returns the value that Part is expected to yield.
            /// </summary>
            static FirstWrapper() { WrapProperty(new PropertyWrapperInfo<Source>("Part", s => s, null, o => "first", true)); }
            public FirstWrapper(Source source) : base(source) { }
            public object Part { get { return GetWrapper("Part"); } }
        }

        class SecondWrapper : Wrapper<Source>
        {
            static SecondWrapper() { WrapProperty(new PropertyWrapperInfo<Source>("Part", s => s, null, o => "second", true)); }
            public SecondWrapper(Source source) : base(source) { }
            public object Part { get { return GetWrapper("Part"); } }
        }

        [Fact]
        public void WrappersOfOneTypeGetOnlyTheirOwnWrappedProperties()
        {
            var source = new Source();

            Assert.Equal("first", new FirstWrapper(source).Part);
            Assert.Equal("second", new SecondWrapper(source).Part);
        }

        [Fact]
        public void SettingAPropertyNotifiesWithTheNewValueStored()
        {
            var item = new Item();
            var seen = new List<string>();
            item.PropertyChanged += (s, e) => seen.Add(e.PropertyName + "=" + item.Name);
            item.Changed += (s, e) => seen.Add(e.PropertyPath + ":" + e.OldValue + ">" + e.NewValue + "=" + item.Name);

            item.Name = "a";

            // Changed fires before PropertyChanged, and both handlers already see the new value.
            // The old value is null, so it prints as empty.
            Assert.Equal(new[] { "Name:>a=a", "Name=a" }, seen);
        }

        [Fact]
        public void ChangesOfChildrenBubbleWithTheirPath()
        {
            var root = new Item();
            var child = new Item();
            root.Child = child;
            var events = new List<ChangedEventArgs>();
            root.Changed += (s, e) => events.Add(e);

            child.Name = "x";
            var added = new Item();
            child.Children.Add(added);
            child.Children.Remove(added);

            // Child is assigned before the handler is attached, so only the three later changes
            // are recorded.
            Assert.Equal(3, events.Count);
            Assert.Equal("Child/Name", events[0].PropertyPath);
            Assert.True(events[0].PathEquals("Child", "Name"));
            Assert.True(events[0].BeginsPathWith("Child"));
            Assert.False(events[0].BeginsPathWith("Name"));
            // Sender is the item that actually changed, not the root that receives the event.
            Assert.Same(child, events[0].Sender);
            Assert.Equal(ChangeType.ChildAdded, events[1].Type);
            Assert.Same(added, events[1].Child);
            Assert.Equal("Child/Children", events[1].PropertyPath);
            Assert.Equal(ChangeType.ChildRemoved, events[2].Type);
            Assert.Same(added, events[2].Child);
            // Even after removal, the test expects Parent to still point to child.
            Assert.Same(child, added.Parent);
        }

        [Fact]
        public void UpdatesAreSuppressedUntilTheOutermostEnd()
        {
            var root = new Item();
            var child = new Item();
            root.Child = child;
            var events = new List<ChangedEventArgs>();
            root.Changed += (s, e) => events.Add(e);

            root.BeginUpdate();
            root.BeginUpdate();
            child.Name = "x";
            root.Name = "y";
            // The inner EndUpdate only decrements the nesting count, so no event fires yet.
            root.EndUpdate();
            Assert.Empty(events);
            root.EndUpdate();

            // Two suppressed changes become a single Reset event. An EndUpdate without a matching
            // BeginUpdate throws.
            Assert.Equal(ChangeType.Reset, events.Single().Type);
            Assert.Throws<InvalidOperationException>(() => root.EndUpdate());
        }

        [Fact]
        public void OneObjectCannotBeWatchedUnderTwoProperties()
        {
            var root = new Item();
            var child = new Item();
            root.Child = child;

            // child is already watched through Child, so adding it to Children is rejected.
            Assert.Throws<InvalidOperationException>(() => root.Children.Add(child));
        }

        [Fact]
        public void CollectionRaisesAddedAndRemovedForEachChange()
        {
            var list = new ObservableCollectionEx<int> { 1, 2 };
            var log = new List<string>();
            list.ItemsAdded += (s, e) => log.Add("+" + string.Join(",", e.Items));
            list.ItemsRemoved += (s, e) => log.Add("-" + string.Join(",", e.Items));
            list.ItemsAddedUntyped += (s, e) => log.Add("u+" + string.Join(",", e.Items.Cast<object>()));

            // Trace of the list: Insert gives [3,1,2] and logs +3. Setting the indexer logs the
            // removal of 1 before the addition of 4, giving [3,4,2]. Move gives [4,2,3] and logs
            // nothing. RemoveAt logs -4. Clear logs the remaining 2 and 3 in one event. The typed
            // "added" event always comes before the untyped one.
            list.Insert(0, 3);
            list[1] = 4;
            list.Move(0, 2);
            list.RemoveAt(0);
            list.Clear();

            Assert.Equal(new[] { "+3", "u+3", "-1", "+4", "u+4", "-4", "-2,3" }, log);
        }
    }
}
