/*
 * Turns global mouse and keyboard events into in-use notification messages. Initialize stores the
 * service locator whose InUseNotifications channels are published to, and attaches the handlers,
 * so events reach them only after it has run. The Enable and Disable methods only switch each
 * source on or off. Mouse events other than Wheel become MouseClicked, key presses of typing keys
 * become FileEditSuspected, and releases of Escape become HideInUsePopup. Dispose takes each
 * source out of its field once and disposes it.
 */
using System;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Input;
using Dordalor.Client.Properties;
using Dordalor.Client.Resources;
using Dordalor.Client.Startup;
using Dordalor.Client.Threading;
using Dordalor.Client.Windows.Input;
using MouseInputType = Dordalor.Client.Input.MouseInputType;
using WindowsMouseInputType = Dordalor.Client.Windows.Input.MouseInputType;

namespace Dordalor.Client.InUseNotifications
{
    public class InUseInputHooks : IInUseInputHooks, IDisposable, IInitializable
    {
        #region Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(InUseInputHooks));
        /// <summary>
        /// This is set only in Initialize, and both handlers publish through its InUseNotifications
        /// channels.
        /// </summary>
        private ServiceLocator serviceLocator;
        private IEventSource<MouseInputEventArgs> eventSourceMouse;
        private IEventSource<KeyboardInputEventArgs> eventSourceKeyboard;

        #endregion

        public InUseInputHooks(
            IEventSource<MouseInputEventArgs> eventSourceMouse,
            IEventSource<KeyboardInputEventArgs> eventSourceKeyboard)
        {
            this.eventSourceMouse = eventSourceMouse;
            this.eventSourceKeyboard = eventSourceKeyboard;
        }
        #region Methods

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            // Attaching here rather than in the constructor means no handler runs before
            // serviceLocator has been set.
            this.eventSourceMouse.EventRaised += OnMouseInputEvent;
            this.eventSourceKeyboard.EventRaised += OnKeyboardInputEvent;
        }

        public void EnableMouseInputEvents()
        {
            this.eventSourceMouse.Enable();
        }

        public void EnableKeyboardInputEvents()
        {
            this.eventSourceKeyboard.Enable();
        }

        public void DisableMouseInputEvents()
        {
            this.eventSourceMouse.Disable();
        }

        public void DisableKeyboardInputEvents()
        {
            this.eventSourceKeyboard.Disable();
        }

        public void Dispose()
        {
            // Interlocked.Exchange empties the field atomically, so a second or concurrent Dispose
            // finds null and no source is disposed twice.
            var evtSrcM = System.Threading.Interlocked.Exchange(ref this.eventSourceMouse, null);
            if (evtSrcM != null)
            {
                evtSrcM.Dispose();
            }

            var evtSrcK = System.Threading.Interlocked.Exchange(ref this.eventSourceKeyboard, null);
            if (evtSrcK != null)
            {
                evtSrcK.Dispose();
            }
        }

        private void OnMouseInputEvent(object sender, MouseInputEventArgs e)
        {
            var mouseInputEventParams = ConvertMouseInputEventParams(e);
            // Only vertical Wheel events are dropped. HorizontalWheel, Move and Unknown are still
            // published as MouseClicked.
            if (mouseInputEventParams.Type != Dordalor.Client.Input.MouseInputType.Wheel)
            {
                serviceLocator.InUseNotifications.MouseClicked.Publish(mouseInputEventParams);
            }
        }

        private void OnKeyboardInputEvent(object sender, KeyboardInputEventArgs e)
        {
            // Only a KeyDown of a typing key suggests an edit. For example, KeyDown of A publishes
            // FileEditSuspected, while KeyUp of A publishes nothing.
            if (IsInputKey(e.Key) && e.Type == KeyboardInputType.KeyDown)
            {
                serviceLocator.InUseNotifications.FileEditSuspected.Publish(null);
            }
            // Escape acts on KeyUp. Escape lies outside every IsInputKey range, so it never also
            // signals an edit.
            if (IsHidePopupInputKey(e.Key) && e.Type == KeyboardInputType.KeyUp)
            {
                serviceLocator.InUseNotifications.HideInUsePopup.Publish(null);
            }
        }

        /// <summary>
        /// The ranges depend on the order of System.Windows.Input.Key. Back through Return covers
        /// Back, Tab, LineFeed, Clear and Return, and NumPad0 through Divide includes the numpad
        /// operators. Arrow, function and modifier keys fall outside every range.
        /// </summary>
        private static bool IsInputKey(System.Windows.Input.Key key)
        {
            return key >= System.Windows.Input.Key.Back && key <= System.Windows.Input.Key.Return ||
                key == System.Windows.Input.Key.Space ||
                key == System.Windows.Input.Key.Delete ||
                key >= System.Windows.Input.Key.D0 && key <= System.Windows.Input.Key.D9 ||
                key >= System.Windows.Input.Key.A && key <= System.Windows.Input.Key.Z ||
                key >= System.Windows.Input.Key.OemSemicolon && key <= System.Windows.Input.Key.OemBackslash ||
                key >= System.Windows.Input.Key.NumPad0 && key <= System.Windows.Input.Key.Divide;
        }

        private static bool IsHidePopupInputKey(System.Windows.Input.Key key) 
        {
            return key == System.Windows.Input.Key.Escape;
        }

        private static MouseInputEventParams ConvertMouseInputEventParams(MouseInputEventArgs mouseInputEventArgs)
        {
            // The source coordinates are copied into a WPF Point for the client's own parameter
            // type.
            var point = new System.Windows.Point(mouseInputEventArgs.Point.X, mouseInputEventArgs.Point.Y);
            return new MouseInputEventParams(ConvertMouseInputType(mouseInputEventArgs.Type), point);
        }

        private static MouseInputType ConvertMouseInputType(WindowsMouseInputType windowsMouseInputType)
        {
            // Maps the Windows input enum one to one onto the client enum. Any other value is
            // logged as a warning and becomes Unknown, which OnMouseInputEvent still publishes.
            switch (windowsMouseInputType)
            {
                case WindowsMouseInputType.Move:
                    return MouseInputType.Move;
                case WindowsMouseInputType.LeftButtonDown:
                    return MouseInputType.LeftButtonDown;
                case WindowsMouseInputType.LeftButtonUp:
                    return MouseInputType.LeftButtonUp;
                case WindowsMouseInputType.RightButtonUp:
                    return MouseInputType.RightButtonUp;
                case WindowsMouseInputType.RightButtonDown:
                    return MouseInputType.RightButtonDown;
                case WindowsMouseInputType.Wheel:
                    return MouseInputType.Wheel;
                case WindowsMouseInputType.HorizontalWheel:
                    return MouseInputType.HorizontalWheel;
                default:
                    log.WarnFormat(Strings.Warning_UnrecognizedMouseInputType, windowsMouseInputType);
                    return MouseInputType.Unknown;
            }
        }

        #endregion

        #region Static

        public static IInUseInputHooks CreateDefaultInputHooks()
        {
            // The mouse source is filtered to click events, while the keyboard source has no
            // filter. The returned hooks still need Initialize before anything is published.
            var evtSourceMouse = new Input.MouseEventSource();
            evtSourceMouse.Filter = MouseEventSource.IsMouseClickEvent;

            var evtSourceKeyboard = new Input.KeyboardEventSource();

            return new InUseInputHooks(evtSourceMouse, evtSourceKeyboard);
        }
        #endregion
    }
}
