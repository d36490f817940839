/*
 * Shows a borderless "in use" notice window beside its owner badge, on whichever side the UI
 * settings choose. It fades in and out when system tooltip animation is enabled, and otherwise
 * appears and disappears at once. On an automatic open, a timer hides it after a few seconds
 * unless the mouse is over it. After it is shown, it is shifted up so it fits the monitor's
 * working area, and the callout tail is aimed at the badge. The owner forwards global mouse clicks
 * and hide requests to it. Clicks outside the window, its settings popup and the badge close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using log4net;

using Dordalor.Client.Input;
using Dordalor.Client.UI.WPF.Controls;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Interop;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.UIExtensions;

namespace Dordalor.Client.UI.WPF.View.InUse
{
    public partial class InUsePopupView : Window, IInUsePopupView
    {
        /// <summary>
        /// Places the popup one unit above the owner's top edge.
        /// </summary>
        private const double PARENT_INDENT_VERTICAL = -1;
        /// <summary>
        /// Name of the interval combo box, looked up inside the main content so an open drop-down
        /// can be detected.
        /// </summary>
        private const string INTERVAL_SELECTOR_COMBOBOX_NAME = "PART_IntervalSelectorDropDown";

        /// <summary>
        /// Length of both the fade-in and the fade-out.
        /// </summary>
        private static readonly Duration ANIMATION_DURATION = TimeSpan.FromSeconds(0.25);
        /// <summary>
        /// Interval of the auto-close timer. DispatcherTimer repeats, so while the mouse stays over
        /// the window it checks again every five seconds until stopped.
        /// </summary>
        private static readonly TimeSpan AUTOCLOSE_TIMEOUT = TimeSpan.FromSeconds(5);

        private readonly UILocator uiLocator;
        private readonly WindowInteropHelper wih;
        private readonly DispatcherTimer autocloseTimer = new DispatcherTimer();

        /// <summary>
        /// Obtained in OnSourceInitialized and released in Dispose.
        /// </summary>
        private HwndSource hs;
        /// <summary>
        /// Clock of a running fade-out. It is cleared when the fade completes or when ShowPopup
        /// interrupts it.
        /// </summary>
        private Clock animationOpacityClock;

        public InUsePopupView(UILocator locator)
        {
            if (locator == null)
            {
                throw new ArgumentNullException("locator");
            }

            uiLocator = locator;
            InitializeComponent();

            wih = new WindowInteropHelper(this);
        }

        public void Dispose()
        {
            autocloseTimer.Tick -= OnAutocloseTimerTick;

            if (hs != null)
            {
                if (!hs.IsDisposed)
                {
                    hs.Dispose();
                }
                hs = null;
            }
        }

        public void HidePopup()
        {
            // Returns early when the window is already hidden, so a second call does not start
            // another fade-out.
            if (Visibility == Visibility.Hidden)
            {
                return;
            }

            autocloseTimer.Stop();
            SettingsPopup.IsOpen = false;

            // With animation, the window is hidden only when the fade to opacity 0 completes, in
            // OnAnimationOpacityCompleted.
            if (SystemParameters.ToolTipAnimation)
            {
                DoubleAnimationUsingKeyFrames animationOpacity = new DoubleAnimationUsingKeyFrames()
                {
                    Duration = ANIMATION_DURATION,
                    KeyFrames =
                    {
                        new LinearDoubleKeyFrame(0)
                    }
                };
                animationOpacity.Completed += OnAnimationOpacityCompleted;
                this.animationOpacityClock = animationOpacity.CreateClock();

                ApplyAnimationClock(OpacityProperty, (AnimationClock)this.animationOpacityClock);
            }
            else
            {
                Hide();
                NoticePopup.TailSide = NoticePopupTailSide.None;
            }
        }

        public void ShowPopup(InUsePopupOpenType type)
        {
            // Positioning relies entirely on the owner's bounds, so an owner must be assigned
            // first.
            if (this.Owner == null)
            {
                throw new InvalidOperationException("Owner is not set");
            }

            Top = Owner.Top + PARENT_INDENT_VERTICAL;

            InUseBadgeSnapSide side = (InUseBadgeSnapSide)uiLocator.UISettings.InUseBadgePositionSide;
            switch (side)
            {
                case InUseBadgeSnapSide.Left:
                    // On the left side, the popup's right edge overlaps the owner by the notice
                    // margin. For example, Owner.Left 500, Width 300 and Margin.Right 10 give Left
                    // 210.
                    Left = Owner.Left - Width + NoticePopup.Margin.Right;
                    break;
                default:
                    Left = Owner.Left + Owner.Width - NoticePopup.Margin.Left;
                    break;
            }

            VisualStateManager.GoToElementState(this, SystemParameters.DropShadow ? "EffectsRich" : "EffectsPoor", false);

            // Detaches the completion handler from a fade-out still in progress, so it no longer
            // hides the window that is being shown again.
            Clock pendingClock = animationOpacityClock;
            if (pendingClock != null)
            {
                pendingClock.Completed -= OnAnimationOpacityCompleted;
                animationOpacityClock = null;
            }

            Opacity = 0;
            Show();
            // AdjustPosition needs ActualHeight and a presentation source, which exist only after
            // Show.
            AdjustPosition();

            if (SystemParameters.ToolTipAnimation)
            {
                DoubleAnimationUsingKeyFrames animationOpacity = new DoubleAnimationUsingKeyFrames()
                {
                    Duration = ANIMATION_DURATION
                };
                animationOpacity.KeyFrames.Add(new LinearDoubleKeyFrame(1));

                ApplyAnimationClock(OpacityProperty, animationOpacity.CreateClock());
            }
            else
            {
                Opacity = 1;
            }

            // Only automatic opens start auto-close, so an open triggered by the user stays until
            // it is dismissed.
            if (type == InUsePopupOpenType.Automatic)
            {
                autocloseTimer.Start();
            }
        }

        public void ShowSettingsPopup()
        {
            SettingsPopup.IsOpen = true;
        }

        public void HideSettingsPopup()
        {
            SettingsPopup.IsOpen = false;
        }

        public void ShowUsersListPopup()
        {
            UsersListPopup.IsOpen = true;
        }

        public void HideUsersListPopup()
        {
            UsersListPopup.IsOpen = false;
        }

        /// <summary>
        /// Moves the window up by however far its bottom passes the working area of its monitor,
        /// then places the tail at the owner's vertical centre.
        /// </summary>
        private void AdjustPosition()
        {
            Rect workingArea = GetWorkingArea(GetScreenPosition(this));
            // PointToScreen and the screen API work in device pixels, so the working area is
            // converted to device-independent units before it is compared with Top.
            workingArea.Transform(PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice);

            // This is the overflow below the working area. For example, Owner.Top 900,
            // ActualHeight 200 and working-area bottom 1040 give 900 - 1 + 200 - 1040 = 59, so Top
            // becomes 899 - 59 = 840.
            var containingHeight = Owner.Top + PARENT_INDENT_VERTICAL + ActualHeight - workingArea.Bottom;
            Top = Owner.Top + PARENT_INDENT_VERTICAL - Math.Max(0.0, containingHeight);

            // When the window has moved so far that the badge's centre falls below the body, past
            // its rounded corners and the tail, the tail is dropped. With height 200, owner height
            // 40, radius 4 and tail 8, the limit is 200 - 20 - 8 - 16 = 156.
            if (containingHeight > ActualHeight - Owner.Height * 0.5 - 2 * NoticePopup.CornerRadius - 2 * NoticePopup.TailSize)
            {
                NoticePopup.TailSide = NoticePopupTailSide.None;
                return;
            }

            // The tail sits at half the owner's height, minus the corner radius, tail size and top
            // margin, plus the upward shift. Owner height 40, radius 4, tail 8, margin 2 and shift
            // 59 give 65.
            NoticePopup.TailOffset = Owner.Height * 0.5 - NoticePopup.CornerRadius - NoticePopup.TailSize - NoticePopup.Margin.Top + Math.Max(0, containingHeight);

            InUseBadgeSnapSide side = (InUseBadgeSnapSide)uiLocator.UISettings.InUseBadgePositionSide;
            switch (side)
            {
                case InUseBadgeSnapSide.Left:
                    NoticePopup.TailSide = NoticePopupTailSide.Right;
                    break;
                default:
                    NoticePopup.TailSide = NoticePopupTailSide.Left;
                    break;
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            autocloseTimer.Interval = AUTOCLOSE_TIMEOUT;
            autocloseTimer.Tick += OnAutocloseTimerTick;
        }

        private void OnAutocloseTimerTick(object sender, EventArgs e)
        {
            // The timer is not stopped here, so a hover only postpones closing to a later tick.
            if (!IsMouseOver)
            {
                HidePopup();
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // Content that grows or shrinks while visible is repositioned, so it still fits on
            // screen.
            if (sizeInfo.HeightChanged && Visibility == Visibility.Visible)
            {
                AdjustPosition();
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            hs = HwndSource.FromHwnd(wih.Handle);
            WindowInterop.SetActivatableState(hs, false);
        }

        private static Rect GetWorkingArea(Rect rect)
        {
            // The coordinates are truncated to whole pixels. The screen API returns the working
            // area of the display that holds most of the rectangle.
            System.Drawing.Rectangle screenRect = System.Windows.Forms.Screen.GetWorkingArea(new System.Drawing.Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height));

            return new Rect(screenRect.X, screenRect.Y, screenRect.Width, screenRect.Height);
        }

        private static Rect GetScreenPosition(FrameworkElement element)
        {
            // PointToScreen requires the element to be attached to a presentation source, so the
            // window must already be shown.
            var screen_left_top = element.PointToScreen(new Point(0, 0));
            var screen_right_bottom = element.PointToScreen(new Point(element.ActualWidth, element.ActualHeight));

            return new Rect(screen_left_top, screen_right_bottom);
        }

        private void OnAnimationOpacityCompleted(object sender, EventArgs e)
        {
            Clock animationClock = animationOpacityClock;
            if (animationClock != null)
            {
                animationClock.Completed -= OnAnimationOpacityCompleted;
                animationOpacityClock = null;
            }

            // After hiding, the animation is removed and opacity is restored to 1, so the next
            // show starts from a clean state.
            Hide();

            NoticePopup.TailSide = NoticePopupTailSide.None;
            ApplyAnimationClock(OpacityProperty, null);
            Opacity = 1;
        }

        public void OnHideInUsePopup()
        {
            if (Visibility != Visibility.Visible)
            {
                return;
            }

            // A hide request first closes just an open settings popup. A second request hides the
            // whole window.
            if (SettingsPopup.IsOpen)
            {
                HideSettingsPopup();
            }
            else
            {
                HidePopup();
            }
        }

        public void OnMouseClicked(MouseInputEventParams e)
        {
            if (Visibility != Visibility.Visible)
            {
                return;
            }

            // Only left and right button presses count. Releases, moves and other buttons are
            // ignored.
            if (e.Type != MouseInputType.LeftButtonDown && e.Type != MouseInputType.RightButtonDown)
            {
                return;
            }

            // A click inside the window's own content keeps it open and cancels auto-close.
            Rect rect = GetScreenPosition(LayoutRoot); // Background Grid.

            Point point = new Point(e.Point.X, e.Point.Y);
            if (rect.Contains(point))
            {
                autocloseTimer.Stop();
                return;
            }

            bool isDescendant = false;
            if (SettingsPopup.IsOpen)
            {
                Rect rectPopupBorder = GetScreenPosition(SettingsPopupLayoutRoot);
                if (rectPopupBorder.Contains(point))
                {
                    isDescendant = true;
                    autocloseTimer.Stop();
                }
            }

            bool isParentBadgeContainsClick = false;
            // A click on the owner badge does not hide the popup here.
            if (GetScreenPosition(Owner).Contains(point))
            {
                isParentBadgeContainsClick = true;
            }

            // While the interval drop-down is open, its list can lie outside the rectangles
            // checked above, so no click closes the popup.
            bool isPartOfComboBox = MainContentControl.FindElementByName<ComboBox>(INTERVAL_SELECTOR_COMBOBOX_NAME)?.IsDropDownOpen ?? false;
            if (isPartOfComboBox)
            {
                return;
            }

            if (!isDescendant && !isParentBadgeContainsClick)
            {
                HidePopup();
            }
        }

        private void OnContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any resize of the container closes both child popups.
            HideSettingsPopup();
            HideUsersListPopup();
        }

        private void HideBadgeHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            // The confirmation is shown only while the badge is not yet marked hidden. The popup
            // is hidden first, and cancelling leaves the badge visible with the popup closed.
            if (!uiLocator.UISettings.HideInUseBadge)
            {
                uiLocator.InUsePopupPresenter.HidePopup();
                if (!uiLocator.AskConfirmation(TitleMessages.InUsePopup_Message_Hide_Caption, Messages.InUsePopup_Message_Hide_Text, null, null))
                {
                    return;
                }
            }


            // The badge is hidden and the choice is stored in the UI settings.
            uiLocator.InUseBadgePresenter.HideBadge();
            uiLocator.UISettings.HideInUseBadge = true;
        }
    }
}
