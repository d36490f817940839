/*
 * Code-behind for a token-style recipient box that shows contact suggestions in a popup and raises
 * a debounced Search routed event as the user types. It attaches to an IEmailTokensSource data
 * context on the first DataContextChanged or Loaded and listens for SuggestionsChanged. It
 * detaches on Unloaded, so a later load attaches again. Each text change writes the typed text to
 * the view model's AutocompleteTextFilter, recomputes whether the popup should be open, and
 * publishes to a Retlang channel that raises Search on the view model's fiber. The popup's open
 * state is a coerced dependency property that keeps the real popup in step and moves focus into
 * the contact list when it opens.
 */
using Retlang.Core;
using Dordalor.Client.UI.WPF.UIExtensions;
using Dordalor.Client.UI.WPF.View.SharedLink.CustomControls;
using Dordalor.Client.UI.WPF.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Retlang.Channels;
using log4net;

namespace Dordalor.Client.UI.WPF.View.SharedLink.UserControls
{
	public partial class EmailTokenControl : UserControl
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(EmailTokenControl));

		/// <summary>
		/// Defaults to 500 ms. Changing it discards the current search channel, so the next
		/// keystroke builds a channel with the new delay.
		/// </summary>
		public static DependencyProperty SearchEventTimeDelayProperty = DependencyProperty.Register(
			"SearchEventTimeDelay",
			typeof(Duration),
			typeof(EmailTokenControl),
			new FrameworkPropertyMetadata(new Duration(TimeSpan.FromMilliseconds(500)), OnSearchEventTimeDelayChanged)
			);

		/// <summary>
		/// Bubbles, so ancestors can handle Search without holding a reference to this control.
		/// </summary>
		public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EmailTokenControl));

		public event RoutedEventHandler Search
		{
			add { this.AddHandler(SearchEvent, value); }
			remove { this.RemoveHandler(SearchEvent, value); }
		}

		/// <summary>
		/// Taken from the data context only while null, so a later data context change is ignored
		/// until Unloaded clears this field.
		/// </summary>
		private IEmailTokensSource viewModel;
		private IChannel<object> searchChannel;

		public EmailTokenControl()
		{
			this.InitializeComponent();
			// In the designer no handlers are attached, so the control renders without a view
			// model.
			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			this.DataContextChanged += EmailTokenControl_DataContextChanged;
			this.Unloaded += EmailTokenControl_Unloaded;
			this.Loaded += EmailTokenControl_Loaded;

			TokenizedTextbox.TextChanged += ExtendedTokenizedTextbox_TextChanged;

		}

		void EmailTokenControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			if (viewModel == null)
			{
				viewModel = DataContext as IEmailTokensSource;

				if (viewModel != null)
				{
					viewModel.SuggestionsChanged += OnSuggestionsChanged;
				}
			}
		}

		private void EmailTokenControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Removing before adding leaves exactly one subscription, whether the constructor's
			// subscription is still present or Unloaded removed it.
			TokenizedTextbox.TextChanged -= ExtendedTokenizedTextbox_TextChanged;
			TokenizedTextbox.TextChanged += ExtendedTokenizedTextbox_TextChanged;
			if (viewModel == null)
			{
				viewModel = DataContext as IEmailTokensSource;
				if (viewModel != null)
				{
					viewModel.SuggestionsChanged += OnSuggestionsChanged;
				}
			}
		}

		private void EmailTokenControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (viewModel != null)
			{
				viewModel.SuggestionsChanged -= OnSuggestionsChanged;
				viewModel = null;
			}
			TokenizedTextbox.TextChanged -= ExtendedTokenizedTextbox_TextChanged;
		}

		/// <summary>
		/// Registered as the coerce callback and used for its side effects. It opens or closes the
		/// popup element to match the requested value, then returns that value unchanged.
		/// </summary>
		private static object OnPopupOpenValueSet(DependencyObject d, object baseValue)
		{
			var emailControl = (EmailTokenControl)d;
			var isPopupOpen = (bool)baseValue;
			if (isPopupOpen)
			{
				emailControl.SetKeyboardFocusToLookup();
			}

			// Assigns only on a difference, so the popup is not set to the state it already has.
			if (emailControl.popup.IsOpen != isPopupOpen)
			{
				emailControl.popup.IsOpen = isPopupOpen;
			}

			return baseValue;
		}

		public bool IsSuggestionsPopupOpen
		{
			get { return (bool)GetValue(IsSuggestionsPopupOpenProperty); }
			set { SetValue(IsSuggestionsPopupOpenProperty, value); }
		}

		public static readonly DependencyProperty IsSuggestionsPopupOpenProperty = DependencyProperty.Register(
			"IsSuggestionsPopupOpen",
			typeof(bool),
			typeof(EmailTokenControl),
			new PropertyMetadata(false, null, OnPopupOpenValueSet)
			);

		public Duration SearchEventTimeDelay
		{
			get { return (Duration)GetValue(SearchEventTimeDelayProperty); }
			set { SetValue(SearchEventTimeDelayProperty, value); }
		}

		public void SetFocus()
		{
			TokenizedTextbox.SetFocus();
		}

		private void SetKeyboardFocusToLookup()
		{
			// Queued on the dispatcher, so it runs after the popup IsOpen assignment below and
			// after the current property set completes. Failures are logged, not thrown.
			Dispatcher.BeginInvoke((Action) (() =>
			                                 	{
													try
													{
														var listView = ContactList.ContactList;
														// An empty list gets no selection. Otherwise the
														// current selection is kept, or the first item is
														// chosen.
														if (listView.Items.Count > 0)
														{
															if (listView.SelectedItem == null)
															{
																listView.SelectOject<ListViewItem>(listView.Items[0]);
															}
															else
															{
																listView.SelectOject<ListViewItem>(listView.SelectedItem);
															}															 
														}
													}
													catch (Exception ex)
													{
														log.Error("failed to set keyboard focus", ex);
													}
			                                 	}));
		}
		private void ExtendedTokenizedTextbox_TextChanged(object sender, RoutedEventArgs<string> e)
        {

			var textbox = sender as EmailTokenizedTextBox;
			if (textbox != null && textbox.IsEmpty)
			{
				textBlockwatermark.Text = string.Empty;
			}

			viewModel.AutocompleteTextFilter = e.TemplatedObject;
            IsSuggestionsPopupOpen = HasFilter;

	        if (searchChannel == null)
	        {
				  searchChannel = new Channel<object>();
		// SubscribeToLast delivers only the latest message per delay window. For example, with the
		// 500 ms default, five keystrokes 100 ms apart raise Search once. The delay is truncated
		// to whole milliseconds.
		searchChannel.SubscribeToLast(viewModel.UiLocator.Fiber, _ =>RaiseSearchEvent(), (int) SearchEventTimeDelay.TimeSpan.TotalMilliseconds);

	        }

	        // The payload is ignored; only the timing of publishes matters.
	        searchChannel.Publish(null);
        }

	    private bool HasFilter
		{
			get
			{
				// True only when the filter is non-empty, at least one suggestion exists, and the
				// textbox holds non-whitespace text.
				return !string.IsNullOrEmpty(viewModel.AutocompleteTextFilter)
		&& viewModel.FilteredAutocompleteContactListWithLimit.Count > 0
		&& !string.IsNullOrWhiteSpace(TokenizedTextbox.RichTextBoxText);
			}
		}

        private void popup_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
            if ((bool)e.NewValue == false)
			{
			    // Skipped while popup_PreviewKeyDown clears focus itself, so that deliberate move
			    // back to the textbox does not close the popup.
			    if (!suppressLostKeyboardFocus)
				{
					IsSuggestionsPopupOpen = false;
				}
			}
		}

		private bool suppressLostKeyboardFocus = false;
		private void popup_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Arrow keys and Enter stay with the popup list. Any other key, including Escape after
			// it closes the popup, sends focus back to the textbox so typing continues there.
			if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return)
			{
				return;
			}

			if (e.Key == Key.Escape)
			{
				IsSuggestionsPopupOpen = false;
				e.Handled = true;
			}

			try
			{
				suppressLostKeyboardFocus = true;
				Keyboard.ClearFocus();
			}
			finally
			{
				suppressLostKeyboardFocus = false;
			}

			TokenizedTextbox.SetFocus();
		}

		private void Control_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			// Focus moving between the textbox and the popup counts as staying inside the control.
			if (TokenizedTextbox.IsKeyboardFocusWithin || popup.IsKeyboardFocusWithin)
			{
				return;
			}

			// Leaving with suggestions selected adds them through AddEmailsCommand. Otherwise the
			// pending text is resolved into a token.
			if (IsSuggestionsPopupOpen && ContactList.ContactList.SelectedItems.Count > 0)
			{
				IsSuggestionsPopupOpen = false;
				viewModel.AddEmailsCommand.Execute(null);
				return;
			}
			TokenizedTextbox.ResolveToken();
		}

		private void ExtendedTokenizedTextbox_GotFocus(object sender, RoutedEventArgs e)
		{
			var textbox = sender as EmailTokenizedTextBox;
			if (textbox != null && textbox.IsEmpty)
			{
				textBlockwatermark.Text = string.Empty;
			}
		}

		private void ExtendedTokenizedTextbox_LostFocus(object sender, RoutedEventArgs e)
		{
			var textbox = sender as EmailTokenizedTextBox;
			// The watermark returns only when the box is empty and no filter text remains.
			if (textbox != null && textbox.IsEmpty && string.IsNullOrEmpty(viewModel.AutocompleteTextFilter))
			{
				textBlockwatermark.Text = Dordalor.Client.UI.WPF.Resources.Messages.EmailTokenWatermark_To;
			}            
		}

		private void OnSuggestionsChanged()
		{
			IsSuggestionsPopupOpen = HasFilter;
		}

		private static void OnSearchEventTimeDelayChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var control = o as EmailTokenControl;
			if (control != null && control.searchChannel != null)
			{
				// Clearing subscribers stops the old delayed delivery. The next text change then
				// creates a channel with the new delay.
				control.searchChannel.ClearSubscribers();
				control.searchChannel = null;
			}
		}

		private void RaiseSearchEvent()
		{
			var newEventArgs = new RoutedEventArgs(SearchEvent);
			RaiseEvent(newEventArgs);
		}
	}
}
