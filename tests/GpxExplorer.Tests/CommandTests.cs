/*
 * Tests the two window commands GenericCommand and SelectCommand. The selection test uses Item, a
 * minimal selectable DataItem whose parent is set in its constructor, to check that a selection
 * toggle reaches the parent.
 */
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.WPF;
using Calririx.MVVM;
using Xunit;

namespace Calririx.GpxExplorer.Tests
{
    // The commands that the main window's controls run.
    public class CommandTests
    {
        class Item : DataItem, ISelectable
        {
            public Item(DataItem parent) { Parent = parent; }
            public bool IsSelected { get; set; }
        }

        [Fact]
        public void GenericCommandRunsItsActionWithTheParameterAndCanBeDisabled()
        {
            object received = null;
            var command = new GenericCommand(o => received = o);
            bool changed = false;
            // Changing IsAvailable must raise CanExecuteChanged, after which CanExecute returns
            // false whatever the parameter.
            command.CanExecuteChanged += (s, e) => changed = true;

            command.Execute("Sample.gpx");
            Assert.Equal("Sample.gpx", received);
            Assert.True(command.CanExecute(null));

            command.IsAvailable = false;
            Assert.True(changed);
            Assert.False(command.CanExecute(null));
        }

        [Fact]
        public void SelectCommandTogglesTheItemAndItsParent()
        {
            var parent = new Item(null);
            var item = new Item(parent);
            var command = new SelectCommand();

            // Each Execute flips IsSelected on the item and its parent together. A parameter that
            // is not ISelectable is ignored without throwing.
            command.Execute(item);
            Assert.True(item.IsSelected);
            Assert.True(parent.IsSelected);

            command.Execute(item);
            Assert.False(item.IsSelected);
            Assert.False(parent.IsSelected);

            // The test passes as long as this call does not throw.
            command.Execute("not selectable");
        }
    }
}
