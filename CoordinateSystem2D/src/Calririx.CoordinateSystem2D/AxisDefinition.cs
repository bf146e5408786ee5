namespace Calririx.CoordinateSystem2D
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Definice osy. Pomocí implementací třídy AxisDefinition dojde k nastavení střídání a velikosti
    /// značek na relativní vzdálenosti v jednotlivých místech osy.
    /// </summary>
    public abstract class AxisDefinition : Freezable
    {
        /// <summary>
        /// Event znamenající, že je nutné znovu překreslit graf.
        /// </summary>
        public event EventHandler RedrawRequired;

        /// <summary>
        /// Identifikator vlastnosti <see cref="P:Caption"/>.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(AxisDefinition),
            new PropertyMetadata(string.Empty, new PropertyChangedCallback(AxisChanged)));

        /// <summary>
        /// Identifikátor klíče vlastnosti <see cref="P:IsLinear"/>.
        /// </summary>
        protected static readonly DependencyPropertyKey IsLinearPropertyKey = DependencyProperty.RegisterReadOnly("IsLinear", typeof(bool), typeof(AxisDefinition),
            new PropertyMetadata(true));

        /// <summary>
        /// Identifikátor vlastnosti <see cref="P:IsLinear"/>.
        /// </summary>
        public static readonly DependencyProperty IsLinearProperty = IsLinearPropertyKey.DependencyProperty;

        /// <summary>
        /// Text popisek jednotlivých os.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Zda je odstup mezi každou značkou stejný.
        /// </summary>
        public bool IsLinear
        {
            get { return (bool)GetValue(IsLinearProperty); }
            protected set { SetValue(IsLinearPropertyKey, value); }
        }

        /// <summary>
        /// Used for Large and Big label text when the step result supplies no formatter. It calls
        /// plain ToString, so the output follows the current culture.
        /// </summary>
        private static Func<double, string> defaultFormatter = d => d.ToString();

        /// <summary>
        /// Zavolá se při jakékoliv změně vlastnosti osy.
        /// </summary>
        /// <param name="d">Osa.</param>
        /// <param name="e">Argumenty.</param>
        protected static void AxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This callback is protected, so derived types can register it on their own
            // properties. Any such change then raises RedrawRequired.
            var element = d as AxisDefinition;
            element.OnRedrawRequired(EventArgs.Empty);
        }

        /// <summary>
        /// Spočítá popisky jednotlivých os.
        /// </summary>
        /// <param name="from">Od jaké hodnoty.</param>
        /// <param name="to">Do jaké hodnoty.</param>
        /// <param name="minSpacing">Minimální vzdálenost mezi dvěma stejně velkými body.</param>
        /// <returns>Vrací informace o tom kolik je malých, středních, velkých a velmi velkých kroků.</returns>
        public abstract GetAxisLabelsResult GetAxisLabels(double from, double to, double minSpacing);

        /// <summary>
        /// Generuje seznam značek.
        /// </summary>
        /// <param name="from">Od jaké možné hodnoty, klidně více než je na ose možné vidět.</param>
        /// <param name="to">Do jaké možné hodnoty, klidně více než je na ose možné vidět.</param>
        /// <param name="r">Informace o kroku.</param>
        /// <returns>Seznam značek.</returns>
        protected IEnumerable<LabelInfo> GenerateLabels(double from, double to, CalculateStepsResult r)
        {
            // A zero small step or an empty range yields no labels. This exit comes before the
            // checks below, so such input never throws.
            if (r.stepSmall == 0 || from == to)
                yield break;

            if (r.stepLarge < 0 || r.stepBig < 0 || r.stepMedium < 0 || r.stepSmall < 0)
                throw new ArgumentOutOfRangeException("Step nemůže být záporný");

            if (to < from)
                throw new ArgumentException("From nemůže být větší než To.");

            // A zero coarser step turns that level off, so its multiple check is skipped. The
            // check would be meaningless with a zero divisor.
            if (!this.IsMultiple(r.stepLarge, r.stepBig) && r.stepBig != 0)
                throw new ArgumentException("StepLarge musí být násobkem StepBig.");

            if (!this.IsMultiple(r.stepBig, r.stepMedium) && r.stepMedium != 0)
                throw new ArgumentException("StepBig musí být násobkem StepMedium.");

            if (!this.IsMultiple(r.stepMedium, r.stepSmall) && r.stepSmall != 0)
                throw new ArgumentException("StepMedium musí být násobkem StepSmall.");

            // Steps become counts of small steps, e.g. small 0.1, medium 0.5, big 1 give
            // stepsMedium 5 and stepsBig 10. The modulo tests below rely on these counts.
            var stepsMedium = (int)Math.Round(r.stepMedium / r.stepSmall);
            var stepsBig = (int)Math.Round(r.stepBig / r.stepSmall);
            var stepsLarge = (int)Math.Round(r.stepLarge / r.stepSmall);

            var formatterLarge = r.formatterLarge == null ? defaultFormatter : r.formatterLarge;
            var formatterBig = r.formatterBig == null ? defaultFormatter : r.formatterBig;

            // i counts small steps from zero, so labels sit on whole multiples of stepSmall rather
            // than starting at from. It begins one below floor(from/step) because it is
            // incremented first. For example, from 0.25 with step 0.1 starts at 0.2, which is
            // skipped, then 0.3.
            var i = (long)Math.Floor(from / r.stepSmall) - 1;
            while (true)
            {
                i++;
                // The position is computed from i each time rather than summed, so rounding error
                // does not build up along the axis.
                var posDouble = i * r.stepSmall;
                if (posDouble < from)
                    continue;

                if (posDouble > to)
                    yield break;

                LabelSize size = LabelSize.Small;
                // Precedence: Large step, zero, selector, Big step, Medium step, auto medium, then
                // Small. i is relative to zero, so negative i still matches on remainder 0.
                if (r.stepLarge != 0 && i % stepsLarge == 0)
                    size = LabelSize.Large;
                else
                {
                    if (i == 0 && r.LargeZero)
                        size = LabelSize.Large;
                    else
                    {
                        if (r.largeLabelSelector != null && r.largeLabelSelector(posDouble))
                            size = LabelSize.Large;
                        else
                        {
                            if (r.stepBig != 0 && i % stepsBig == 0)
                                size = LabelSize.Big;
                            else
                            {
                                if (r.stepMedium != 0 && i % stepsMedium == 0)
                                    size = LabelSize.Medium;
                                else if (r.AutoMediumStep && this.IsAutoMedium(i, stepsBig))
                                    size = LabelSize.Medium;
                            }
                        }
                    }
                }

                // Only Large and Big labels carry text; the others get null.
                string text = null;
                if (size == LabelSize.Large || size == LabelSize.Big)
                {
                    // Reverse negates only the displayed text. The position stays as computed.
                    var textDouble = r.Reverse ? -posDouble : posDouble;
                    text = size == LabelSize.Large
                        ? formatterLarge(textDouble)
                        : formatterBig(textDouble);
                }

                yield return new LabelInfo(size, posDouble, text);
            }
        }

        /// <summary>
        /// Marks the midpoint between Big labels. For an odd count both middle steps qualify: 10
        /// gives j 5, and 5 gives j 2 or 3.
        /// </summary>
        private bool IsAutoMedium(long i, int step2Multiple)
        {
            // The C# remainder keeps the sign of i, so negative i is shifted into
            // 0..step2Multiple-1.
            var j = i % step2Multiple;
            if (i < 0)
                j = step2Multiple + j;

            if (step2Multiple % 2 == 0)
            {
                var medium = step2Multiple / 2;
                if (j == medium)
                    return true;
            }
            else
            {
                var medium = step2Multiple / 2;
                if (j == medium)
                    return true;

                medium++;
                if (j == medium)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Uses an absolute tolerance. A remainder close to multiplier also counts, because 1.0 %
        /// 0.1 comes out near 0.1, not 0.
        /// </summary>
        private bool IsMultiple(double number, double multiplier)
        {
            const double Epsilon = 0.000001;
            var m = number % multiplier;
            if (Math.Abs(m) < Epsilon)
                return true;

            if (Math.Abs(m - multiplier) < Epsilon)
                return true;

            return false;
        }

        /// <summary>
        /// Transformuje input na výstup.
        /// (například x na exp(x)).
        /// </summary>
        /// <param name="value">Vstupní číslo.</param>
        /// <returns>Výstupní číslo.</returns>
        public virtual double Transform(double value)
        {
            // Identity for linear axes. An override must keep TransformBack as its exact inverse.
            return value;
        }

        /// <summary>
        /// Inversní funkce pro funkci <see cref="Transform"/>.
        /// </summary>
        /// <param name="value">Výstupní číslo.</param>
        /// <returns>Vstupní číslo.</returns>
        public virtual double TransformBack(double value)
        {
            return value;
        }

        /// <summary>
        /// Volá se při jakékoliv potřebě překreslení grafu.
        /// </summary>
        /// <param name="args">Argumenty.</param>
        protected void OnRedrawRequired(EventArgs args)
        {
            if (RedrawRequired != null)
                RedrawRequired(this, args);
        }

        /// <summary>
        /// Vrací popisek k hodnotě.
        /// </summary>
        /// <param name="value">Hodnota.</param>
        /// <returns>Popisek.</returns>
        public abstract string GetLabelTextFull(double value);

        /// <summary>
        /// Vytvoří instanci.
        /// </summary>
        /// <returns>Instance.</returns>
        protected abstract override Freezable CreateInstanceCore();
    }
}
