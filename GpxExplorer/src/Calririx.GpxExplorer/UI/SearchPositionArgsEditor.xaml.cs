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
            mainGrd.DataContext = this;

            mainGrd.BindingGroup = new BindingGroup();
            mainGrd.BindingGroup.ValidationRules.Add(new Vr());
        }

        void SearchPositionArgsEditor_LostFocus(object sender, RoutedEventArgs e)
        {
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
        public static readonly DependencyProperty LimitValidationFailedProperty = LimitValidationFailedPropertyKey.DependencyProperty;

        public bool LimitValidationFailed
        {
            get { return (bool)GetValue(LimitValidationFailedProperty); }
            protected set { SetValue(LimitValidationFailedPropertyKey, value); }
        }

        //*************************************************

        static void Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private class Vr: ValidationRule
        {
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                var bgrp = value as BindingGroup;

                object lo;
                bgrp.TryGetValue(bgrp.Items[0], "Limit", out lo);

                object saLo;
                bgrp.TryGetValue(bgrp.Items[0], "SearchAgainLimit", out saLo);

                double l, sal;
                if (!Distance.Parser.TryParse(lo as string ?? string.Empty, out l) || !Distance.Parser.TryParse(saLo as string ?? string.Empty, out sal))
                    return new ValidationResult(false, null);

                if (l > sal)
                    return new ValidationResult(false, null);
                else
                    return ValidationResult.ValidResult;
            }
        }
    }
}
