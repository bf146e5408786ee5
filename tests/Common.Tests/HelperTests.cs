/*
 * Tests the common helpers. CsvWriter must write a header before any rows and quotes every field.
 * DeepClone must copy arrays, inherited private fields and what a struct refers to.
 * LineSegmentHelper computes intersections, nearest points and parameters along a segment.
 * ObjectNode exposes an object's members as a tree. Each CsvWriter test writes to a temporary file
 * and deletes it in finally. The nested types Named, Place and Holder exist only as inputs for
 * DeepClone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Calririx.Common.UI;
using Xunit;

namespace Calririx.Common.Tests
{
    public class HelperTests
    {
        [Fact]
        public void CsvWriterWritesQuotedSemicolonSeparatedRows()
        {
            var path = Path.GetTempFileName();
            try
            {
                // The writer is disposed before the file is read back, so every row has reached
                // the disk by then.
                using (var writer = new CsvWriter(path))
                {
                    writer.WriteHeader("Name", "Lat");
                    writer.Write("A", 50);
                    writer.Write("The \"Old\" Mill", 1);
                    // After a two-column header, a row with one value throws ArgumentException and
                    // a second header throws InvalidOperationException. Neither call adds a line
                    // to the file.
                    Assert.Throws<ArgumentException>(() => writer.Write("B"));
                    Assert.Throws<InvalidOperationException>(() => writer.WriteHeader("X"));
                }
                // Every field is wrapped in double quotes, inner quotes are doubled and fields are
                // joined by semicolons. The number 50 is written as the quoted text "50".
                Assert.Equal(new[] { "\"Name\";\"Lat\"", "\"A\";\"50\"", "\"The \"\"Old\"\" Mill\";\"1\"" }, File.ReadAllLines(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CsvWriterNeedsAHeaderFirst()
        {
            var path = Path.GetTempFileName();
            try
            {
                using (var writer = new CsvWriter(path))
                {
                    // A row written before any header throws InvalidOperationException, and a
                    // header with no columns throws ArgumentException.
                    Assert.Throws<InvalidOperationException>(() => writer.Write("A"));
                    Assert.Throws<ArgumentException>(() => writer.WriteHeader());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The name lives in a private field declared here, so cloning a Place must copy a field
        /// that belongs to its base type.
        /// </summary>
        class Named
        {
            private string name;
            public Named() { }
            public Named(string name) { this.name = name; }
            public string Name { get { return name; } }
        }

        class Place : Named
        {
            public Place() { }
            public Place(string name) : base(name) { }
        }

        /// <summary>
        /// A value type whose only field is a reference, so the clone must get its own list rather
        /// than share one.
        /// </summary>
        struct Holder
        {
            public List<int> Items;
        }

        [Fact]
        public void DeepCloneCopiesJaggedAndMultiDimensionalArrays()
        {
            var jagged = new[] { new[] { 1, 2 }, new[] { 3 } };
            var jaggedClone = DeepClone.Clone(jagged);
            Assert.Equal(jagged, jaggedClone);
            // NotSame checks that the inner arrays were copied too, not only the outer array.
            Assert.NotSame(jagged[0], jaggedClone[0]);

            var grid = new[,] { { 1, 2 }, { 3, 4 } };
            Assert.Equal(grid, DeepClone.Clone(grid));
        }

        [Fact]
        public void DeepCloneCopiesPrivateFieldsOfTheBaseClass()
        {
            Assert.Equal("Mill", DeepClone.Clone(new Place("Mill")).Name);
        }

        [Fact]
        public void DeepCloneCopiesWhatAStructRefersTo()
        {
            var holder = new Holder { Items = new List<int> { 1 } };
            var clone = DeepClone.Clone(holder);

            Assert.Equal(holder.Items, clone.Items);
            Assert.NotSame(holder.Items, clone.Items);
        }

        [Fact]
        public void LinesIntersectAndIdenticalPointsDefineNoLine()
        {
            // The diagonals of the square from (0,0) to (2,2) meet at (1,1). A first line given by
            // two identical points throws ArgumentException.
            Assert.Equal(new Point(1, 1), LineSegmentHelper.GetIntersection(new Point(0, 0), new Point(2, 2), new Point(0, 2), new Point(2, 0)));
            Assert.Throws<ArgumentException>(() => LineSegmentHelper.GetIntersection(new Point(1, 1), new Point(1, 1), new Point(0, 2), new Point(2, 0)));
        }

        [Fact]
        public void NearestPointIsTheFootOrTheNearerEnd()
        {
            Point start = new Point(0, 0), end = new Point(4, 0);

            // On the segment (0,0) to (4,0), the foot of (1,3) is (1,0), at parameter 1/4 = 0.25
            // and distance 3.
            var inside = LineSegmentHelper.GetNearestPoint(start, end, new Point(1, 3));
            Assert.Equal(new Point(1, 0), inside.NearestPoint);
            Assert.Equal(0.25, inside.Parameter, 9);
            Assert.Equal(3, inside.Distance, 9);

            // (-3,4) projects before the start, so the result is clamped to the start with
            // parameter 0 and distance √(9+16) = 5. (7,-4) lies past the end and gives the end,
            // parameter 1 and distance 5.
            var before = LineSegmentHelper.GetNearestPoint(start, end, new Point(-3, 4));
            Assert.Equal(start, before.NearestPoint);
            Assert.Equal(0, before.Parameter);
            Assert.Equal(5, before.Distance, 9);

            var after = LineSegmentHelper.GetNearestPoint(start, end, new Point(7, -4));
            Assert.Equal(end, after.NearestPoint);
            Assert.Equal(1, after.Parameter);
            Assert.Equal(5, after.Distance, 9);
        }

        [Fact]
        public void PointByParameterAndParameterAreInverse()
        {
            Point start = new Point(1, 1), end = new Point(5, 4);
            // Parameter 0.4 on (1,1) to (5,4) gives (1 + 0.4·4, 1 + 0.4·3) = (2.6, 2.2).
            // GetParameter must map that point back to 0.4.
            var p = LineSegmentHelper.GetPointByParameter(start, end, 0.4);

            Assert.Equal(new Point(2.6, 2.2), p);
            Assert.Equal(0.4, LineSegmentHelper.GetParameter(start, end, p), 9);
        }

        [Fact]
        public void ObjectNodeReadsValueAndChildrenWhenItsChildrenAreAsked()
        {
            // The TreeView asks a node for its Children (ItemsSource) before it shows its Value.
            var node = new ObjectNode("root", Tuple.Create("a", new[] { new Distance(5) }));

            // A Tuple's members appear as children named Item1 and Item2. The string has no
            // children and its Value is the string itself. The array's elements are named by
            // index, starting with "[0]".
            var item1 = node.Children.Single(c => c.Name == "Item1");
            var item2 = node.Children.Single(c => c.Name == "Item2");
            Assert.Empty(item1.Children);
            Assert.Equal("a", item1.Value);
            var first = item2.Children.Single(c => c.Name == "[0]");
            Assert.Equal(typeof(Distance), first.Type);
            Assert.Empty(first.Children);
            // The Distance element has no children, and its Value must be the text of its own
            // ToString.
            Assert.Equal(((object)new Distance(5)).ToString(), first.Value);
        }
    }
}
