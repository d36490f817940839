/*
 * Joins an email tokenizing text box with a popup of autocomplete contacts (ContactList) and
 * raises a bubbling Search routed event once typing pauses. On Loaded it takes the ISharedLinkVM
 * from DataContext and subscribes to its location and contact-list changes; Unloaded unsubscribes
 * and drops it. Typed text goes into the view model's AutocompleteTextFilter, and the popup is
 * open while that filter has matches. Each keystroke publishes on a Retlang channel whose
 * SubscribeToLast subscription, on the view model's fiber, turns a burst of keystrokes into one
 * Search. Moving focus between the text box and the list keeps the popup open; leaving both
 * commits selected contacts or resolves the typed text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using log4net;
using Dordalor.Client.UI.WPF.ViewModel;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.UIExtensions;
using System.ComponentModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interaction logic for EmailTokenControl.xaml
    /// </summary>
    public partial class EmailTokenControl : UserControl
    {
        ISharedLinkVM viewModel;
        private static ILog log = LogManager.GetLogger(typeof(RegisterVM));
        #region Search Event

        /// <summary>
        /// The default is 500 ms; changing it drops the current channel, so the next keystroke
        /// builds one with the new interval.
        /// </summary>
        public static DependencyProperty SearchEventTimeDelayProperty = DependencyProperty.Register("SearchEventTimeDelay", typeof(System.Windows.Duration), typeof(EmailTokenControl), new FrameworkPropertyMetadata(new Duration(new TimeSpan(0, 0, 0, 0, 500)), new PropertyChangedCallback(OnSearchEventTimeDelayChanged)));

        public System.Windows.Duration SearchEventTimeDelay
        {
            get { return (Duration)GetValue(SearchEventTimeDelayProperty); }
            set { SetValue(SearchEventTimeDelayProperty, value); }
        }


        //Search event
        #region Search Event
        //Define the event using a event name , type of the registered EventHandler.
        //The type of the class that x=event will belong to and using the routing strategy. 
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EmailTokenControl));

        //Just like a normal event we need to provide the add and remove implementation.
        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }
        #endregion

        /// <summary>
        /// Created lazily on the first text change, because the subscription needs the view model's
        /// fiber and the delay in force at that moment.
        /// </summary>
        private IChannel<object> searchChannel = null;

        #endregion
        #region Constructors
        public EmailTokenControl()
        {
            InitializeComponent();

            // In the designer no Loaded or Unloaded handlers are attached, so no view model is
            // looked up.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            this.Loaded += new RoutedEventHandler(EmailTokenControl_Loaded);
            this.Unloaded += new RoutedEventHandler(EmailTokenControl_Unloaded);
        }
        #endregion

        void EmailTokenControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                viewModel.LocationChanged -= OnLocationChanged;
                viewModel.ContactListChanged -= OnContactListChanged;
                viewModel = null;
            }
        }


        void EmailTokenControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The null check keeps a repeated Loaded from subscribing twice; Unloaded resets the
            // field, so a later load subscribes again.
            if (viewModel == null)
            {
                viewModel = this.DataContext as ISharedLinkVM;
                viewModel.LocationChanged += OnLocationChanged;
                viewModel.ContactListChanged += OnContactListChanged;
            }
        }

        private void OnLocationChanged()
        {
            popup.IsOpen = false;
        }

        /// <summary>
        /// Opens and closes the popup part.
        /// </summary>
        public bool PopupOpen
        {

            get { return this.popup.IsOpen; }
            // Every open request moves focus to the list, even when the popup is already open; the
            // early return only skips reopening, and before opening the popup is aligned
            // horizontally with the text box's caret.
            set
            {
                if (value)
                {
                    SetKeyboardFocusToLookup();
                }


                if (popup.IsOpen == value) return;

                double popupOffset = TokenizedTextbox.CaratPosition;
                this.popup.HorizontalOffset = popupOffset;

                popup.IsOpen = value;
            }
        }

        /// <summary>
        /// Queued on the dispatcher rather than run inline. It selects the first contact through
        /// SelectOject when nothing is selected, or otherwise passes the current selection to
        /// SelectOject again. Errors are logged because they happen outside the caller.
        /// </summary>
        private void SetKeyboardFocusToLookup()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
               {
                   try
                   {
                       var emailLookup = this.ContactList;
                       var listview = emailLookup.ContactList;

                       if (listview.Items.Count > 0)
                       {
                           if (listview.SelectedItem == null)
                           {
                               listview.SelectOject<ListViewItem>(listview.Items[0]);
                           }
                           else listview.SelectOject<ListViewItem>(listview.SelectedItem);
                       }
                   }
                   catch (Exception ex)
                   {
                       log.Error("failed to set keyboard focus", ex);
                   }
               }));
        }

        private void ExtendedTokenizedTextbox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into the box reopens the popup only while the current filter still has
            // matches.
            if (HasFilter)
            {
                PopupOpen = true;
            }
        }

        private void ExtendedTokenizedTextbox_TextChanged(object sender, Dordalor.Client.UI.WPF.ViewModel.RoutedEventArgs<string> e)
        {
            var lookAndFeelTextBox = sender as EmailTokenizedTextBox;

            if (lookAndFeelTextBox != null)
            {
                if (String.IsNullOrEmpty(lookAndFeelTextBox.Text))
                {
                    textBlockwatermark.Text = String.Empty;
                }
            }


            // HasFilter reads the view model's filter, so the new text must be set before
            // PopupOpen is evaluated.
            viewModel.AutocompleteTextFilter = e.TemplatedObject;
            PopupOpen = HasFilter;

            if (searchChannel == null)
            {
                searchChannel = new Channel<object>();
                searchChannel.SubscribeToLast(viewModel.UiLocator.Fiber, _ => RaiseSearchEvent(), (int)SearchEventTimeDelay.TimeSpan.TotalMilliseconds);
            }

            // Every keystroke publishes, but SubscribeToLast delivers only the last message of
            // each delay window; for example, five characters typed within 500 ms of the first
            // raise one Search.
            searchChannel.Publish(null);
        }

        /// <summary>
        /// True only when the filter text is non-empty and the limited filtered list holds at least
        /// one contact; an empty filter keeps the popup closed whatever the list contains.
        /// </summary>
        private bool HasFilter
        {
            get
            {
                return !String.IsNullOrEmpty(viewModel.AutocompleteTextFilter)
                && viewModel.FilteredAutocompleteContactListWithLimit.Count > 0;
            }
        }

        private void TokenizedTextbox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Changing the offset and restoring it makes the popup recalculate its placement after
            // the text box resizes.
            double hOffset = popup.HorizontalOffset;
            popup.HorizontalOffset = hOffset + 1;
            popup.HorizontalOffset = hOffset;

            // The open state is re-evaluated at ApplicationIdle priority, after the dispatcher's
            // higher-priority work such as the pending layout has run.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    PopupOpen = HasFilter;
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
            }), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Set only while popup_PreviewKeyDown clears focus, so that deliberate focus loss does not
        /// close the popup.
        /// </summary>
        private bool suppressLostKeyboardFocus = false;
        private void popup_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            // Only a loss of keyboard focus counts; gaining focus leaves the popup as it is.
            if (!(bool)e.NewValue)
            {
                if (!suppressLostKeyboardFocus)
                {
                    PopupOpen = false;

                }
            }
        }

        private void popup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Up, Down and Return are left to the list for navigation and selection; any other key
            // sends focus back to the text box with the popup kept open.
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return)
            {
                return;
            }

            try
            {
                // The flag covers only the ClearFocus call, and finally resets it even if that
                // call throws.
                this.suppressLostKeyboardFocus = true;
                Keyboard.ClearFocus();
            }
            finally
            {
                this.suppressLostKeyboardFocus = false;
            }

            TokenizedTextbox.SetFocus();
        }

        private void Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // Nothing is committed while focus is still inside the text box or the popup, so
            // moving between them keeps the pending input.
            if (!this.TokenizedTextbox.IsKeyboardFocusWithin &&
                !this.popup.IsKeyboardFocusWithin)
            {
                // Commits the selected contacts; the typed text is resolved into a token only when
                // no contact is selected.
                if (ContactList.ContactList.SelectedItems != null && ContactList.ContactList.SelectedItems.Count > 0)
                {
                    viewModel.AddEmailsCommand.Execute(ContactList.ContactList.SelectedItems);
                }
                else
                    TokenizedTextbox.ResolveToken();
            }
        }

        /// <summary>
        /// Removes the watermark as soon as the empty box gains focus.
        /// </summary>
        private void ExtendedTokenizedTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            var lookAndFeelTextBox = sender as EmailTokenizedTextBox;

            if (lookAndFeelTextBox != null)
            {
                if (String.IsNullOrEmpty(lookAndFeelTextBox.Text))
                {
                    textBlockwatermark.Text = String.Empty;
                }
            }
        }

        private void ExtendedTokenizedTextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            var lookAndFeelTextBox = sender as EmailTokenizedTextBox;

            if (lookAndFeelTextBox != null)
            {
                if (String.IsNullOrEmpty(lookAndFeelTextBox.Text))
                {
                    // The "To" watermark comes back only when both the box text and the view
                    // model's filter are empty.
                    if (String.IsNullOrEmpty(viewModel.AutocompleteTextFilter))
                    {
                        textBlockwatermark.Text = Messages.EmailTokenWatermark_To;
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluated whenever the view model's contact list changes, so the popup opens or
        /// closes as matches appear or vanish.
        /// </summary>
        private void OnContactListChanged()
        {
            PopupOpen = HasFilter;
        }

        #region Search Event
        /// <summary>
        /// Clears subscribers and drops the channel instead of rebuilding it here;
        /// ExtendedTokenizedTextbox_TextChanged recreates it with the new delay on the next
        /// keystroke.
        /// </summary>
        private static void OnSearchEventTimeDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var emailTokenControl = o as EmailTokenControl;
            if (emailTokenControl != null)
            {
                if (emailTokenControl.searchChannel != null)
                {
                    emailTokenControl.searchChannel.ClearSubscribers();
                    emailTokenControl.searchChannel = null;
                }
            }
        }

        /// <summary>
        /// Called by the channel subscription on viewModel.UiLocator.Fiber.
        /// </summary>
        private void RaiseSearchEvent()
        {
            //EventArgs is a routedEventArgs from System.Windows namespace.
            RoutedEventArgs args = new RoutedEventArgs(EmailTokenControl.SearchEvent);

            //Now Raise the event
            this.RaiseEvent(args);
        }

        #endregion
    }
}
