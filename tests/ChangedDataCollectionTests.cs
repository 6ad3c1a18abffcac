/*
 * Pins down how ChangedDataCollection stores items by key: items added without a key are grouped
 * under their type, and duplicates are dropped. The tests also cover lookups on a missing key,
 * lookups that match two items, removals and Clear.
 */
namespace MefBasic.Tests
{
    using System;
    using MefBasic.Data;
    using Xunit;

    public class ChangedDataCollectionTests
    {
        [Fact]
        public void AddKeysByTypeNameOrByKeyAndIgnoresDuplicates()
        {
            var data = new ChangedDataCollection();
            data.Add("first");
            data.Add("first");
            data.Add("second", "names");
            data.Add(3);

            // The second Add of "first" is dropped and "second" sits under "names", so the string
            // type's own key holds one item.
            Assert.Equal(new[] { "first" }, data.GetObjects<string>());
            Assert.Equal("second", data.GetObject<string>("names"));
            Assert.Equal(3, data.GetObject<int>());
            // OfType looks across every key, so it finds the strings from both.
            Assert.Equal(new[] { "first", "second" }, data.OfType<string>());
        }

        [Fact]
        public void GetObjectGivesDefaultForAMissingKeyAndThrowsForTwoItems()
        {
            var data = new ChangedDataCollection();

            Assert.Null(data.GetObject("missing"));
            Assert.Equal(0, data.GetObject<int>("missing"));
            // Reading a missing key leaves that key in place, empty.
            Assert.True(data.ContainsKey("missing"));

            data.AddRange<string>(new[] { "first", "second" });
            // Two strings under one key make the single-item lookup throw rather than pick one.
            Assert.Throws<InvalidOperationException>(() => data.GetObject<string>());
        }

        [Fact]
        public void RemoveOfATypeEmptiesItsKeyButKeepsIt()
        {
            var data = new ChangedDataCollection();
            data.Add("first");
            data.Add("second");

            data.Remove("first");
            Assert.Equal(new[] { "second" }, data.GetObjects<string>());

            data.Remove<string>();
            Assert.False(data.Contains<string>());
            Assert.True(data.ContainsKey<string>());

            data.Clear();
            // Unlike Remove, Clear drops the keys themselves.
            Assert.False(data.ContainsKey<string>());
        }
    }
}
