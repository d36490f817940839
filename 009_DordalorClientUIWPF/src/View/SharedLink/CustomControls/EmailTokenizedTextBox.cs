/*
 * Turns typed or pasted email text into inline tokens inside a RichTextBox, and keeps those tokens
 * in step with the control's Items. Text from the template's rich text box passes through the
 * paste, key and text-changed handlers into TryAddTokensFromText, which sends each address through
 * AddTokenCommand. When new ITokenItem entries appear in Items, OnCollectionChanged hands each one
 * to OnNewContact, which swaps the matching text run for a TokenItem container. Backspace, Delete,
 * Ctrl+Z and the Delete command go the other way and run RemoveTokenCommand with a token id. Many
 * members use the rich text box without a null check, so they rely on OnApplyTemplate having found
 * PART_ContentHost.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.View.Controls;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
    public class EmailTokenizedTextBox : ItemsControl
    {
        #region Private fields

        private IEmailTokensSource viewModel;
        /// <summary>
        /// The PART_ContentHost rich text box from the template; it is null before OnApplyTemplate
        /// runs or when the template lacks that part.
        /// </summary>
        private RichTextBox rtb;
        /// <summary>
        /// Set while the control edits its own document or adds tokens. While it is set,
        /// RichTextBox_TextChanged only refreshes RichTextBoxText and neither tokenizes nor raises
        /// TextChanged.
        /// </summary>
        private bool suppressTextChangedEvent;

        #endregion

        #region Static constructor

        static EmailTokenizedTextBox()
        {
            AddTokenCommandProperty = DependencyProperty.Register("AddTokenCommand", typeof(ICommand), typeof(EmailTokenizedTextBox));
            RemoveTokenCommandProperty = DependencyProperty.Register("RemoveTokenCommand", typeof(ICommand), typeof(EmailTokenizedTextBox));
            NotifyCommandProperty = DependencyProperty.Register("NotifyCommand", typeof(ICommand), typeof(EmailTokenizedTextBox));

            // DefaultTokenDelimiter takes the first of these characters, so the array must hold at
            // least one. With the default ';', pasted line breaks and new tokens use ';'.
            DelimiterCharactersProperty = DependencyProperty.Register("DelimiterCharacters", typeof(char[]), typeof(EmailTokenizedTextBox), new UIPropertyMetadata(new[] { ';' }));
            TokenTemplateProperty = DependencyProperty.Register("TokenTemplate", typeof(DataTemplate), typeof(EmailTokenizedTextBox), new UIPropertyMetadata(null));
            RichTextBoxTextProperty = DependencyProperty.Register("RichTextBoxText", typeof(string), typeof(EmailTokenizedTextBox), new PropertyMetadata(string.Empty));
            IsSuggestionsPopupOpenProperty = DependencyProperty.Register("IsSuggestionsPopupOpen", typeof(bool), typeof(EmailTokenizedTextBox), new PropertyMetadata(false));
            // Rtb_PreviewTextInput blocks typing once Items.Count reaches this value, so with the
            // default 0, input into a paragraph is refused until a larger limit is set.
            MaxNumberContactsProperty = DependencyProperty.Register("MaxNumberContacts", typeof(int), typeof(EmailTokenizedTextBox), new UIPropertyMetadata(0));

            // TextChanged tunnels and carries the run text around the caret, or only the part
            // before a trailing delimiter when that part is tokenized.
            TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Tunnel, typeof(RoutedEventHandler<string>), typeof(EmailTokenizedTextBox));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EmailTokenizedTextBox), new FrameworkPropertyMetadata(OnItemsSourceChanged));
        }

        /// <summary>
        /// Moves the OnCollectionChanged handler from the old value to the new one. A value on
        /// either side that isn't INotifyCollectionChanged is skipped, and so is a sender that
        /// isn't this control type.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EmailTokenizedTextBox textBox)
            {
                if (e.OldValue is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= textBox.OnCollectionChanged;

                if (e.NewValue is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += textBox.OnCollectionChanged;
            }
        }

        #endregion

        #region Dependency properties

        public static DependencyProperty AddTokenCommandProperty;
        public static DependencyProperty RemoveTokenCommandProperty;
        public static DependencyProperty NotifyCommandProperty;

        public ICommand AddTokenCommand
        {
            get { return (ICommand)GetValue(AddTokenCommandProperty); }
            set { SetValue(AddTokenCommandProperty, value); }
        }

        public ICommand RemoveTokenCommand
        {
            get { return (ICommand)GetValue(RemoveTokenCommandProperty); }
            set { SetValue(RemoveTokenCommandProperty, value); }
        }

        public ICommand NotifyCommand
        {
            get { return (ICommand)GetValue(NotifyCommandProperty); }
            set { SetValue(NotifyCommandProperty, value); }
        }

        public static readonly DependencyProperty DelimiterCharactersProperty;
        public char[] DelimiterCharacters
        {
            get { return (char[])GetValue(DelimiterCharactersProperty); }
            set { SetValue(DelimiterCharactersProperty, value); }
        }

        /// <summary>
        /// First() throws on an empty DelimiterCharacters array.
        /// </summary>
        protected string DefaultTokenDelimiter
        {
            get { return DelimiterCharacters.First().ToString(); }
        }

        public static readonly DependencyProperty TokenTemplateProperty;
        public DataTemplate TokenTemplate
        {
            get { return (DataTemplate)GetValue(TokenTemplateProperty); }
            set { SetValue(TokenTemplateProperty, value); }
        }

        public static readonly DependencyProperty RichTextBoxTextProperty;

        public string RichTextBoxText
        {
            get { return (string)GetValue(RichTextBoxTextProperty); }
            set { SetValue(RichTextBoxTextProperty, value); }
        }

        public static readonly DependencyProperty IsSuggestionsPopupOpenProperty;

        public bool IsSuggestionsPopupOpen
        {
            get { return (bool)GetValue(IsSuggestionsPopupOpenProperty); }
            set { SetValue(IsSuggestionsPopupOpenProperty, value); }
        }

        public static readonly DependencyProperty MaxNumberContactsProperty;

        public int MaxNumberContacts
        {
            get { return (int)GetValue(MaxNumberContactsProperty); }
            set { SetValue(MaxNumberContactsProperty, value); }
        }

        #endregion

        #region Events

        public static readonly RoutedEvent TextChangedEvent;

        public event RoutedEventHandler<string> TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        private void RaiseTextChangedEvent(string text)
        {
            var textChangedEventArgs = new RoutedEventArgs<string>(text, TextChangedEvent);
            RaiseEvent(textChangedEventArgs);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Compares the first insertion position after the document start with the last one before
        /// its end; they coincide only when no content lies between them. A document with no
        /// blocks, or one where either position is missing, also counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (rtb.Document.Blocks.Count == 0)
                    return true;
                var startPosition = rtb.Document.ContentStart.GetNextInsertionPosition(LogicalDirection.Forward);
                if (startPosition == null)
                    return true;
                var endPosition = rtb.Document.ContentEnd.GetNextInsertionPosition(LogicalDirection.Backward);
                if (endPosition == null)
                    return true;
                return startPosition.CompareTo(endPosition) == 0;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// In design mode the control gets no command binding and no handlers, so the designer
        /// never reads the data context.
        /// </summary>
        public EmailTokenizedTextBox()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            CommandBindings.Add(new CommandBinding(TokenizedTextBoxCommands.Delete, DeleteToken));

            DataContextChanged += (o, e) =>
            {
                // viewModel is taken only while it is null, so a later data-context change keeps
                // the first IEmailTokensSource. Unloaded clears it, and Loaded picks up the
                // current one again.
                if (viewModel == null)
                    viewModel = DataContext as IEmailTokensSource;

                var itemCollection = Items;
                INotifyCollectionChanged observableCollection = itemCollection;
                // Any earlier subscription is removed first, so OnCollectionChanged runs once for
                // each added item.
                if (itemCollection != null)
                {
                    observableCollection.CollectionChanged -= OnCollectionChanged;
                    observableCollection.CollectionChanged += OnCollectionChanged;
                }
            };
            Unloaded += (o, e) => viewModel = null;
            Loaded += (o, e) =>
            {
                if (viewModel == null)
                    viewModel = DataContext as IEmailTokensSource;
            };
        }

        /// <summary>
        /// Only additions are handled here: each new ITokenItem gets an inline token. Removed items
        /// and entries that aren't ITokenItem cause no document change through this path.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.OfType<ITokenItem>())
                {
                    OnNewContact(item);
                }
            }
        }

        #endregion

        #region Public methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers come off the previous rich text box first, so reapplying the template
            // doesn't leave them attached twice or on a discarded part.
            if (rtb != null)
            {
                DataObject.RemovePastingHandler(rtb, OnPaste);
                rtb.PreviewTextInput -= Rtb_PreviewTextInput;
                rtb.TextChanged -= RichTextBox_TextChanged;
                rtb.PreviewKeyDown -= RichTextBox_PreviewKeyDown;
            }

            rtb = GetTemplateChild("PART_ContentHost") as RichTextBox;
            if (rtb != null)
            {
                DataObject.AddPastingHandler(rtb, OnPaste);
                rtb.PreviewTextInput += Rtb_PreviewTextInput;
                rtb.TextChanged += RichTextBox_TextChanged;
                rtb.PreviewKeyDown += RichTextBox_PreviewKeyDown;
            }

            // Text already held in RichTextBoxText is sent as tokens once the new part is in
            // place.
            InitializeTokensFromText();
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                var clipText = e.DataObject.GetData(typeof(string)) as string;
                if (!string.IsNullOrEmpty(clipText))
                {
                    clipText = clipText.Replace("\r\n", DefaultTokenDelimiter).Replace("\r", DefaultTokenDelimiter).Replace("\n", DefaultTokenDelimiter);
                }
                var myDataObject = new DataObject();
                myDataObject.SetText(clipText + DefaultTokenDelimiter);
                e.DataObject = myDataObject;
            }
            else
                e.CancelCommand();
        }

        /// <summary>
        /// Typed characters inside a paragraph are swallowed and NotifyCommand gets the formatted
        /// limit message. For example, with a limit of 5 and 5 items, each keystroke is refused.
        /// </summary>
        private void Rtb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (rtb.CaretPosition.Paragraph != null && Items.Count >= MaxNumberContacts)
            {
                e.Handled = true;
                NotifyCommand?.Execute(string.Format(Messages.SharedLink_TooManyEmailAddresses, MaxNumberContacts));
            }
        }

        /// <summary>
        /// Tokenizes the text of the current run that lies before the caret; text after the caret
        /// is left out. Nothing happens until the template part exists.
        /// </summary>
        public void ResolveToken()
        {
            if (rtb != null)
            {
                var text = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward);
                TryAddTokensFromText(text);
            }
        }

        /// <summary>
        /// Places a token for an item newly added to Items. If the caret's run has text,
        /// ReplaceTextWithToken puts the token in its place; if the run is empty, the token is
        /// appended to the caret's paragraph. If neither works, RemoveTokenCommand runs with the
        /// contact id so the added item is dropped again; on success the editor takes focus.
        /// </summary>
        private void OnNewContact(ITokenItem tokenItem)
        {
            if (rtb == null)
                return;

            // TokenTextToCleanup is the text ReplaceTextWithToken compares against the run, and
            // removes from it, once the container is inserted.
            var token = new Token(DefaultTokenDelimiter, tokenItem.TokenTextToCleanup)
            {
                TokenKey = tokenItem.Name,
                Item = tokenItem
            };
            var completeTextInRun = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward) + rtb.CaretPosition.GetTextInRun(LogicalDirection.Forward);
            bool isItemReplacedSuccessfully = true;
            if (!string.IsNullOrEmpty(completeTextInRun))
            {
                isItemReplacedSuccessfully = ReplaceTextWithToken(completeTextInRun, token);
            }
            else if (rtb.CaretPosition.Paragraph != null)
            {
                rtb.CaretPosition.Paragraph.Inlines.Add(CreateTokenContainer(token));
            }
            else
            {
                isItemReplacedSuccessfully = false;
            }
            if (isItemReplacedSuccessfully)
            {
                SetFocus();
            }
            else
            {
                RemoveTokenCommand.Execute(tokenItem.ContactId);
            }
        }

        /// <summary>
        /// RichTextBoxText is refreshed on every change, even while the flag is set. Only the
        /// tokenizing and the TextChanged event are skipped during the control's own edits.
        /// </summary>
        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textRange = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            RichTextBoxText = textRange.Text;
            if (suppressTextChangedEvent)
                return;

            var text = rtb.CaretPosition.GetTextInRun(LogicalDirection.Backward) + rtb.CaretPosition.GetTextInRun(LogicalDirection.Forward);
            var lastIndex = text.Length - 1;
            if (lastIndex > 0 && lastIndex == text.LastIndexOfAny(DelimiterCharacters))
            {
                var validText = text.Substring(0, lastIndex);
                TryAddTokensFromText(validText);
                RaiseTextChangedEvent(validText);
                return;
            }
            RaiseTextChangedEvent(text);
        }

        /// <summary>
        /// Asks RemoveTokenCommand to drop tokens next to the caret; no inline is removed here. A
        /// non-token element beside the caret ends the call without any removal.
        /// </summary>
        private void RemoveTokensAdjacentToCaret(LogicalDirection adjacentDirection)
        {
            if (rtb.CaretPosition.GetAdjacentElement(adjacentDirection) is InlineUIContainer uiContainer)
            {
                if (uiContainer.Child is TokenItem tokenItem)
                    RemoveTokenCommand.Execute(tokenItem.TokenId);
                return;
            }
            // This always looks backward, whatever adjacentDirection is. When the caret sits right
            // after a paragraph's end, every token in it is removed; at a paragraph's start, where
            // the paragraph also borders the caret backward, no token is adjacent.
            if (rtb.CaretPosition.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementEnd
                && rtb.CaretPosition.GetAdjacentElement(LogicalDirection.Backward) is Paragraph paragraph)
            {
                paragraph
                    .Inlines
                    .OfType<InlineUIContainer>()
                    .Select(c => c.Child)
                    .OfType<TokenItem>()
                    .ToList()
                    .ForEach(t => RemoveTokenCommand.Execute(t.TokenId));
            }
        }

        /// <summary>
        /// Only Space before a token, and Escape with the suggestions popup open, mark the key
        /// handled. Other keys still reach the rich text box after this runs.
        /// </summary>
        protected virtual void RichTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // With suggestions showing, Return confirms them through the view model's
                    // AddEmailsCommand instead of tokenizing. This needs a data context that
                    // implements IEmailTokensSource.
                    if (IsSuggestionsPopupOpen)
                    {
                        viewModel.AddEmailsCommand.Execute(null);
                        return;
                    }
                    // Without the popup, the whole document text is tokenized, and then the same
                    // text is passed to RemoveText.
                    var text = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd).Text;
                    TryAddTokensFromText(text);
                    RemoveText(text);
                    break;
                case Key.Back:
                    RemoveTokensAdjacentToCaret(LogicalDirection.Backward);
                    break;
                case Key.Delete:
                    RemoveTokensAdjacentToCaret(LogicalDirection.Forward);
                    break;
                case Key.Z:
                    // Only Ctrl on its own matches, since Modifiers must equal Control. Tokens
                    // before the caret are removed with the flag set, so text changes raised
                    // during that call aren't tokenized.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        suppressTextChangedEvent = true;
                        RemoveTokensAdjacentToCaret(LogicalDirection.Backward);
                        suppressTextChangedEvent = false;
                    }
                    break;
                case Key.Space:
                    // A space typed right before a token container is dropped, so no space goes
                    // between the caret and the token.
                    if (rtb.CaretPosition.GetAdjacentElement(LogicalDirection.Forward) is InlineUIContainer)
                    {
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    // Escape is marked handled only when it closes the popup; otherwise it keeps
                    // routing.
                    if (IsSuggestionsPopupOpen)
                    {
                        IsSuggestionsPopupOpen = false;
                        e.Handled = true;
                    }
                    break;
            }
        }

        internal void SetFocus()
        {
            if (!rtb.IsFocused)
            {
                rtb.Focus();
                Keyboard.Focus(rtb);
            }
        }

        #endregion

        #region Tokens

        protected virtual void InitializeTokensFromText()
        {
            if (!string.IsNullOrWhiteSpace(RichTextBoxText))
            {
                var userEnteredTokens = RichTextBoxText.Split(DelimiterCharacters, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(s => !string.IsNullOrWhiteSpace(s));
                foreach (var token in userEnteredTokens)
                {
                    var actualToken = new Token(DefaultTokenDelimiter, token)
                    {
                        TokenKey = token,
                        Item = null
                    };
                    AddTokenCommand.Execute(actualToken);
                }
            }
        }

        /// <summary>
        /// Overridable hook for building tokens from typed text. Item stays null because no contact
        /// is known yet, so ReplaceTextWithToken hands such a token to AddTokenCommand instead of
        /// drawing it.
        /// </summary>
        protected virtual Token CreateTokenBySearchText(string searchText, string textToCleanup)
        {
            return new Token(DefaultTokenDelimiter, textToCleanup)
            {
                TokenKey = searchText,
                Item = null
            };
        }

        /// <summary>
        /// If EmailHelper finds addresses in the text, only those are used; otherwise the text is
        /// cut on the delimiters. Pieces already in Items are collected instead of added, and all
        /// of them are reported together at the end.
        /// </summary>
        protected virtual void TryAddTokensFromText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return;

            // The flag covers the whole loop, because AddTokenCommand can lead to document edits
            // whose TextChanged events must not tokenize again.
            suppressTextChangedEvent = true;

            var tokens = EmailHelper.ExtractAddressesFromToken(text);
            var existingEmails = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (tokens.Length > 0)
            {
                foreach (var address in tokens)
                {
                    if (IsTokenAlreadyAdded(address))
                    {
                        existingEmails.Add(address);
                        continue;
                    }

                    var token = CreateTokenBySearchText(address, address);
                    AddTokenCommand.Execute(token);
                }
            }
            else
            {
                var userEnteredTokens = text.Split(DelimiterCharacters, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => !string.IsNullOrWhiteSpace(s));
                foreach (var token in userEnteredTokens)
                {
                    if (IsTokenAlreadyAdded(token))
                    {
                        existingEmails.Add(token);
                        continue;
                    }

                    var tokenItem = CreateTokenBySearchText(token, token);
                    AddTokenCommand.Execute(tokenItem);
                }
            }

            if (existingEmails.Count > 0)
            {
                var message = existingEmails.Count > 1 ? Messages.SharedLink_ContactsExist : Messages.SharedLink_ContactExists;
                NotifyCommand?.Execute(string.Format(message, existingEmails.Join("; ")));
            }

            suppressTextChangedEvent = false;
        }

        /// <summary>
        /// Compares the text with the Name of each ITokenItem in Items, ignoring case.
        /// </summary>
        private bool IsTokenAlreadyAdded(string text)
        {
            return Items.OfType<ITokenItem>().Any(x => x.Name.Equals(text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds the first run in the caret's paragraph that ends with inputText. A run equal to
        /// inputText is removed; any other match is replaced by the text after the first occurrence
        /// of inputText. For example, 'ab;cd' with 'cd' gives 3 + 2 = 5 and an empty run, while
        /// 'cdcd' with 'cd' keeps 'cd'.
        /// </summary>
        protected virtual void RemoveText(string inputText)
        {
            suppressTextChangedEvent = true;
            var paragraph = rtb.CaretPosition.Paragraph;
            if (paragraph?.Inlines.FirstOrDefault(inline => (inline is Run) && ((inline as Run).Text.EndsWith(inputText))) is Run textRun)
            {
                if (textRun.Text == inputText)
                {
                    paragraph.Inlines.Remove(textRun);
                }
                else
                {
                    var tokenTextIndexInRun = textRun.Text.IndexOf(inputText) + inputText.Length;
                    var restOfTheText = new Run(textRun.Text.Substring(tokenTextIndexInRun));
                    paragraph.Inlines.InsertAfter(textRun, restOfTheText);
                    paragraph.Inlines.Remove(textRun);
                }
            }
            suppressTextChangedEvent = false;
        }

        /// <summary>
        /// Reports success when a run in the caret's paragraph contains the trimmed inputText,
        /// whether or not anything is drawn. A token with an Item is drawn before that run, and the
        /// run is removed if it equals TokenTextToCleanup or inputText. A token without an Item
        /// goes to AddTokenCommand, and the run stays.
        /// </summary>
        protected virtual bool ReplaceTextWithToken(string inputText, Token token)
        {
            // TryAddTokensFromText reaches this for each address (through AddTokenCommand and
            // OnNewContact) while it holds the flag, so the flag is put back as it was found
            // rather than cleared.
            var wasSuppressed = suppressTextChangedEvent;
            suppressTextChangedEvent = true;
            var paragraph = rtb.CaretPosition.Paragraph;
            if (paragraph == null)
                return false;

            var textRun = paragraph.Inlines.FirstOrDefault(inline => (inline is Run) && ((inline as Run).Text.Contains(inputText.Trim()))) as Run;
            var isItemReplacedSuccessfully = textRun != null;
            if (textRun != null && token != null)
            {
                if (token.Item != null)
                {
                    var tokenContainer = CreateTokenContainer(token);
                    paragraph.Inlines.InsertBefore(textRun, tokenContainer);
                    if (textRun.Text == token.TokenTextToCleanup)
                    {
                        paragraph.Inlines.Remove(textRun);
                    }
                    else if (textRun.Text == inputText) // if RichTextBox contains token name only, no need to separate
                    {
                        paragraph.Inlines.Remove(textRun);
                    }
                    else if (textRun.Text.Contains(token.TokenTextToCleanup))
                    {
                        // The cut is measured from where TokenTextToCleanup starts, ignoring case,
                        // plus inputText's length. With the run 'hi a@x rest' and both texts
                        // 'a@x', 3 + 3 = 6 leaves ' rest', and 'hi ' is removed along with the old
                        // run.
                        var nameStartingIndex = textRun.Text.IndexOf(token.TokenTextToCleanup, StringComparison.OrdinalIgnoreCase);
                        var tokenTextIndexInRun = nameStartingIndex + inputText.Length;
                        var restOfTheText = new Run(textRun.Text.Substring(tokenTextIndexInRun));
                        paragraph.Inlines.InsertAfter(textRun, restOfTheText);
                        paragraph.Inlines.Remove(textRun);
                    }
                }
                else
                {
                    AddTokenCommand.Execute(token);
                }
            }
            suppressTextChangedEvent = wasSuppressed;
            return isItemReplacedSuccessfully;
        }

        protected virtual InlineUIContainer CreateTokenContainer(Token token)
        {
            return new InlineUIContainer(CreateTokenItem(token));
        }

        /// <summary>
        /// Needs token.Item to be set. Content starts as the item's Name. IsValid and ErrorMsg get
        /// initial values and are also bound to the item's IsValid and InvalidContactMessage, so
        /// later changes reach the shown token. The item is the DataContext for TokenTemplate.
        /// </summary>
        private TokenItem CreateTokenItem(Token token)
        {
            var tokenItem = token.Item;
            var item = new TokenItem(tokenItem.ContactId)
            {
                Content = tokenItem.Name,
                ContentTemplate = TokenTemplate,
                IsValid = tokenItem.IsValid,
                ErrorMsg = tokenItem.InvalidContactMessage
            };

            var isValidBinding = new Binding("IsValid") { Source = tokenItem };
            item.SetBinding(TokenItem.IsValidProperty, isValidBinding);

            var errorMsgBinding = new Binding("InvalidContactMessage") { Source = tokenItem };
            item.SetBinding(TokenItem.ErrorMsgProperty, errorMsgBinding);

            item.DataContext = tokenItem;

            // Without a template, DisplayMemberPath names a property that is read by reflection
            // for the content. A missing property or a null value keeps Name.
            if (TokenTemplate == null && !string.IsNullOrEmpty(DisplayMemberPath))
            {
                PropertyInfo pi = tokenItem.GetType().GetProperty(DisplayMemberPath);
                if (pi != null)
                {
                    object value = pi.GetValue(tokenItem, null);
                    if (value != null)
                        item.Content = value;
                }
            }
            return item;
        }

        /// <summary>
        /// Handles the Delete command bound in the constructor; its parameter is a token id. Only
        /// the caret's paragraph is searched. The inline is removed from the document first, and
        /// then RemoveTokenCommand gets the id taken from the TokenItem.
        /// </summary>
        protected virtual void DeleteToken(object sender, ExecutedRoutedEventArgs e)
        {
            var tokenId = e.Parameter;
            if (tokenId == null)
                return;

            var paragraph = rtb.CaretPosition.Paragraph;
            if (paragraph == null)
                return;

            var inlineByTokenId = FindInlineByTokenId(paragraph, tokenId);
            if (inlineByTokenId == null)
                return;

            paragraph.Inlines.Remove(inlineByTokenId);

            if (inlineByTokenId.Child is TokenItem tokenItem)
            {
                RemoveTokenCommand.Execute(tokenItem.TokenId);
            }
        }

        /// <summary>
        /// Returns the first token container whose TokenId Equals the given id, or null. Because
        /// matching uses Equals, the parameter must compare equal to the stored id.
        /// </summary>
        private InlineUIContainer FindInlineByTokenId(Paragraph paragraph, object tokenId)
        {
            return paragraph
                .Inlines
                .OfType<InlineUIContainer>()
                .Where(x => x.Child is TokenItem)
                .Select(inline => new { inline, tokenItem = (TokenItem)inline.Child})
                .Where(x => x.tokenItem.TokenId.Equals(tokenId))
                .Select(x => x.inline)
                .FirstOrDefault();
        }

        #endregion
    }
}
