/*
 * A WPF control for editing position-search limits, with defaults of 500 for Limit, 1000 for
 * SearchAgainLimit and true for SearchInGaps. The grid binds to the control itself through a
 * binding group. A group rule requires both limits to parse and Limit not to exceed
 * SearchAgainLimit. On losing focus, the group is committed and the resulting error state is
 * published through the read-only LimitValidationFailed.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Calririx.Common;

namespace Calririx.GpxExplorer.UI
{
    public partial class SearchPositionArgsEditor : UserControl
    {
        public SearchPositionArgsEditor()
        {
            InitializeComponent();
            LostFocus += new RoutedEventHandler(SearchPositionArgsEditor_LostFocus);
            // Bindings inside the grid resolve against this control's dependency properties.
            mainGrd.DataContext = this;

            // A group-level rule sees both limit values together, which a rule on a single binding
            // could not.
            mainGrd.BindingGroup = new BindingGroup();
            mainGrd.BindingGroup.ValidationRules.Add(new LimitsValidationRule());
        }

        void SearchPositionArgsEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            // CommitEdit runs the group rule, and the grid's error flag then reflects the outcome.
            mainGrd.BindingGroup.CommitEdit();
            LimitValidationFailed = Validation.GetHasError(mainGrd);
        }

        //*************************************************

        public static readonly DependencyProperty LimitProperty = DependencyProperty.Register("Limit", typeof(Distance), typeof(SearchPositionArgsEditor), new UIPropertyMetadata(new Distance(500), Changed));

        public Distance Limit
        {
            set { SetValue(LimitProperty, value); }
            get { return (Distance)GetValue(LimitProperty); }
        }

        //*************************************************

        public static readonly DependencyProperty SearchAgainLimitProperty = DependencyProperty.Register("SearchAgainLimit", typeof(Distance), typeof(SearchPositionArgsEditor), new UIPropertyMetadata(new Distance(1000), Changed));

        public Distance SearchAgainLimit
        {
            set { SetValue(SearchAgainLimitProperty, value); }
            get { return (Distance)GetValue(SearchAgainLimitProperty); }
        }

        //*************************************************

        public static readonly DependencyProperty SearchInGapsProperty = DependencyProperty.Register("SearchInGaps", typeof(bool), typeof(SearchPositionArgsEditor), new UIPropertyMetadata(true));

        public bool SearchInGaps
        {
            get { return (bool)GetValue(SearchInGapsProperty); }
            set { SetValue(SearchInGapsProperty, value); }
        }

        //*************************************************

        private static readonly DependencyPropertyKey LimitValidationFailedPropertyKey = DependencyProperty.RegisterReadOnly("LimitValidationFailed", typeof(bool), typeof(SearchPositionArgsEditor), new PropertyMetadata(false));
        /// <summary>
        /// Outside code can read this property but cannot set it; only the private key allows
        /// writing.
        /// </summary>
        public static readonly DependencyProperty LimitValidationFailedProperty = LimitValidationFailedPropertyKey.DependencyProperty;

        public bool LimitValidationFailed
        {
            get { return (bool)GetValue(LimitValidationFailedProperty); }
            // Writes go through the private key, because a read-only dependency property rejects a
            // plain SetValue on its public field.
            protected set { SetValue(LimitValidationFailedPropertyKey, value); }
        }

        //*************************************************

        static void Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Cross-field rule applied to the whole binding group.
        /// </summary>
        private class LimitsValidationRule: ValidationRule
        {
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                var bindingGroup = value as BindingGroup;

                object limitText;
                // Reads the proposed values, not the committed ones, from the single bound item,
                // which is this control.
                bindingGroup.TryGetValue(bindingGroup.Items[0], "Limit", out limitText);

                object searchAgainLimitText;
                bindingGroup.TryGetValue(bindingGroup.Items[0], "SearchAgainLimit", out searchAgainLimitText);

                double limit, searchAgainLimit;
                // A value that is not a string is treated as empty, so the parse fails and the
                // group is invalid.
                if (!Distance.Parser.TryParse(limitText as string ?? string.Empty, out limit) || !Distance.Parser.TryParse(searchAgainLimitText as string ?? string.Empty, out searchAgainLimit))
                    return new ValidationResult(false, null);

                // Equal limits pass, while Limit 1500 with SearchAgainLimit 1000 fails.
                if (limit > searchAgainLimit)
                    return new ValidationResult(false, null);
                else
                    return ValidationResult.ValidResult;
            }
        }
    }
}
