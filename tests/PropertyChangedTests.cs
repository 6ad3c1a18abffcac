/*
 * Checks that SelectableItem and DependencyNotifyObject raise PropertyChanged with themselves as
 * sender and with the property's name.
 */
namespace MefBasic.Tests
{
    using System.Collections.Generic;
    using MefBasic.Data;
    using Xunit;

    public class PropertyChangedTests
    {
        [Fact]
        public void SelectableItemRaisesPropertyChangedForEachAssignment()
        {
            var item = new SelectableItem<string>("first");
            var names = new List<string>();
            item.PropertyChanged += (s, e) => { Assert.Same(item, s); names.Add(e.PropertyName); };

            item.IsSelected = true;
            // Assigning the value the item already holds still raises the event, so every
            // assignment is reported.
            item.Data = "first";

            Assert.Equal(new[] { "IsSelected", "Data" }, names);
            Assert.True(item.IsSelected);
        }

        [Fact]
        public void DependencyNotifyObjectRaisesPropertyChangedWithTheName()
        {
            var target = new DependencyNotifyObject();
            string name = null;
            target.PropertyChanged += (s, e) => { Assert.Same(target, s); name = e.PropertyName; };

            // Calling OnPropertyChanged directly raises the event with exactly the name given.
            target.OnPropertyChanged("Title");

            Assert.Equal("Title", name);
        }
    }
}
