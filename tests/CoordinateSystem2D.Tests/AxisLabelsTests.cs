/*
 * Tests AxisDefinition.GenerateLabels through StepsAxis, which returns preset steps instead of
 * computing them from the spacing. Each test fills a CalculateStepsResult and asks for labels
 * between from and to. It then checks which ticks appear, their size class and their text. The
 * rule checks cover negative steps, reversed ranges and steps that do not divide each other. The
 * last test pins the numeric values behind PhotoOrientation.
 */
using System;
using System.Linq;
using System.Windows;
using Calririx.CoordinateSystem2D.Layers;
using Xunit;

namespace Calririx.CoordinateSystem2D.Tests
{
    public class AxisLabelsTests
    {
        // The axes (LinearAxis, LogAxis, DateTimeAxis) do not load under Mono: this one hands its steps to the same GenerateLabels.
        class StepsAxis : AxisDefinition
        {
            /// <summary>
            /// Set by each test; GetAxisLabels ignores minSpacing and passes these steps on
            /// unchanged.
            /// </summary>
            public CalculateStepsResult Steps;
            public override GetAxisLabelsResult GetAxisLabels(double from, double to, double minSpacing)
            {
                return new GetAxisLabelsResult(Caption, GenerateLabels(from, to, Steps).ToArray());
            }
            public override string GetLabelTextFull(double value) { return value.ToString(); }
            protected override Freezable CreateInstanceCore() { return new StepsAxis(); }
        }

        /// <summary>
        /// Builds labels over [from, to]; the spacing argument is 0 because StepsAxis never reads
        /// it.
        /// </summary>
        static LabelInfo[] Labels(CalculateStepsResult steps, double from, double to)
        {
            return new StepsAxis { Steps = steps }.GetAxisLabels(from, to, 0).Labels.ToArray();
        }

        // LinearAxis' steps: big and small step, automatic medium step, large zero, no formatter.
        [Fact]
        public void ClassifiesTicksInRangeAndLabelsOnlyBigAndLarge()
        {
            // From -10.5 to 20.5 there is a tick on every whole number from -10 to 20, 31 in all.
            // Multiples of 10 are Big, 0 is Large, the midpoints -5, 5 and 15 are Medium, and the
            // rest are Small. Only Big and Large ticks get text.
            var labels = Labels(new CalculateStepsResult { stepBig = 10, stepSmall = 1, AutoMediumStep = true, LargeZero = true }, -10.5, 20.5);

            Assert.Equal(Enumerable.Range(-10, 31).Select(i => (double)i), labels.Select(l => l.Value));
            var at = labels.ToDictionary(l => l.Value);
            Assert.Equal(LabelSize.Big, at[-10].Size);
            Assert.Equal("-10", at[-10].Text);
            Assert.Equal(LabelSize.Medium, at[-5].Size);
            Assert.Equal(LabelSize.Large, at[0].Size);
            Assert.Equal("0", at[0].Text);
            Assert.Equal(LabelSize.Small, at[1].Size);
            Assert.Null(at[1].Text);
            Assert.Null(at[5].Text);
            Assert.Equal(LabelSize.Medium, at[15].Size);
            Assert.Equal("20", at[20].Text);
        }

        [Fact]
        public void LargeStepAndSelectorUseLargeFormatterOthersBigFormatter()
        {
            // 0 and 60 are multiples of the large step and 30 is picked by largeLabelSelector, so
            // all three use formatterLarge. 10 is Big and uses formatterBig, and 5 is Medium.
            var labels = Labels(new CalculateStepsResult
            {
                stepLarge = 60, stepBig = 10, stepMedium = 5, stepSmall = 1,
                formatterLarge = d => "L" + d, formatterBig = d => "B" + d, largeLabelSelector = p => p == 30
            }, 0, 60).ToDictionary(l => l.Value);

            Assert.Equal("L0", labels[0].Text);
            Assert.Equal("B10", labels[10].Text);
            Assert.Equal(LabelSize.Large, labels[30].Size);
            Assert.Equal("L30", labels[30].Text);
            Assert.Equal(LabelSize.Medium, labels[5].Size);
            Assert.Equal("L60", labels[60].Text);
        }

        [Fact]
        public void OddStepCountMarksBothMiddleTicksMedium()
        {
            // A big step of 5 split into steps of 1 has no single middle tick, so both 2 and 3
            // must be Medium.
            var labels = Labels(new CalculateStepsResult { stepBig = 5, stepSmall = 1, AutoMediumStep = true }, 0, 5);

            Assert.Equal(new[] { LabelSize.Big, LabelSize.Small, LabelSize.Medium, LabelSize.Medium, LabelSize.Small, LabelSize.Big },
                labels.Select(l => l.Size).ToArray());
        }

        // A reversed LinearAxis stores -y: its labels show the value back.
        [Fact]
        public void ReversedAxisLabelsShowNegatedPosition()
        {
            // On a reversed axis the positions -30 to -20 must show as 30 down to 20.
            var labels = Labels(new CalculateStepsResult { stepBig = 10, stepSmall = 1, Reverse = true }, -30, -20);

            Assert.Equal("30", labels.First().Text);
            Assert.Equal("20", labels.Last().Text);
        }

        // An area of no size gives from == to; a zero spacing gives a zero step.
        [Fact]
        public void EmptyRangeOrZeroStepGivesNoTicks()
        {
            Assert.Empty(Labels(new CalculateStepsResult { stepBig = 10, stepSmall = 1 }, 5, 5));
            Assert.Empty(Labels(new CalculateStepsResult { stepBig = 0, stepSmall = 0 }, 0, 10));
        }

        [Fact]
        public void RejectsNegativeStepsReversedRangeAndStepsThatAreNotMultiples()
        {
            // A negative step throws ArgumentOutOfRangeException. ArgumentException comes from
            // each of: from greater than to, a large step 25 that is no multiple of 10, a medium
            // step 4 that does not divide 10, and a small step 2 that does not divide the medium
            // step 5.
            Assert.Throws<ArgumentOutOfRangeException>(() => Labels(new CalculateStepsResult { stepBig = -10, stepSmall = 1 }, 0, 10));
            Assert.Throws<ArgumentException>(() => Labels(new CalculateStepsResult { stepBig = 10, stepSmall = 1 }, 10, 0));
            Assert.Throws<ArgumentException>(() => Labels(new CalculateStepsResult { stepLarge = 25, stepBig = 10, stepSmall = 1 }, 0, 10));
            Assert.Throws<ArgumentException>(() => Labels(new CalculateStepsResult { stepBig = 10, stepMedium = 4, stepSmall = 1 }, 0, 10));
            Assert.Throws<ArgumentException>(() => Labels(new CalculateStepsResult { stepBig = 10, stepMedium = 5, stepSmall = 2 }, 0, 10));
        }

        // Photo.cs casts the EXIF orientation tag (274) to PhotoOrientation; the thumbnails and GpxExplorer's PhotoOrientationConverter rotate by these names.
        [Fact]
        public void ExifOrientationValuesCastToTheirRotations()
        {
            // 1, 3, 6 and 8 must map to no rotation, 180°, 90° clockwise and 270° clockwise.
            Assert.Equal(PhotoOrientation.None, (PhotoOrientation)1);
            Assert.Equal(PhotoOrientation.Degrees180, (PhotoOrientation)3);
            Assert.Equal(PhotoOrientation.Clockwise90, (PhotoOrientation)6);
            Assert.Equal(PhotoOrientation.Clockwise270, (PhotoOrientation)8);
        }
    }
}
