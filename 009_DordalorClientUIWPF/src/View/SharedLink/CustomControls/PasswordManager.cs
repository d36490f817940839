/*
 * Templated control that edits a password and shows its strength as a percentage and a colour.
 * When the template's text box changes, the text goes into PasswordText, the Requirements view
 * model revalidates and sets IsPasswordValid, and the strength becomes the number of met
 * conditions times a fixed step. The generator button replaces PasswordText with a password from
 * Requirements. The host must set Requirements; while it is null the bar stays at zero and
 * IsPasswordValid is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
    public class PasswordManager : Control
    {
        /// <summary>
        /// Two-way by default with PropertyChanged updates, so a plain binding on the host writes
        /// each keystroke back to its source.
        /// </summary>
        public static readonly DependencyProperty PasswordTextProperty =
            DependencyProperty.Register("PasswordText", typeof(string), typeof(PasswordManager), new FrameworkPropertyMetadata()
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

        public static readonly DependencyProperty PasswordStrengthBackgroundProperty =
            DependencyProperty.Register("PasswordStrengthBackground", typeof(Brush), typeof(PasswordManager),
                new UIPropertyMetadata(null));

        public static DependencyProperty ProgressbarForegroundProperty =
            DependencyProperty.Register("ProgressbarForeground", typeof(Brush), typeof(PasswordManager),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Runs from 0 to 100 in multiples of progressbarStep and is written only by
        /// ProcessPasswordText.
        /// </summary>
        public static readonly DependencyProperty StrengthPercentageProperty =
            DependencyProperty.Register("StrengthPercentage", typeof(double), typeof(PasswordManager),
                new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty PasswordGeneratorDefaultMessageTextProperty =
            DependencyProperty.Register("PasswordGeneratorDefaultMessageText", typeof(string), typeof(PasswordManager),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Two-way by default, so the host's bound flag follows each revalidation.
        /// </summary>
        public static readonly DependencyProperty IsPasswordValidProperty =
            DependencyProperty.Register("IsPasswordValid", typeof(bool), typeof(PasswordManager),
                new FrameworkPropertyMetadata() {BindsTwoWayByDefault = true});

        public static DependencyProperty GeneratePasswordCommandProperty;

        /// <summary>
        /// Each condition reads Requirements when it is evaluated, so it reflects the latest
        /// Validate; they dereference Requirements and must run only once it is non-null.
        /// </summary>
        private readonly IReadOnlyList<Func<bool>> passwordStrengthConditions;
        /// <summary>
        /// The share of the bar each condition adds: 100 divided by the condition count, which
        /// gives 20 for the five conditions below.
        /// </summary>
        private readonly double progressbarStep;

        /// <summary>
        /// Colours for weak, medium and strong; set once in the constructor.
        /// </summary>
        private readonly SolidColorBrush redBrush;
        private readonly SolidColorBrush orangeBrush;
        private readonly SolidColorBrush lightGreenBrush;

        public static readonly DependencyProperty RequirementsProperty = DependencyProperty.Register("Requirements",
            typeof(PasswordRequirementsViewModel), typeof(PasswordManager));

        public PasswordManager()
        {
            this.passwordStrengthConditions = new List<Func<bool>>
            {
                () => this.Requirements.Length,
                () => this.Requirements.Lowercase,
                () => this.Requirements.Uppercase,
                () => this.Requirements.Numbers,
                () => this.Requirements.SpecialCharacters
            }.AsReadOnly();

            // The zero branch only guards the division; with the fixed list of five it is not
            // taken.
            int steps = passwordStrengthConditions.Count;
            if (steps > 0)
                this.progressbarStep = (double) 100 / steps;
            else
                this.progressbarStep = 0;

            // Each brush comes from the resource lookup when it finds a SolidColorBrush; otherwise
            // the listed RGB value is used.
            redBrush = TryFindResource(@"Brushes.Common.Red") as SolidColorBrush ?? new SolidColorBrush(Color.FromRgb(0xD2, 0x26, 0x30));
            orangeBrush = TryFindResource(@"Brushes.Common.Saffron") as SolidColorBrush ?? new SolidColorBrush(Color.FromRgb(0xF9, 0xBF, 0x3B));
            lightGreenBrush = TryFindResource(@"Brushes.Common.FruitSalad") as SolidColorBrush ?? new SolidColorBrush(Color.FromRgb(0x54, 0xA7, 0x5F));
        }

        /// <summary>
        /// Makes the control take its default template from the theme style keyed by its own type.
        /// </summary>
        static PasswordManager()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordManager),
                new FrameworkPropertyMetadata(typeof(PasswordManager)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the designer no handlers are attached and the message resource is not read.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            this.PasswordGeneratorDefaultMessageText =
                Messages.PasswordManagerControl_PasswordGeneratorDefaultMessageText;

            // Template parts are found by name; a template lacking either part loses that
            // behaviour without an error.
            if (this.GetTemplateChild("tbPassword") is TextBox passwordTextBox)
            {
                passwordTextBox.TextChanged += this.PasswordTextChanged;
            }

            if (this.GetTemplateChild("btnPasswordGenerator") is Button passwordGeneratorButton)
                passwordGeneratorButton.Click += (sender, e) =>
                {
                    // The generator does nothing while Requirements is null.
                    if (this.Requirements != null)
                        this.PasswordText = this.Requirements.GeneratePassword();
                };
        }

        [Description("PasswordText")]
        [Category("Common Properties")]
        public string PasswordText
        {
            get { return (string) GetValue(PasswordTextProperty); }
            set { SetValue(PasswordTextProperty, value); }
        }

        [Description("PasswordStrengthBackground")]
        [Category("Common Properties")]
        private Brush PasswordStrengthBackground
        {
            get { return (Brush) GetValue(PasswordStrengthBackgroundProperty); }
            set { SetValue(PasswordStrengthBackgroundProperty, value); }
        }

        [Description("Strength percentage")]
        [Category("Common Properties")]
        private double StrengthPercentage
        {
            get { return (double) GetValue(StrengthPercentageProperty); }
            set { SetValue(StrengthPercentageProperty, value); }
        }

        [Description("Progress bar foreground")]
        [Category("Common Properties")]
        private Brush ProgressbarForeground
        {
            get { return (Brush) GetValue(ProgressbarForegroundProperty); }
            set { SetValue(ProgressbarForegroundProperty, value); }
        }

        [Description("Password Generator Default Message")]
        [Category("Common Properties")]
        private string PasswordGeneratorDefaultMessageText
        {
            get { return (string) GetValue(PasswordGeneratorDefaultMessageTextProperty); }
            set { SetValue(PasswordGeneratorDefaultMessageTextProperty, value); }
        }

        [Description("IsPasswordValid")]
        [Category("Common Properties")]
        public bool IsPasswordValid
        {
            get { return (bool) GetValue(IsPasswordValidProperty); }
            set { SetValue(IsPasswordValidProperty, value); }
        }

        public PasswordRequirementsViewModel Requirements
        {
            get { return GetValue(RequirementsProperty) as PasswordRequirementsViewModel; }
            set { SetValue(RequirementsProperty, value); }
        }

        /// <summary>
        /// PasswordText is set before Validate, so the two-way binding has already moved the new
        /// text to its source when the rules are checked.
        /// </summary>
        private void PasswordTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            string passwordString = textBox.Text;

            this.PasswordText = passwordString;

            // Without Requirements the rules are not revalidated, and the strength calculation
            // below shows an empty bar.
            if (this.Requirements != null)
            {
                this.Requirements.Validate();
                IsPasswordValid = this.Requirements.IsValid;
            }

            ProcessPasswordText(passwordString);
        }

        /// <summary>
        /// Bar length and colour come from the same percentage, so they always agree.
        /// </summary>
        private void ProcessPasswordText(string passwordString)
        {
            double progressbarPercentage = CalculateProgressbarPercentage(passwordString);
            this.StrengthPercentage = progressbarPercentage;

            ProgressbarForeground = GetColorByPercentage(progressbarPercentage);
        }

        /// <summary>
        /// With a step of 20: up to 20 is red, up to 40 is orange, and anything above is green, so
        /// 60 from three met conditions shows green.
        /// </summary>
        private Brush GetColorByPercentage(double progressbarPercentage)
        {
            if (progressbarPercentage <= this.progressbarStep)
            {
                return this.redBrush;
            }
            else if (progressbarPercentage <= this.progressbarStep * 2)
            {
                return this.orangeBrush;
            }
            else
            {
                return this.lightGreenBrush;
            }
        }

        /// <summary>
        /// Empty text or a missing Requirements gives 0. If the length rule fails, the result is
        /// one step whatever else holds, e.g. 20 for a short password that meets every other
        /// condition; otherwise it is step times met conditions, e.g. length, lowercase and numbers
        /// give 3 times 20 = 60.
        /// </summary>
        private double CalculateProgressbarPercentage(string passwordString)
        {
            if (string.IsNullOrEmpty(passwordString))
            {
                return 0;
            }
            else
            {
                if (this.Requirements == null)
                {
                    return 0;
                }

                if (!this.Requirements.Length)
                {
                    return this.progressbarStep;
                }

                var metConditionsCount = this.passwordStrengthConditions.Count(x => x());
                return this.progressbarStep * metConditionsCount;
            }
        }
    }
}
