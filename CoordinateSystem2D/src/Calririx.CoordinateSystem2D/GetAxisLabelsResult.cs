/*
 * Holds the results of an axis-label query. LabelInfo is a read-only record of a label's size,
 * value and text. GetAxisLabelsResult pairs an axis caption with a sequence of those labels.
 */
using System.Collections.Generic;

namespace Calririx.CoordinateSystem2D
{
    /// <summary>
    /// The fields are set only in the constructor, and there are no setters, so a label cannot
    /// change once it is created.
    /// </summary>
    public struct LabelInfo
    {
        private LabelSize size;
        private double value;
        private string text;

        public LabelSize Size { get { return size; } }
        public double Value { get { return value; } }
        public string Text { get { return text; } }

        public LabelInfo(LabelSize size, double value, string text)
        {
            this.size = size;
            this.value = value;
            this.text = text;
        }
    }

    public class GetAxisLabelsResult
    {
        public string Caption { get; set; }
        /// <summary>
        /// Stores the reference it is given, so a lazily evaluated sequence stays lazy until it is
        /// read.
        /// </summary>
        public IEnumerable<LabelInfo> Labels { get; set; }

        public GetAxisLabelsResult(string caption, IEnumerable<LabelInfo> labels)
        {
            this.Caption = caption;
            this.Labels = labels;
        }
    }
}
