/*
 * Bridges low-level mouse and keyboard event sources to the client's in-use notification channels.
 * Both sources are injected at construction. Initialize stores the ServiceLocator and attaches the
 * handlers, so nothing is published before it runs, and the Enable and Disable methods switch each
 * source on or off independently. Mouse events are converted to the client's MouseInputEventParams
 * and published to MouseClicked unless their type is unknown. Key-downs of text-entry keys publish
 * FileEditSuspected, and Escape key-ups publish HideInUsePopup. Dispose disposes both sources once
 * and leaves their fields null.
 */
using System;
using System.Threading;
using System.Windows.Input;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Startup;
using Dordalor.Client.Windows.Input;
using MouseInputEventParams = Dordalor.Client.Input.MouseInputEventParams;
using Point = Dordalor.Client.Input.Point;

namespace Dordalor.Client.Windows.InUseNotifications
{
    /// <summary>
    /// Implements the client's IInUseInputHooks on top of Windows event sources and owns both
    /// sources, disposing them in Dispose.
    /// </summary>
    public class InUseInputHooks : Client.InUseNotifications.IInUseInputHooks, IDisposable, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(InUseInputHooks));

        private ServiceLocator serviceLocator;

        /// <summary>
        /// Both fields become null in Dispose; calling an Enable or Disable method after that
        /// dereferences null and throws NullReferenceException.
        /// </summary>
        private Input.IEventSource<MouseInputEventArgs> eventSourceMouse;
        private Input.IEventSource<KeyboardInputEventArgs> eventSourceKeyboard;

        /// <summary>
        /// Neither source is checked for null here; a null source fails later, in Initialize, when
        /// its EventRaised is subscribed.
        /// </summary>
        public InUseInputHooks(
            Input.IEventSource<MouseInputEventArgs> eventSourceMouse,
            Input.IEventSource<KeyboardInputEventArgs> eventSourceKeyboard)
        {
            this.eventSourceMouse = eventSourceMouse;
            this.eventSourceKeyboard = eventSourceKeyboard;
        }

        /// <summary>
        /// Call once: each call adds the handlers again, so a second call would make every event
        /// publish twice.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;

            eventSourceMouse.EventRaised += OnMouseInputEvent;
            eventSourceKeyboard.EventRaised += OnKeyboardInputEvent;
        }

        /// <summary>
        /// Each Enable and Disable method touches one source only, so mouse and keyboard publishing
        /// can be switched separately.
        /// </summary>
        public void EnableMouseInputEvents()
        {
            eventSourceMouse.Enable();
        }

        public void EnableKeyboardInputEvents()
        {
            eventSourceKeyboard.Enable();
        }

        public void DisableMouseInputEvents()
        {
            eventSourceMouse.Disable();
        }

        public void DisableKeyboardInputEvents()
        {
            eventSourceKeyboard.Disable();
        }

        public void Dispose()
        {
            // Interlocked.Exchange takes each source and nulls the field in one step, so repeated
            // or concurrent Dispose calls dispose each source at most once.
            var mouseEventSource = Interlocked.Exchange(ref this.eventSourceMouse, null);
            if (mouseEventSource != null)
            {
                mouseEventSource.Dispose();
            }

            var keyboardEventSource = Interlocked.Exchange(ref this.eventSourceKeyboard, null);
            if (keyboardEventSource != null)
            {
                keyboardEventSource.Dispose();
            }
        }

        private void OnMouseInputEvent(object sender, MouseInputEventArgs e)
        {
            var mouseInputEventParams = ConvertMouseInputEventParams(e);
            // Types that ConvertMouseInputType cannot map come back as Unknown and are dropped
            // here, so MouseClicked subscribers never receive Unknown.
            if (mouseInputEventParams.Type != Client.Input.MouseInputType.Unknown)
            {
                this.serviceLocator.InUseNotifications.MouseClicked.Publish(mouseInputEventParams);
            }
        }

        private void OnKeyboardInputEvent(object sender, KeyboardInputEventArgs e)
        {
            // Only the key is checked, not modifiers: S pressed with Ctrl still counts as a
            // possible edit, while arrows, function keys and modifier keys pressed alone do not.
            if (IsInputKey(e.Key) && e.Type == KeyboardInputType.KeyDown)
            {
                // The channel carries no payload, so null is published as the message.
                this.serviceLocator.InUseNotifications.FileEditSuspected.Publish(null);
            }

            // Escape is not an input key, so one event publishes at most one of the two messages.
            // The popup is hidden on key-up rather than on key-down.
            if (IsHidePopupInputKey(e.Key) && e.Type == KeyboardInputType.KeyUp)
            {
                this.serviceLocator.InUseNotifications.HideInUsePopup.Publish(null);
            }
        }

        /// <summary>
        /// Whitelist of keys that normally change document content: letters, top-row and numpad
        /// digits, OEM punctuation, numpad operators, Enter, Space, Tab, Backspace, Delete and a
        /// few others. Any key not listed returns false.
        /// </summary>
        private static bool IsInputKey(Key key)
        {
            return key == Key.A ||
                   key == Key.B ||
                   key == Key.C ||
                   key == Key.D ||
                   key == Key.E ||
                   key == Key.F ||
                   key == Key.G ||
                   key == Key.H ||
                   key == Key.I ||
                   key == Key.J ||
                   key == Key.K ||
                   key == Key.L ||
                   key == Key.M ||
                   key == Key.N ||
                   key == Key.O ||
                   key == Key.P ||
                   key == Key.Q ||
                   key == Key.R ||
                   key == Key.S ||
                   key == Key.T ||
                   key == Key.U ||
                   key == Key.V ||
                   key == Key.W ||
                   key == Key.X ||
                   key == Key.Y ||
                   key == Key.Z ||
                   key == Key.D1 || // 1 symbol
                   key == Key.D2 || // 2 symbol
                   key == Key.D3 || // 3 symbol
                   key == Key.D4 || // 4 symbol
                   key == Key.D5 || // 5 symbol
                   key == Key.D6 || // 6 symbol
                   key == Key.D7 || // 7 symbol
                   key == Key.D8 || // 8 symbol
                   key == Key.D9 || // 9 symbol
                   key == Key.D0 || // 0 symbol
                   key == Key.Enter ||
                   key == Key.Space ||
                   key == Key.Back || // backspace
                   key == Key.Tab || // Tab
                   key == Key.LineFeed ||
                   key == Key.Clear ||
                   key == Key.NumPad0 || // Numpad 0
                   key == Key.NumPad1 || // Numpad 1
                   key == Key.NumPad2 || // Numpad 2
                   key == Key.NumPad3 || // Numpad 3
                   key == Key.NumPad4 || // Numpad 4
                   key == Key.NumPad5 || // Numpad 5
                   key == Key.NumPad6 || // Numpad 6
                   key == Key.NumPad7 || // Numpad 7
                   key == Key.NumPad8 || // Numpad 8
                   key == Key.NumPad9 || // Numpad 9
                   key == Key.OemSemicolon || // ; symbol
                   key == Key.OemPlus || // + symbol
                   key == Key.OemComma || // , symbol
                   key == Key.OemMinus || // - symbol
                   key == Key.OemPeriod || // . symbol
                   key == Key.OemQuestion || // / symbol
                   key == Key.OemTilde || // ` symbol
                   key == Key.AbntC1 ||
                   key == Key.AbntC2 ||
                   key == Key.OemOpenBrackets || // [ symbol
                   key == Key.OemPipe || // \ symbol
                   key == Key.OemCloseBrackets || // ] symbol
                   key == Key.OemQuotes || // ' symbol
                   key == Key.Oem8 ||
                   key == Key.OemBackslash ||
                   key == Key.Add || // Numpad +
                   key == Key.Decimal || // Numpad .
                   key == Key.Delete || // Delete
                   key == Key.Divide || // Numpad /
                   key == Key.Multiply || // Numpad *
                   key == Key.Subtract || // Numpad -
                   key == Key.Separator;
        }

        private static bool IsHidePopupInputKey(Key key)
        {
            // Key ESC hides In Use popup
            return key == Key.Escape;
        }

        /// <summary>
        /// Copies the coordinates into the client's Point type and maps the type. The result is
        /// built even for an unknown type; OnMouseInputEvent filters it out.
        /// </summary>
        private static MouseInputEventParams ConvertMouseInputEventParams(MouseInputEventArgs mouseInputEventArgs)
        {
            var point = new Point(mouseInputEventArgs.Point.X, mouseInputEventArgs.Point.Y);
            return new MouseInputEventParams(ConvertMouseInputType(mouseInputEventArgs.Type), point);
        }

        /// <summary>
        /// Maps the seven Windows mouse input types one to one onto the client enum members of the
        /// same name.
        /// </summary>
        private static Client.Input.MouseInputType ConvertMouseInputType(Input.MouseInputType windowsMouseInputType)
        {
            switch (windowsMouseInputType)
            {
                case Input.MouseInputType.Move:
                    return Client.Input.MouseInputType.Move;
                case Input.MouseInputType.LeftButtonDown:
                    return Client.Input.MouseInputType.LeftButtonDown;
                case Input.MouseInputType.LeftButtonUp:
                    return Client.Input.MouseInputType.LeftButtonUp;
                case Input.MouseInputType.RightButtonUp:
                    return Client.Input.MouseInputType.RightButtonUp;
                case Input.MouseInputType.RightButtonDown:
                    return Client.Input.MouseInputType.RightButtonDown;
                case Input.MouseInputType.Wheel:
                    return Client.Input.MouseInputType.Wheel;
                case Input.MouseInputType.HorizontalWheel:
                    return Client.Input.MouseInputType.HorizontalWheel;
                // Any other value is logged as a warning each time it arrives and becomes Unknown.
                default:
                    log.WarnFormat("Unknown mouse input type: {0}.", windowsMouseInputType);
                    return Client.Input.MouseInputType.Unknown;
            }
        }

        /// <summary>
        /// Builds an instance over new Windows sources, with the mouse source given a filter. The
        /// caller still has to call Initialize before anything is published.
        /// </summary>
        public static Client.InUseNotifications.IInUseInputHooks CreateDefaultInputHooks()
        {
            var eventSourceMouse = new MouseEventSource { Filter = MouseEventSource.IsMouseClickEvent };
            var eventSourceKeyboard = new KeyboardEventSource();

            return new InUseInputHooks(eventSourceMouse, eventSourceKeyboard);
        }
    }
}
