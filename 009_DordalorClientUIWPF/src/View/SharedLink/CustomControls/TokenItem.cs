/*
 * Content control for one token: it carries an identifier fixed at construction and exposed
 * read-only, plus a validity flag that defaults to true and an error message that defaults to
 * empty. Its default style is keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
    public class TokenItem : ContentControl
    { 
        #region Dependency Properties
        
        /// <summary>
        /// The key is private, so only this class can set TokenId; the public property below
        /// exposes it for reading and binding.
        /// </summary>
        private static readonly DependencyPropertyKey tokenIdPropertyKey
            = DependencyProperty.RegisterReadOnly("TokenId", typeof (object), typeof (TokenItem),
                new PropertyMetadata());

        public static readonly DependencyProperty TokenIdProperty = tokenIdPropertyKey.DependencyProperty;

        public static readonly DependencyProperty IsValidProperty
            = DependencyProperty.Register("IsValid", typeof(bool), typeof(TokenItem), new UIPropertyMetadata(true));

        public static readonly DependencyProperty ErrorMsgProperty
            = DependencyProperty.Register("ErrorMsgProperty", typeof(string), typeof(TokenItem), new UIPropertyMetadata(string.Empty));

        #endregion

        static TokenItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (TokenItem),
                new FrameworkPropertyMetadata(typeof (TokenItem)));
        }

        /// <summary>
        /// The only constructor needs an identifier, so XAML cannot create a token itself; code
        /// supplies the value.
        /// </summary>
        public TokenItem(object tokenId)
        {
            TokenId = tokenId;
        }

        public object TokenId
        {
            get { return GetValue(TokenIdProperty); }
            private set { SetValue(tokenIdPropertyKey, value); }
        }
        
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public string ErrorMsg
        {
            get { return (string)GetValue(ErrorMsgProperty); }
            set { SetValue(ErrorMsgProperty, value); }
        }
    }
}
