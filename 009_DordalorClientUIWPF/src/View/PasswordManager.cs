/*
 * A templated password-entry control that mirrors the typed text into PasswordText, asks a
 * PasswordRequirementsModel whether the text is valid, and drives a strength bar. The template
 * supplies a text box named tbPassword and a button named btnPasswordGenerator; OnApplyTemplate
 * hooks them up, and either may be missing. Each text change sets PasswordText, runs validation,
 * copies the result to IsPasswordValid and then recomputes StrengthPercentage and the bar colour
 * from the requirement flags.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.View
{
    public class PasswordManager : Control
    {
        public static readonly DependencyProperty PasswordTextProperty;
        
        public static readonly DependencyProperty PasswordStrengthBackgroundProperty;

        public static DependencyProperty ProgressbarForegroundProperty;

        public static readonly DependencyProperty StrengthPercentageProperty;

        public static readonly DependencyProperty PasswordGeneratorDefaultMessageTextProperty;

        public static readonly DependencyProperty IsPasswordValidProperty;

        public static DependencyProperty GeneratePasswordCommandProperty;

        public static readonly DependencyProperty RequirementsProperty;
        
	    static PasswordManager()
        {
            RequirementsProperty = DependencyProperty.Register("Requirements", typeof(PasswordRequirementsModel), typeof(PasswordManager));

            // Makes the control look up its default style by the PasswordManager type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PasswordManager),
                new FrameworkPropertyMetadata(typeof(PasswordManager)));

            // Binds two-way and pushes every keystroke back to the source, so a bound view model
            // sees each change of the text.
            PasswordTextProperty = DependencyProperty.Register(
                "PasswordText",
                typeof(string),
                typeof(PasswordManager),
                new FrameworkPropertyMetadata
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });


            PasswordStrengthBackgroundProperty = DependencyProperty.Register("PasswordStrengthBackground", typeof(Brush), typeof(PasswordManager),
                new UIPropertyMetadata(null));

            StrengthPercentageProperty = DependencyProperty.Register("StrengthPercentage", typeof(double), typeof(PasswordManager), new UIPropertyMetadata(0.0));

            ProgressbarForegroundProperty = DependencyProperty.Register("ProgressbarForeground", typeof(Brush), typeof(PasswordManager), new UIPropertyMetadata(null));

            PasswordGeneratorDefaultMessageTextProperty = DependencyProperty.Register("PasswordGeneratorDefaultMessageText", typeof(string), typeof(PasswordManager),
                new UIPropertyMetadata(null));

            // Two-way by default so the validation result flows back to the bound source without
            // Mode=TwoWay in markup.
            IsPasswordValidProperty = DependencyProperty.Register("IsPasswordValid", typeof(bool), typeof(PasswordManager), new FrameworkPropertyMetadata
            {
                BindsTwoWayByDefault = true
            });
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

	        // In the designer no handlers are hooked and the resource message isn't loaded.
	        if (DesignerProperties.GetIsInDesignMode(this))
	        {
		        return;
	        }

            // The default message comes from resources at template time and is exposed only
            // through its dependency property.
            PasswordGeneratorDefaultMessageText = Messages.PasswordManagerControl_PasswordGeneratorDefaultMessageText;

            var tb = GetTemplateChild("tbPassword") as TextBox;
            if (tb != null)
            {
                // A template without this part gets no text tracking; PasswordText and
                // IsPasswordValid then change only through their bindings.
                tb.TextChanged += PasswordTextChanged;
            }

            var btn = GetTemplateChild("btnPasswordGenerator") as Button;
            if (btn != null)
            {
                // Without Requirements the button does nothing; the generated password goes to
                // PasswordText.
                btn.Click += (sender, e) =>
                {
                    if (this.Requirements != null)
                        PasswordText = this.Requirements.GeneratePasword();
                };
            }
        }


        void PasswordTextChanged(object sender, TextChangedEventArgs e)
        {
            // sender is the template's tbPassword box, the only source this handler is attached
            // to.
            var passwordString = (sender as TextBox).Text;
            this.PasswordText = passwordString;

            // Validation runs first, so the flags read by ProcessPasswordText are those after this
            // Validate call; without Requirements, IsPasswordValid keeps its previous value.
            if (this.Requirements != null)
            {
                this.Requirements.Validate();
                this.IsPasswordValid = this.Requirements.IsValid;    
            }

            ProcessPasswordText(passwordString);
        }

        /// <summary>
        /// Maps the requirement flags to a score in steps of 20 and a bar colour.
        /// </summary>
        private void ProcessPasswordText(string passwordString)
        {
            int count = 0;

            // Empty text clears the bar: 0 percent in light grey.
            if (string.IsNullOrEmpty(passwordString))
            {
                StrengthPercentage = 0;
                ProgressbarForeground = new SolidColorBrush(Color.FromRgb(241, 241, 241));
                return;
            }

            // Without requirements, or when the Length flag is false, the score stops at 20 in red
            // whatever the other flags say.
            if (this.Requirements == null || this.Requirements.Length == false)
            {
                StrengthPercentage = 20;
                ProgressbarForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                return;
            }

            // Length true earns the base 20; each of Lowercase, Uppercase, Numbers and
            // SpecialCharacters adds 20, so the score is 20, 40, 60, 80 or 100.
            count = 20;

            if (Requirements.Lowercase)
            {
                count += 20;
            }

            if (Requirements.Uppercase)
            {
                count += 20;
            }

            if (Requirements.Numbers)
            {
                count += 20;
            }

            if (Requirements.SpecialCharacters)
            {
                count += 20;
            }

            StrengthPercentage = count;

            // Colours by score: 20 red, 40 yellow, 60 or 80 green, 100 dark green. For example
            // Length, Lowercase and Numbers true gives 60 and green.
            if (count <= 20)
            {
                ProgressbarForeground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }
            else if (count <= 40)
            {
                ProgressbarForeground = new SolidColorBrush(Color.FromRgb(255, 255, 0));
            } 
            else if (count < 100 )
            {
                ProgressbarForeground = new SolidColorBrush(Color.FromRgb(0, 255, 0));
            }
            else
            {
                ProgressbarForeground = new SolidColorBrush(Color.FromRgb(0, 134, 0));
            }
        }

        [Description("PasswordText")]
        [Category("Common Properties")]
        public string PasswordText
        {
            get { return (string)GetValue(PasswordTextProperty); }
            set { SetValue(PasswordTextProperty, value); }
        }

        /// <summary>
        /// These wrappers are private, so outside code and markup reach the values only through the
        /// registered dependency properties.
        /// </summary>
        [Category("Common Properties")]
        [Description("PasswordStrengthBackground")]
        private Brush PasswordStrengthBackground
        {
            get { return (Brush)GetValue(PasswordStrengthBackgroundProperty); }
            set { SetValue(PasswordStrengthBackgroundProperty, value); }
        }

        [Category("Common Properties")]
        [Description("Strength percentage")]
        private double StrengthPercentage
        {
            get { return (double)GetValue(StrengthPercentageProperty); }
            set { SetValue(StrengthPercentageProperty, value); }
        }

        [Category("Common Properties")]
        [Description("Progress bar foreground")]
        private Brush ProgressbarForeground
        {
            get { return (Brush)GetValue(ProgressbarForegroundProperty); }
            set { SetValue(ProgressbarForegroundProperty, value); }
        }

        [Category("Common Properties")]
        [Description("Password Generator Default Message")]
        private string PasswordGeneratorDefaultMessageText
        {
            get { return (string)GetValue(PasswordGeneratorDefaultMessageTextProperty); }
            set { SetValue(PasswordGeneratorDefaultMessageTextProperty, value); }
        }

        [Category("Common Properties")]
        [Description("IsPasswordValid")]
        public bool IsPasswordValid
        {
            get { return (bool)GetValue(IsPasswordValidProperty); }
            set { SetValue(IsPasswordValidProperty, value); }
        }

        /// <summary>
        /// Null is allowed: the generator button then does nothing, IsPasswordValid isn't updated
        /// and the strength bar shows at most 20.
        /// </summary>
        public PasswordRequirementsModel Requirements
        {
            get { return GetValue(RequirementsProperty) as PasswordRequirementsModel; }
            set { SetValue(RequirementsProperty, value); }
        }
	}   
}
