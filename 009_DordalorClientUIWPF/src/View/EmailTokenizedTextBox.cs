/*
 * Turns recipient text typed or pasted into a templated RichTextBox into token elements, each an
 * InlineUIContainer wrapping a TokenItem, and keeps the Text dependency property as the tokens'
 * keys joined by delimiters. Each edit reaches RichTextBox_TextChanged. Text matching the email
 * pattern is split into tokens at once through ReplaceWithTokens; other text is raised through the
 * TextChanged routed event as search text. Tab, Return, ResolveToken() and the view model's
 * NewContact event resolve the text at the caret into a token, matching it against ItemsSource.
 * CreateTokenItem then classifies each token against the ISharedLinkVM contact list and share
 * policy as invalid, internal or external. The edit helpers set suppressTextChangedEvent while
 * they change inlines, and each Text update reruns the external-recipient check once the template
 * part exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Threading;
using Dordalor.Client.Rest;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    public class EmailTokenizedTextBox : ItemsControl
    {
        #region Members
        /// <summary>
        /// The RichTextBox template part (PART_ContentHost) that holds both the typed text runs and
        /// the token elements; null until OnApplyTemplate finds it.
        /// </summary>
        protected RichTextBox rtb = null;
        /// <summary>
        /// Set by SetTextInternal only for the duration of its Text assignment.
        /// </summary>
        protected bool suppressTextChanged = false;
        /// <summary>
        /// Set while this code edits the paragraph's inlines, so that RichTextBox_TextChanged
        /// ignores the change events those edits produce and does not parse them again as typing.
        /// </summary>
        protected bool suppressTextChangedEvent = false;

        static readonly Regex emailTokenRegex = new Regex(@"@[^@,;]+\.[^@,; ]+[,;]{1}");
        #endregion

        #region Fields
        /// <summary>
        /// View model taken from DataContext on Loaded and released on Unloaded; several methods
        /// read this field directly rather than DataContext.
        /// </summary>
        ISharedLinkVM viewModel = null;
        #endregion

        #region Constructor
        static EmailTokenizedTextBox()
        {
            // Makes the control look up its default style under its own type key, and that style
            // must supply the PART_ContentHost RichTextBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EmailTokenizedTextBox), new FrameworkPropertyMetadata(typeof(EmailTokenizedTextBox)));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EmailTokenizedTextBox()
        {
            // In the designer no command binding, view model subscription or paste handler is set
            // up.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            // TokenizedTextBoxCommands.Delete runs DeleteToken, which expects the token key as the
            // command parameter.
            CommandBindings.Add(new CommandBinding(TokenizedTextBoxCommands.Delete, DeleteToken));
            Loaded += (o, e) =>
            {
                // The view model is subscribed only when none is held. Unloaded clears the field,
                // so a later Loaded reads DataContext again and subscribes once rather than twice.
                if (viewModel == null)
                {
                    viewModel = DataContext as ISharedLinkVM;
                    if (viewModel != null)
                    {
                        viewModel.NewContact += OnNewContact;
                    }
                }

                // rtb exists only after OnApplyTemplate found the part; without it neither the
                // height nor the paste handler can be set.
                if (rtb != null)
                {
                    SetTextBoxHeight();

                    DataObject.AddPastingHandler(rtb, OnPaste);
                }
            };

            // Mirrors Loaded so that neither the paste handler nor the NewContact subscription
            // outlives the control's time in the tree.
            Unloaded += (o, e) =>
            {
                if (rtb != null)
                {
                    DataObject.RemovePastingHandler(rtb, OnPaste);
                }

                if (viewModel != null)
                {
                    viewModel.NewContact -= OnNewContact;
                    viewModel = null;
                }
            };
        }

        #endregion

        #region Pasting

        /// <summary>
        /// Makes pasted data arrive as plain text. The paragraph therefore receives Runs that the
        /// email pattern and the Run-based replace helpers can read, not formatted or embedded
        /// content.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            e.FormatToApply = DataFormats.Text;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the pending search text from the caret's run, or with an empty string once a
        /// token was made; it does not carry the Text property. Tunnel routing delivers it from the
        /// root down to this control.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Tunnel, typeof(ViewModel.RoutedEventHandler<string>), typeof(EmailTokenizedTextBox));

        public event RoutedEventHandler<string> TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        private void RaiseTextChangedEvent(string text)
        {
            RoutedEventArgs<string> args = new RoutedEventArgs<string>(text, TextChangedEvent);
            RaiseEvent(args);
        }
        #endregion

        /// <summary>
        /// Horizontal position of the right edge of the character after the caret, or 0 while the
        /// template part is missing.
        /// </summary>
        public double CaratPosition
        {
            get
            {
                if (rtb != null && rtb.CaretPosition != null)
                    return rtb.CaretPosition.GetCharacterRect(LogicalDirection.Forward).Right;
                return 0;
            }
        }

        #region Properties
        public static readonly DependencyProperty TextPaddingProperty
        = DependencyProperty.Register("TextPadding", typeof(Thickness),
        typeof(EmailTokenizedTextBox), new UIPropertyMetadata(new Thickness(0, 0, 0, 0),
        new PropertyChangedCallback(OnPaddingChanged)));

        public Thickness TextPadding
        {
            get { return (Thickness)GetValue(TextPaddingProperty); }
            set { SetValue(TextPaddingProperty, value); }
        }

        private static void OnPaddingChanged(DependencyObject o,
        DependencyPropertyChangedEventArgs e)
        {
            var etb = o as EmailTokenizedTextBox;
            if (etb != null)
                etb.OnPaddingChanged((Thickness)e.OldValue, (Thickness)e.NewValue);
        }

        /// <summary>
        /// Padding set before the template is applied is still used, because OnApplyTemplate copies
        /// TextPadding onto the part as well.
        /// </summary>
        protected virtual void OnPaddingChanged(Thickness oldValue, Thickness newValue)
        {
            if(rtb == null) return;
            rtb.Padding = newValue;
        }

        /// <summary>
        /// Split points for Text and typed input; the first entry is the delimiter this control
        /// writes after each key.
        /// </summary>
        public static readonly DependencyProperty DelimiterCharactersProperty
        = DependencyProperty.Register("DelimiterCharacters", typeof(char[]),
        typeof(EmailTokenizedTextBox), new UIPropertyMetadata(new char[] { ';' }));

        public char[] DelimiterCharacters
        {
            get { return (char[])GetValue(DelimiterCharactersProperty); }
            set { SetValue(DelimiterCharactersProperty, value); }
        }

        /// <summary>
        /// First() throws InvalidOperationException on an empty array, so DelimiterCharacters must
        /// hold at least one character.
        /// </summary>
        protected string DefaultTokenDelimiter
        {
            get
            {
                return DelimiterCharacters.First().ToString();
            }
        }

        /// <summary>
        /// Name of the property on each ItemsSource item that typed text is compared with, ignoring
        /// case, in ResolveTokenBySearchMemberPath.
        /// </summary>
        public static readonly DependencyProperty SearchMemberPathProperty
        = DependencyProperty.Register("SearchMemberPath", typeof(string),
        typeof(EmailTokenizedTextBox),
        new UIPropertyMetadata(string.Empty));

        public string SearchMemberPath
        {
            get { return (string)GetValue(SearchMemberPathProperty); }
            set { SetValue(SearchMemberPathProperty, value); }
        }

        /// <summary>
        /// When set, token content is shown through this template; when null, CreateTokenItem may
        /// put the DisplayMemberPath value in as content.
        /// </summary>
        public static readonly DependencyProperty TokenTemplateProperty
        = DependencyProperty.Register("TokenTemplate", typeof(DataTemplate),
        typeof(EmailTokenizedTextBox),
        new UIPropertyMetadata(null));

        public DataTemplate TokenTemplate
        {
            get { return (DataTemplate)GetValue(TokenTemplateProperty); }
            set { SetValue(TokenTemplateProperty, value); }
        }

        public static readonly DependencyProperty TextProperty
        = DependencyProperty.Register("Text", typeof(string),
        typeof(EmailTokenizedTextBox),
        new UIPropertyMetadata(null, OnTextChanged));

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        private static void OnTextChanged(DependencyObject o,
        DependencyPropertyChangedEventArgs e)
        {
            var etb = o as EmailTokenizedTextBox;
            if (etb != null)
                etb.OnNewToken((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Runs for every Text change. Once the part exists, it recomputes HasExternalRecipients,
        /// counting only external tokens whose key occurs in the new Text.
        /// </summary>
        protected virtual void OnNewToken(string oldValue, string newValue)
        {
            if (rtb != null)
            {
                ReevaluateExternalRecipients(true, newValue);
            }

            if (rtb == null || suppressTextChanged)
            {
                return;
            }
        }

        /// <summary>
        /// Property read from a matched ItemsSource item to become the token key;
        /// ResolveItemByTokenKey uses it the other way round to find the item for a key.
        /// </summary>
        public static readonly DependencyProperty ValueMemberPathProperty
        = DependencyProperty.Register("ValueMemberPath", typeof(string),
        typeof(EmailTokenizedTextBox),
        new UIPropertyMetadata(string.Empty));

        public string ValueMemberPath
        {
            get { return (string)GetValue(ValueMemberPathProperty); }
            set { SetValue(ValueMemberPathProperty, value); }
        }
        #endregion

        /// <summary>
        /// Token count at which Rtb_PreviewTextInput refuses further typing, compared for equality
        /// with the tokens in the caret's paragraph.
        /// </summary>
        public static readonly DependencyProperty MaxNumberContactsProperty
        = DependencyProperty.Register("MaxNumberContacts", typeof(int),
        typeof(EmailTokenizedTextBox),
        new UIPropertyMetadata(0));

        public int MaxNumberContacts
        {
            get { return (int)GetValue(MaxNumberContactsProperty); }
            set { SetValue(MaxNumberContactsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are detached from the previous part first, so a reapplied template neither
            // leaves the old RichTextBox wired nor attaches handlers twice.
            if (rtb != null)
            {
                rtb.PreviewTextInput -= Rtb_PreviewTextInput;
                rtb.TextChanged -= RichTextBox_TextChanged;
                rtb.PreviewKeyDown -= RichTextBox_PreviewKeyDown;
            }

            // The template must name a RichTextBox PART_ContentHost; any other element leaves rtb
            // null.
            rtb = GetTemplateChild("PART_ContentHost") as RichTextBox;

            if (rtb != null)
            {
                rtb.PreviewTextInput += Rtb_PreviewTextInput;
                rtb.TextChanged += RichTextBox_TextChanged;
                rtb.PreviewKeyDown += RichTextBox_PreviewKeyDown;
            }

            // Existing Text becomes token elements here. They are appended to the caret's
            // paragraph, so this step needs the part to be present.
            InitializeTokensFromText();
            if (rtb != null)
            {
                rtb.Padding = TextPadding;
            }
        }

        private void Rtb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typing is refused when the caret sits directly before a token, so characters never
            // get inserted in front of a token element.
            var element = rtb.CaretPosition.GetAdjacentElement(LogicalDirection.Forward);

            if (element is InlineUIContainer)
            {
                e.Handled = true;
            }
            else
            {
                if (rtb.CaretPosition.Paragraph != null)
                {
                    var tokenCount = rtb.CaretPosition.Paragraph.Inlines.Where(inline => inline is InlineUIContainer).Count();

                    // Once the tokens in the paragraph number exactly MaxNumberContacts, the
                    // character is swallowed and the limit message, formatted with that number, is
                    // shown.
                    if (tokenCount == MaxNumberContacts)
                    {
                        e.Handled = true;

                        ErrorHelper.DisplayMessageToUser(new MessageEventArgs()
                        {
                            Message = string.Format(Messages.SharedLink_TooManyEmailAddresses, MaxNumberContacts)
                        });
                    }
                }
            }
        }
            /// <summary>
            /// Resolves tokenKey in caret position to a valid token
            /// </summary>
        public void ResolveToken()
        {
            if (rtb != null)
            {
                // get text left of caret because we replace text with token relative to the caret position
                string textLeftToCaret = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward);

                // try to resolve token
                Token resolvedToken = ResolveToken(textLeftToCaret + DefaultTokenDelimiter);

                // replace text in RichTextBox with the token
                if (resolvedToken != null)
                    ReplaceTextWithToken(textLeftToCaret.Trim(), resolvedToken);
            }
        }

        /// <summary>
        /// Turns a contact chosen in the view model into a token, with the name serving as both key
        /// and item. If the caret's run has text, that typed fragment is replaced. Otherwise the
        /// token is appended to the paragraph and the name is added to Text.
        /// </summary>
        private void OnNewContact(Contact contact)
        {
            if (rtb == null)
            {
                return;
            }

            var newToken = new Token(DefaultTokenDelimiter) { TokenKey = contact.Name, Item = contact.Name };
            // Text on both sides of the caret is joined so that the whole current run is replaced,
            // not only the part before the caret.
            var completeTextInRun = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward) + rtb.CaretPosition.GetTextInRun(LogicalDirection.Forward);

            bool textReplaced = true;
            if (!string.IsNullOrEmpty(completeTextInRun))
            {
                textReplaced = ReplaceTextWithToken(completeTextInRun, newToken);
            }
            else if (rtb.CaretPosition.Paragraph != null)
            {
                rtb.CaretPosition.Paragraph.Inlines.Add(CreateTokenContainer(newToken));

                // Update the text to include the new contact.
                this.SetTextInternal(this.Text + contact.Name + DelimiterCharacters.FirstOrDefault());
            }

            // textReplaced starts true, so the empty-run path also moves focus to the end and
            // clears the view model's search text.
            if (textReplaced)
            {
                SetFocus();

                // Raise an empty event to clear out the TextChanged text property on the view-model, so the token that was just added is not reinvoked.
                RaiseTextChangedEvent(string.Empty);
            }
        }

        /// <summary>
        /// Runs after each edit. The whole run around the caret is examined. Text matching the
        /// email pattern is treated as pasted addresses and tokenized at once. Otherwise the first
        /// delimiter-separated part goes to ResolveToken and, if it is not resolved, to listeners
        /// as search text.
        /// </summary>
        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Edits made by the helpers below also fire this handler; the flag stops them being
            // parsed again as input.
            if (suppressTextChangedEvent) return;

            var completeTextInRun = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward) + rtb.CaretPosition.GetTextInRun(LogicalDirection.Forward);
            var matches = emailTokenRegex.Matches(completeTextInRun);

            int count = matches == null ? 0 : matches.Count;
            if (count == 0)
            {
                // input is not valid (users not allow to paste - only type)
                string[] tokens = completeTextInRun.Split(DelimiterCharacters, StringSplitOptions.RemoveEmptyEntries);
                // Split yields nothing for empty or delimiter-only text, so the whole run is kept.
                // For example ";" reaches ResolveToken, which finds an empty search text and
                // removes it.
                if ((tokens == null) || (tokens.Length == 0))
                {
                    tokens = new string[] { completeTextInRun };
                }

                var lastToken = tokens.ElementAt(0);
                if (lastToken.Contains('<'))
                {
                    lastToken = lastToken.Substring(lastToken.IndexOf('<') + 1);
                }

                if (lastToken.Contains('>'))
                {
                    lastToken = lastToken.Substring(0, lastToken.IndexOf('>'));
                }

                // try to resolve token
                Token resolvedToken = ResolveToken(lastToken);

                if (resolvedToken != null)
                {
                    // Discard empty tokens, typically result of comma/space delimeters
                    if (string.IsNullOrEmpty(resolvedToken.Item.ToString().Trim()))
                    {
                        return;
                    }

                    // After a token is made, empty search text is raised so the view model stops
                    // searching on text that is now a token.
                    RemoveTextOrReplaceTextWithToken(lastToken.Trim(), resolvedToken);
                    RaiseTextChangedEvent(string.Empty);
                }
                else
                {
                    // Unresolved text becomes the search text sent to listeners.
                    RaiseTextChangedEvent(lastToken);
                }
            }
            else
                if (count >= 1)
            {
                // input is valid (users allowed to paste)

                // replace text with tokens
                ReplaceWithTokens(completeTextInRun);

                //we need to refresh the completeTextInRun because ReplaceWithTokens() already replaced the text
                completeTextInRun = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward) + rtb.CaretPosition.GetTextInRun(LogicalDirection.Forward);
                // Whatever is left in the run after tokenizing, such as a trailing partial entry,
                // is sent as the new search text.
                RaiseTextChangedEvent(completeTextInRun);
            }
        }

        /// <summary>
        /// Fires when user presses a key on the keyboard while focus is on the RichTextBox.
        /// </summary>
        protected virtual void RichTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            string textInRun;
            Token resolvedToken;

            // Only Space in front of a token is marked handled. Tab, Return, Backspace and Delete
            // still reach the RichTextBox after the bookkeeping done here.
            switch (e.Key)
            {
                case Key.Tab:
                case Key.Return:
                    // get text left of caret because we replace text with token relative to the caret position
                    textInRun = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward);

                    // try to resolve token
                    resolvedToken = ResolveToken(textInRun + DefaultTokenDelimiter);

                    // replace text in RichTextBox with the token
                    if (resolvedToken != null)
                        ReplaceTextWithToken(textInRun.Trim(), resolvedToken);

                    break;
                // With a selection, the caret moves to its end, so the element checked is the one
                // just before the end of the selected range.
                case Key.Back:
                    // try to remove token if hit backspace

                    if (!rtb.Selection.IsEmpty)
                    {
                        rtb.CaretPosition = rtb.Selection.End;
                    }

                    var backwardElement = rtb.CaretPosition.GetAdjacentElement(LogicalDirection.Backward) as InlineUIContainer;

                    if ((backwardElement != null) && (backwardElement.Child is TokenItem))
                    {
                        var tokenItem = backwardElement.Child as TokenItem;
                        var tokenKey = tokenItem.TokenKey;
                        if (!string.IsNullOrEmpty(tokenKey))
                        {
                            this.SetTextInternal(this.Text.Replace(tokenKey, string.Empty));
                        }
                    }

                    break;
                // Delete mirrors Backspace, using the selection start and the element after the
                // caret.
                case Key.Delete:
                    // try to remove token if hit delete

                    if (!rtb.Selection.IsEmpty)
                    {
                        rtb.CaretPosition = rtb.Selection.Start;
                    }

                    var forwardElement = rtb.CaretPosition.GetAdjacentElement(LogicalDirection.Forward) as InlineUIContainer;

                    if ((forwardElement != null) && (forwardElement.Child is TokenItem))
                    {
                        var tokenItem = forwardElement.Child as TokenItem;
                        var tokenKey = tokenItem.TokenKey;
                        if (!string.IsNullOrEmpty(tokenKey))
                        {
                            this.SetTextInternal(this.Text.Replace(tokenKey, string.Empty));
                        }
                    }

                    break;
                case Key.Space:
                    // Ignore a space typed directly in front of a token
                    InlineUIContainer myUIContainer = rtb.CaretPosition.GetAdjacentElement(LogicalDirection.Forward) as InlineUIContainer;
                    if(myUIContainer != null)
                    {
                        e.Handled = true;
                    }
                    break;
                case Key.LineFeed:
                case Key.Clear:
                    break;
            }
        }

        /// <summary>
        /// Gives the box a minimum height of one text line, but only when no MinHeight was set.
        /// Example: a measured line height of 16 with zero margins and padding gives 16 + 4 + 0 + 6
        /// = 26.
        /// </summary>
        private void SetTextBoxHeight()
        {
            if (this.rtb == null) 
                return;

            if (Math.Abs(this.rtb.MinHeight - 0) > 0)
                return; 

            var ft = new FormattedText("Test", CultureInfo.CurrentUICulture, this.rtb.FlowDirection, this.rtb.FontFamily.GetTypefaces().First(), this.rtb.FontSize, this.rtb.Foreground);

            var height = this.rtb.Margin.Bottom + this.rtb.Margin.Top + this.rtb.Padding.Top + this.Padding.Bottom;
            var minHeight = ft.Height + 4;
            this.rtb.MinHeight = minHeight + height + 6;
        }

        /// <summary>
        /// Focuses the RichTextBox both logically and for the keyboard, then puts the caret at the
        /// document end so typing continues after the last token.
        /// </summary>
        internal void SetFocus()
        {
            if (!this.rtb.IsFocused)
            {
                this.rtb.Focus();
                Keyboard.Focus(this.rtb);
            }

            this.rtb.CaretPosition = this.rtb.CaretPosition.DocumentEnd;
        }

        /// <summary>
        /// External means not found in DordalorContactList by exact, case-sensitive name.
        /// GetCapitalizedName is used before this to match the list's casing. Returns false when
        /// DataContext is not an ISharedLinkVM.
        /// </summary>
        private bool IsContactExternal(Token token)
        {
            var isExternal = false;

            // The contact list is matched against the string form of the token's Item, so an Item
            // that is an ItemsSource object is compared through its ToString.
            this.DataContext.IfIs<ISharedLinkVM>(viewModel =>
            {
                bool isInternal = (viewModel.DordalorContactList.Where(c => c.Name == token.Item.ToString()).Count() > 0);
                isExternal = !isInternal;
            });

            return isExternal;
        }

        /// <summary>
        /// Flags, so that an invalid contact can also be marked external; CreateTokenItem tests
        /// each flag with HasFlag.
        /// </summary>
        [Flags]
        enum ContactTypeEnum
        {
            None              =     0,
            ContactInvalid    =     1,
            ContactInternal   =     2,
            ContactExternal   =     4,
        }

        /// <summary>
        /// Classifies a token and sets invalidErrorMsg for invalid ones. Without an ISharedLinkVM
        /// the result is ContactInternal. Under ShareWithinGroupOnly, an external name is Invalid
        /// and External, and an internal one stays internal. Under any other policy the text must
        /// be a valid email or the exact name of a group in the list, or it is Invalid alone. A
        /// listed group "Sales" is therefore internal, while "xyz" is invalid.
        /// </summary>
        private ContactTypeEnum GetContactType(Token token, ref string invalidErrorMsg)
        {
            ContactTypeEnum contactType = ContactTypeEnum.ContactInternal;
            bool isExternal = IsContactExternal(token);

            var viewModel = this.DataContext as ISharedLinkVM;

            if (viewModel != null)
            {
                if (viewModel.ShareLinkPolicy == ShareLinkPolicy.ShareWithinGroupOnly)
                {
                    if (isExternal)
                    {
                        invalidErrorMsg = Messages.SharedLink_ContactMustBeInternal;
                        contactType = ContactTypeEnum.ContactInvalid | ContactTypeEnum.ContactExternal;
                    }
                }
                else
                {
                    bool isEmail = EmailHelper.IsValidEmail(token.Item.ToString());
                    var contacts = viewModel.DordalorContactList;
                    bool isGroup = contacts.Where(c => c.Name == token.Item.ToString() && c.IsGroup).Count() > 0;

                    if (!isEmail && !isGroup)
                    {
                        invalidErrorMsg = Messages.SharedLink_InvalidContact;
                        contactType = ContactTypeEnum.ContactInvalid;
                    }
                    else
                    {
                        contactType = isExternal ? ContactTypeEnum.ContactExternal : ContactTypeEnum.ContactInternal;
                    }
                }
            }

            return contactType;
        }

        private void ReevaluateExternalRecipients(bool hasRecipientList, string recipientList)
        {
            bool hasExternalRecipients = false;

            Paragraph paragraph = rtb.CaretPosition.Paragraph;

            foreach (Inline inline in paragraph.Inlines)
            {
                if (inline is InlineUIContainer)
                {
                    // Every InlineUIContainer in the paragraph is expected to hold a TokenItem;
                    // any other child makes tokenItem null and the next line throws.
                    TokenItem tokenItem = (inline as InlineUIContainer).Child as TokenItem;
                    if (tokenItem.IsExternal && (!hasRecipientList || recipientList.IndexOf(tokenItem.TokenKey) != -1))
                    {
                        hasExternalRecipients = true;
                        break;
                    }
                }
            }

            if (viewModel != null && viewModel.HasExternalRecipients != hasExternalRecipients)
            {
                viewModel.HasExternalRecipients = hasExternalRecipients;
            }
        }

        /// <summary>
        /// Initialize the values within now text
        /// Assuming the text is a simple text (could be string.Join(",", Familty.Select(x=>x.FamilyMember).ToArray())
        /// For each text part(splited by the ,) we try to find its token and change the value to a control
        /// Note: user - Can even conficure the group type of control he wants
        /// </summary>
        protected virtual void InitializeTokensFromText()
        {
            // Each part becomes a token whose key is the text and whose Item is the matching
            // ItemsSource object, or the text itself when nothing matches.
            if (!string.IsNullOrEmpty(Text))
            {
                string[] arr = Text.Split(DelimiterCharacters, StringSplitOptions.RemoveEmptyEntries);

                foreach (var item in arr)
                {
                    Paragraph paragraph = rtb.CaretPosition.Paragraph;
                    Token newToken = new Token(DefaultTokenDelimiter) { TokenKey = item, Item = ResolveItemByTokenKey(item) };
                    paragraph.Inlines.Add(CreateTokenContainer(newToken));
                }
            }
        }

        /// <summary>
        /// Resolves token - can be overriden
        /// </summary>
        protected virtual Token ResolveToken(string text)
        {
            // find last occurance of any of the delimiter chars
            int index = text.LastIndexOfAny(DelimiterCharacters);

            if (index == -1)
                return null;

            if ((index + 1) == text.Length)
            {
                // last character is one of the delimiters

                // get searchText (text before delimiter)
                string searchText = text.Substring(0, text.Length - 1).Trim();

                // Adopts the contact list's casing first, since later name lookups compare
                // case-sensitively.
                searchText = GetCapitalizedName(searchText).Trim();

                // The text held only delimiters and spaces, so it is removed from the run and no
                // token is made.
                if (searchText == string.Empty)
                {
                    RemoveText(text);
                    return null;
                }

                // Check for existing contact
                var contactText = viewModel.SharedLink.Contacts.Find(c => c.Equals(searchText, StringComparison.OrdinalIgnoreCase));
                // A contact already on the shared link, compared ignoring case, is not added
                // again. The text is removed, and the message is posted at ApplicationIdle so it
                // appears after the current input handling. The viewModel field must be set here,
                // because it is dereferenced.
                if (!string.IsNullOrEmpty(contactText))
                {
                    RemoveText(text);
                    this.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                                ErrorHelper.DisplayMessageToUser(
                                    new MessageEventArgs()
                                    {
                                        Message = string.Format(Messages.SharedLink_ContactExists, searchText)
                                    })),
                                    DispatcherPriority.ApplicationIdle);
                    return null;
                }
                else
                {
                    return ResolveTokenBySearchMemberPath(searchText);
                }
            }

            return null;
        }

        /// <summary>
        /// Repalce the complete inline text (can be multiple tokens) to be a collection of tokens
        /// </summary>
        /// <param name="completeTextInRun"></param>
        protected virtual void ReplaceWithTokens(string completeTextInRun)
        {
            // The flag is held for the whole loop. RemoveTextOrReplaceTextWithToken restores it to
            // this value instead of clearing it, so the reset at the end of this method ends the
            // suppression.
            suppressTextChangedEvent = true;
            var texts = completeTextInRun.Split(DelimiterCharacters, StringSplitOptions.RemoveEmptyEntries);
            // Only parts containing '@' are treated as addresses; other parts are left in the
            // text.
            texts = texts.Where(token => token.Contains('@')).ToArray();
            texts = texts.Select(token =>
            {
                if (token.Contains('<'))
                {
                    token = token.Substring(token.IndexOf('<') + 1);
                }

                if (token.Contains('>'))
                {
                    token = token.Substring(0, token.IndexOf('>'));
                }

                return token;
            }).ToArray();
            if (texts != null && texts.Length > 0)
            {
                bool isDuplicateEmailsFound = false;
                StringBuilder errorMsgBuilder = new StringBuilder();
                foreach (var text in texts)
                {
                    var searchText = text.Trim();

                    searchText = GetCapitalizedName(searchText).Trim();
                    if (IsTokenAlreadyAdded(searchText))
                    {
                        RemoveTextOrReplaceTextWithToken(searchText, null);
                        isDuplicateEmailsFound = true;
                        if (!errorMsgBuilder.ToString().Contains(searchText))
                        {
                            errorMsgBuilder.AppendFormat("{0}; ", searchText);
                        }
                        continue;
                    }

                    // resolve
                    var resolvedToken = ResolveTokenBySearchMemberPath(searchText);

                    // remove text and insert token
                    RemoveTextOrReplaceTextWithToken(searchText, resolvedToken);

                }

                if (isDuplicateEmailsFound)
                {
                    Action action = new Action(() =>
                    ErrorHelper.DisplayMessageToUser(new MessageEventArgs()
                    {
                        Message = string.Format(Messages.SharedLink_ContactsExist, errorMsgBuilder.ToString())
                    }));

                    // The duplicate message is queued on the view model's UI fiber rather than
                    // shown while the inlines are being changed.
                    viewModel.UiLocator.Fiber.Enqueue(action);
                }
            }

            suppressTextChangedEvent = false;
        }

        /// <summary>
        /// Compares the text with each token's Content read as a string, ignoring case.
        /// </summary>
        private bool IsTokenAlreadyAdded(string text)
        {
            Paragraph paragraph = rtb.CaretPosition.Paragraph;
            bool added = false;

            foreach (Inline inline in paragraph.Inlines)
            {
                if (inline is InlineUIContainer)
                {
                    var content = ((inline as InlineUIContainer).Child as TokenItem).Content as string;
                    if (content.Equals(text.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        added = true;
                        break;
                    }
                }
            }

            return added;
        }

        /// <summary>
        /// Resovel token by Converting the given search text to a new text and
        /// try to find it within the sources. doing that we replace the complete text with the found
        /// Note: You can override it and implement it your self
        /// </summary>
        protected virtual Token ResolveTokenBySearchMemberPath(string searchText)
        {
            // init default token (key and value are the same)
            Token token = new Token(DefaultTokenDelimiter) { TokenKey = searchText, Item = searchText };

            // The first ItemsSource item whose SearchMemberPath value equals the text, ignoring
            // case, supplies the Item, and also the key when it has ValueMemberPath. With no match
            // the search text stays both key and item. Properties are found by reflection on each
            // item's runtime type.
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    var itemSource = item.GetType().GetProperty(SearchMemberPath);

                    if (itemSource != default(PropertyInfo))
                    {
                        var itemValue = itemSource.GetValue(item, null);
                        if (searchText.Equals(itemValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // resolve token key
                            var itemTokenValue = item.GetType().GetProperty(ValueMemberPath);
                            if (itemTokenValue != default(PropertyInfo))
                                token.TokenKey = itemTokenValue.GetValue(item, null).ToString();

                            // resolve token item
                            token.Item = item;

                            // token found
                            break;
                        }
                    }
                }
            }

            return token;
        }

        /// <summary>
        /// Removes search text from RichTextBox unles it was not found in sources within complete inline text.
        /// </summary>
        protected virtual void RemoveText(string inputText)
        {
            // Finds the first Run ending with the input and replaces it with the text after the
            // input's first occurrence. For example, a run "ab;cd;" with input "cd;" becomes an
            // empty run, so the "ab;" before it is not kept.
            suppressTextChangedEvent = true;

            Paragraph paragraph = rtb.CaretPosition.Paragraph;

            Run inputTextRun = paragraph.Inlines.FirstOrDefault(inline =>
            {
                Run run = inline as Run;
                return run != null && run.Text.EndsWith(inputText);
            }) as Run;

            if (inputTextRun != null)
            {
                if (inputTextRun.Text == inputText)
                {
                    paragraph.Inlines.Remove(inputTextRun);
                }
                else
                {
                    int index = inputTextRun.Text.IndexOf(inputText) + inputText.Length;
                    Run restOfInputTextRun = new Run(inputTextRun.Text.Substring(index));
                    paragraph.Inlines.InsertAfter(inputTextRun, restOfInputTextRun);
                    paragraph.Inlines.Remove(inputTextRun);
                }
            }

            suppressTextChangedEvent = false;
        }

        /// <summary>
        /// Maps the text case-insensitively to the casing used in DordalorContactList, for example
        /// "SALES" to "Sales". The later lookups compare names case-sensitively. Text with no match
        /// is returned unchanged.
        /// </summary>
        private string GetCapitalizedName(string searchText)
        {
            if (viewModel != null)
            {
                // When several contacts match, the first whose upper-cased name equals the
                // upper-cased text wins.
                var contact = viewModel.DordalorContactList.FirstOrDefault(c => c.Name.ToUpper() == searchText.ToUpper());
                if (contact != null)
                {
                    // Name is an existing group-name or contact email, return it (captical matters!)
                    searchText = contact.Name;
                }
            }

            return searchText;
        }


        /// <summary>
        /// Resolve item from ItemSource by the token key.
        /// We need this because of cases when the initial value of the control is a list of tokens
        /// (and not only of name), so here we resolve the item name to show it within the controls (by tooltip)
        /// Note: we only need to do that on initializations
        /// </summary>
        protected object ResolveItemByTokenKey(string tokenKey)
        {
            // Returns the first item whose ValueMemberPath value equals the key, ignoring case.
            // Otherwise it returns the key itself, so a non-null key always yields a non-null
            // Item.
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {

                    var itemToken = item.GetType().GetProperty(ValueMemberPath);

                    if (itemToken != default(PropertyInfo))
                    {
                        var itemTokenValue = itemToken.GetValue(item, null);
                        if (tokenKey.Equals(itemTokenValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            return item;
                    }
                }
            }

            return tokenKey;
        }

        protected virtual bool ReplaceTextWithToken(string inputText, Token token)
        {
            suppressTextChangedEvent = true;

            Paragraph paragraph = rtb.CaretPosition.Paragraph;

            // find text
            Run inputTextRun = paragraph.Inlines.FirstOrDefault(inline =>
            {
                Run run = inline as Run;
                return run != null && run.Text.Contains(inputText.Trim());
            }) as Run;

            // replace text
            bool replaced = inputTextRun != null;
            if (replaced)
            {
                // insert token
                if (token != null)
                {
                    var newToken = CreateTokenContainer(token);
                    paragraph.Inlines.InsertBefore(inputTextRun, newToken);
                }

                // remove input text
                if (inputTextRun.Text == inputText)
                {
                    paragraph.Inlines.Remove(inputTextRun);
                }
                else
                {
                    // The run is replaced by the text after the input, so text before the input in
                    // the same run is not kept.
                    int index = inputTextRun.Text.IndexOf(inputText) + inputText.Length;
                    Run restOfInputTextRun = new Run(inputTextRun.Text.Substring(index));
                    paragraph.Inlines.InsertAfter(inputTextRun, restOfInputTextRun);
                    paragraph.Inlines.Remove(inputTextRun);
                }

                // set text member
                SetTextInternal(Text + token.TokenKey + DefaultTokenDelimiter);
            }

            suppressTextChangedEvent = false;
            return replaced;
        }

        /// <summary>
        /// Removes input text and inserts a new token at the position of the input text.
        /// </summary>
        protected virtual void RemoveTextOrReplaceTextWithToken(string text, Token token)
        {
            // ReplaceWithTokens calls this for each address while it holds the flag, so the
            // flag is put back as it was found rather than cleared.
            bool wasSuppressed = suppressTextChangedEvent;
            suppressTextChangedEvent = true;

            Paragraph paragraph = rtb.CaretPosition.Paragraph;

            // Unlike ReplaceTextWithToken, this keeps text before and after the input when it
            // contains '@', and it rebuilds Text from all tokens.
            Run inputTextRun = paragraph.Inlines.FirstOrDefault(inline =>
            {
                Run run = inline as Run;
                return run != null && run.Text.Contains(text.Trim());
            }) as Run;

            if (inputTextRun != null)
            {
                InlineUIContainer newTokenContainer = null;
                if (token != null)
                {
                    // insert token
                    newTokenContainer = CreateTokenContainer(token);
                    paragraph.Inlines.InsertBefore(inputTextRun, newTokenContainer);
                }

                // remove input text
                if (inputTextRun.Text == text)
                {
                    paragraph.Inlines.Remove(inputTextRun);
                }
                else
                {
                    // since we are checking multiple emails as a paste we need to make sure and newly created Text
                    // filds where added before any of the text. to accompless that we need to check the text 1 chr
                    // back also for a delium (; or ,), space is not would not work since we want support spaces in 
                    // the names.

                    int backTextIndex = inputTextRun.Text.IndexOf(text) - 1;
                    if (backTextIndex > 0 && newTokenContainer != null)
                    {
                        var textBefore = inputTextRun.Text.Substring(0, backTextIndex + 1);
                        // check if we have more text befor, if we do we create a new run and place it before.
                        if (textBefore.Contains('@'))
                        {
                            Run beforeTextRun = new Run(textBefore);
                            paragraph.Inlines.InsertBefore(newTokenContainer, beforeTextRun);
                        }

                    }

                    int index = inputTextRun.Text.IndexOf(text) + text.Length;
                    string restOfText = inputTextRun.Text.Substring(index);

                    // trim possible multiple delimiter
                    var delimsAndSpace = DelimiterCharacters.Append(' ');
                    var delimCount = restOfText.TakeWhile(c => delimsAndSpace.Contains(c)).Count();
                    if (delimCount > 0)
                        restOfText = restOfText.Substring(delimCount);

                    // check if there is text left, if there is we place it after.
                    if (restOfText.Contains('@'))
                    {
                        Run restOfInputTextRun = new Run(restOfText);
                        paragraph.Inlines.InsertAfter(inputTextRun, restOfInputTextRun);
                    }
                    paragraph.Inlines.Remove(inputTextRun);
                }

                // Text is rebuilt from the content of every token, each followed by a literal ';'
                // rather than DefaultTokenDelimiter.
                StringBuilder sbText = new StringBuilder();
                foreach (Inline inline in paragraph.Inlines)
                {
                    if (inline is InlineUIContainer)
                    {
                        var content = ((inline as InlineUIContainer).Child as TokenItem).Content as string;
                        sbText.AppendFormat("{0};", content);
                    }
                }

                // set text member
                SetTextInternal(sbText.ToString());
            }

            suppressTextChangedEvent = wasSuppressed;
        }

        /// <summary>
        /// Centering the baseline lines the token element up with the surrounding text.
        /// </summary>
        protected virtual InlineUIContainer CreateTokenContainer(Token token)
        {
            return new InlineUIContainer(CreateTokenItem(token)) { BaselineAlignment = BaselineAlignment.Center };
        }

        private TokenItem CreateTokenItem(Token token)
        {
            string errorMsg = string.Empty;
            // The classification flags and any error message from GetContactType are carried onto
            // the visual token.
            ContactTypeEnum contactType = GetContactType(token, ref errorMsg);


            var item = token.Item;


            var tokenItem = new TokenItem()
            {
                TokenKey = token.TokenKey,
                Content = item,
                ContentTemplate = TokenTemplate,
                IsInvalid = contactType.HasFlag(ContactTypeEnum.ContactInvalid),
                IsExternal = contactType.HasFlag(ContactTypeEnum.ContactExternal),
                ErrorMsg = errorMsg
            };

            // The field is set only between Loaded and Unloaded, so DataContext covers tokens
            // created outside that window, such as from OnApplyTemplate. This step can only set
            // the flag; ReevaluateExternalRecipients is what can clear it.
            var sharedLinkVM = viewModel ?? DataContext as ISharedLinkVM;
            if (tokenItem.IsExternal && sharedLinkVM != null && !sharedLinkVM.HasExternalRecipients)
            {
                sharedLinkVM.HasExternalRecipients = true;
            }

            // If no token template was defined, the token content is either a string or takes the display member value
            if (TokenTemplate == null)
            {
                // With no template, the value of a DisplayMemberPath property found on the item
                // replaces the content, unless that value is null.
                if (!string.IsNullOrEmpty(DisplayMemberPath))
                {
                    var itemSource = item.GetType().GetProperty(DisplayMemberPath);
                    if (itemSource != default(PropertyInfo))
                    {
                        var itemValue = itemSource.GetValue(item, null);
                        if (itemValue != null)
                            tokenItem.Content = itemValue;
                    }
                }
            }

            return tokenItem;
        }

        protected virtual void DeleteToken(Object sender, ExecutedRoutedEventArgs e)
        {
            Paragraph paragraph = rtb.CaretPosition.Paragraph;

            // e.Parameter is the token key. The first token with that key is removed, every
            // occurrence of the key is removed from Text, and the external flag is then recomputed
            // over all remaining tokens.
            var inline = paragraph.Inlines.Where(x => x is InlineUIContainer && ((x as InlineUIContainer)
                .Child as TokenItem).TokenKey.Equals(e.Parameter))
                .FirstOrDefault();

            if (inline != null)
            {
                paragraph.Inlines.Remove(inline);
            }

            this.SetTextInternal(this.Text.Replace(e.Parameter.ToString(), ""));
            ReevaluateExternalRecipients(false, null);
        }

        /// <summary>
        /// Each write of Text here raises OnTextChanged, so it also reruns the external-recipient
        /// check through OnNewToken.
        /// </summary>
        protected void SetTextInternal(string text)
        {
            suppressTextChanged = true;
            Text = text;
            suppressTextChanged = false;
        }
    }
}
