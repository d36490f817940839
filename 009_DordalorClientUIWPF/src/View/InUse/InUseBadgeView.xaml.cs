/*
 * Shows a small non-activating badge pinned to the left or right edge of an owner window's client
 * area, and lets the user drag it along that edge or pull it loose and drop it on either edge.
 * Mouse presses, moves and releases on the badge, plus Escape from a keyboard source, drive a drag
 * state machine held in moveType. When client area animation is enabled, WPF animation clocks on
 * Left and Top bridge the jumps between free and snapped movement. Whenever the owner's client
 * area or the cursor position cannot be read, the badge hides itself. Ending a drag picks the
 * nearer edge and stores the side and a vertical offset ratio in the UI settings, and ShowBadge
 * reads both back to place the badge for an owner.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using log4net;
using Dordalor.Client.Input;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Interop;
using Dordalor.Client.UI.WPF.Media.Animations;
using Dordalor.Client.Windows.Input;

namespace Dordalor.Client.UI.WPF.View.InUse
{
    /// <summary>
    /// Interaction logic for InUseBadgeView.xaml
    /// </summary>
    internal sealed partial class InUseBadgeView : IDisposable
    {
        /// <summary>
        /// Shared by every snap and settle animation; about a third of a second.
        /// </summary>
        private static readonly Duration ANIMATION_DURATION = TimeSpan.FromSeconds(0.3333333333333333);
        private static readonly ILog log = LogManager.GetLogger(typeof(InUseBadgeView));

        /// <summary>
        /// Divisor of the owner width that gives the half-width of each edge's snap band; with 4,
        /// each band reaches a quarter of the owner width to either side of the edge.
        /// </summary>
        private const int DRAG_START_HORISONTAL_RATIO = 4;
        /// <summary>
        /// Offset ratio stored when the owner's height truncates to zero, so no division by zero
        /// happens.
        /// </summary>
        private const double POSITION_OFFSET_RATIO_DEFAULT = 0.5;

        private readonly UILocator locator;
        private readonly WindowInteropHelper wih;
        /// <summary>
        /// Raises the keyboard events used to end a drag on Escape; it is enabled only once the
        /// window handle exists, and it is disposed in Dispose.
        /// </summary>
        private readonly KeyboardEventSource keyboardEventSource = new KeyboardEventSource();
        /// <summary>
        /// Group clock whose completion turns a fly-to-cursor animation into free dragging; the
        /// completion handler clears it.
        /// </summary>
        private Clock animationSnapCursorClock;
        /// <summary>
        /// Clock of the slide-to-edge animation; its completion handler clears it and returns to
        /// vertical dragging.
        /// </summary>
        private Clock animationSnapOwnerClock;
        private HwndSource hs;
        /// <summary>
        /// Owner window whose client area bounds all positioning; it stays zero until ShowBadge is
        /// first called.
        /// </summary>
        private IntPtr hostWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Cursor position at the last left press; default(Point) doubles as the "no press pending"
        /// value, which OnPreviewMouseMove checks before starting any drag.
        /// </summary>
        private Point mouseDownPosition;
        /// <summary>
        /// Grab offset of the press inside the badge; subtracting it from the cursor keeps the same
        /// point of the badge under the cursor while dragging.
        /// </summary>
        private Point mouseDownPositionLocal;
        /// <summary>
        /// Current drag state; it is None between drags and is set back to None only when a drag
        /// ends.
        /// </summary>
        private MoveType moveType;

        public InUseBadgeView(UILocator locator)
        {
            if (locator == null)
            {
                throw new ArgumentNullException("locator");
            }

            this.locator = locator;
            InitializeComponent();
            // The helper is created here, but its Handle is read only in OnSourceInitialized, once
            // the window handle exists.
            this.wih = new WindowInteropHelper(this);
        }

        /// <summary>
        /// AnimationSnapOwner and DragVertical are the snapped states, where only Top follows the
        /// cursor. AnimationSnapCursor and DragFull are the free states: the first animates toward
        /// the cursor, the second follows it on both axes.
        /// </summary>
        private enum MoveType
        {
            None,

            AnimationSnapCursor,
            AnimationSnapOwner,

            DragVertical,
            DragFull,
        }

        /// <summary>
        /// Clamps to the range 0..1 and rounds to two places, so 1.3 becomes 1 and 0.456 becomes
        /// 0.46.
        /// </summary>
        private static double AdjustOffsetRatio(double value)
        {
            return Math.Round(Math.Min(1, Math.Max(0, value)), 2);
        }

        /// <summary>
        /// Turns a failed Win32 query into false and an empty Rect, so callers can hide the badge
        /// instead of throwing; both Try helpers log at debug level with the handle in hexadecimal.
        /// </summary>
        private static bool TryGetClientArea(IntPtr handle, out Rect rect)
        {
            try
            {
                rect = WindowInterop.GetClientArea(handle);
                return true;
            }
            catch (Win32Exception e)
            {
                log.Debug(string.Format(CultureInfo.InvariantCulture, "Getting owner client area error [Handle={0}]", handle.ToString("X8")), e);
                rect = default(Rect);
                return false;
            }
        }

        private static bool TryGetCursorPosition(IntPtr handle, out Point point)
        {
            try
            {
                point = MouseInterop.GetCursorPosition(handle);
                return true;
            }
            catch (Win32Exception e)
            {
                log.Debug(string.Format(CultureInfo.InvariantCulture, "Getting cursor position error [Handle={0}]", handle.ToString("X8")), e);
                point = default(Point);
                return false;
            }
        }

        /// <summary>
        /// Does nothing when the badge is already hidden; otherwise hides it and then removes any
        /// Left and Top animation clocks.
        /// </summary>
        public void HideBadge()
        {
            if (Visibility == Visibility.Hidden)
            {
                return;
            }

            Hide();
            AnimationStop();
        }

        /// <summary>
        /// Ends a drag, whether by mouse release or Escape, and settles the badge on an edge; it
        /// returns at once when no drag is in progress, so a plain click changes nothing.
        /// </summary>
        private void AnimationAbortDragStart()
        {
            if (this.moveType == MoveType.None)
            {
                return;
            }

            Point point;
            if (!TryGetCursorPosition(this.hostWindowHandle, out point))
            {
                HideBadge();
                return;
            }

            // The capture taken when the drag started is released before the badge settles.
            this.ReleaseMouseCapture();

            Rect ownerRect;
            if (!TryGetClientArea(this.hostWindowHandle, out ownerRect))
            {
                HideBadge();
                return;
            }

            double x = 0;
            InUseBadgeSnapSide side = InUseBadgeSnapSide.Right;

            // The nearer edge wins; a cursor exactly midway between the two edges goes to the
            // left.
            if (Math.Abs(point.X - ownerRect.Right) < Math.Abs(point.X - ownerRect.Left))
            {
                x = ownerRect.Right - this.Width;
                side = InUseBadgeSnapSide.Right;
                VisualStateManager.GoToElementState(this, "SnappedRight", false);
            }
            else
            {
                x = ownerRect.Left;
                side = InUseBadgeSnapSide.Left;
                VisualStateManager.GoToElementState(this, "SnappedLeft", false);
            }

            // Top is the cursor minus the grab offset, clamped inside the owner; for example Top
            // 100, Bottom 500, badge height 40 and a raw value of 480 give 460.
            double y = Math.Min(ownerRect.Bottom - this.Height, Math.Max(ownerRect.Top, point.Y - this.mouseDownPositionLocal.Y));
            double ratio = 0;
            // The height is truncated to an int, so any owner height below one pixel also takes
            // the default ratio.
            if ((int)ownerRect.Height != 0)
            {
                // Stores the badge centre as a fraction of the owner height: Top 100, Height 400,
                // badge height 40 and y 200 give (200 - 100 + 20) / 400 = 0.3, which ShowBadge
                // turns back into y 200.
                ratio = AdjustOffsetRatio((y - ownerRect.Top + this.Height / 2.0) / ownerRect.Height);
            }
            else
            {
                ratio = POSITION_OFFSET_RATIO_DEFAULT;
            }

            // The side is stored as its integer value, and ShowBadge casts it back.
            this.locator.UISettings.InUseBadgePositionSide = (int)side;
            this.locator.UISettings.InUseBadgePositionOffsetRatio = ratio;
            this.moveType = MoveType.None;
            // Resetting both positions restores the "no press" marker, so later mouse moves
            // without a new press start no drag.
            this.mouseDownPosition = default(Point);
            this.mouseDownPositionLocal = default(Point);

            // With animation, each axis gets a single linear key frame to the target, and its
            // clock holds the end value until AnimationStop removes it; without animation the
            // badge jumps there.
            if (SystemParameters.ClientAreaAnimation)
            {
                DoubleAnimationUsingKeyFrames leftAnimation = new DoubleAnimationUsingKeyFrames {
                    Duration = ANIMATION_DURATION
                };
                leftAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(x));

                DoubleAnimationUsingKeyFrames topAnimation = new DoubleAnimationUsingKeyFrames {
                    Duration = ANIMATION_DURATION
                };
                topAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(y));

                this.ApplyAnimationClock(Window.LeftProperty, leftAnimation.CreateClock());
                this.ApplyAnimationClock(Window.TopProperty, topAnimation.CreateClock());
            }
            else
            {
                this.Left = x;
                this.Top = y;
            }

            log.DebugFormat(CultureInfo.InvariantCulture, "Badge position changed [Side={0}, Ratio={1}]", side, ratio.ToString("N2"));
        }

        /// <summary>
        /// Disposes the keyboard source and the HwndSource taken in OnSourceInitialized, skipping
        /// the latter if it is already disposed, and drops the reference.
        /// </summary>
        public void Dispose()
        {
            this.keyboardEventSource.Dispose();
            if (this.hs != null)
            {
                if (!this.hs.IsDisposed)
                {
                    hs.Dispose();
                }
                this.hs = null;
            }
        }

        /// <summary>
        /// Places and shows the badge on an owner's client area using the stored side and offset
        /// ratio; it hides instead when the area can't be read or is smaller than the badge in
        /// either dimension.
        /// </summary>
        public void ShowBadge(IntPtr owner)
        {
            // Running clocks would override the Left and Top set below, so they are removed first.
            AnimationStop();

            Rect ownerRect;
            if (!TryGetClientArea(owner, out ownerRect))
            {
                Hide();
                return;
            }

            // Switching to another owner hides the badge before it is repositioned and shown
            // again.
            if (this.hostWindowHandle != owner)
            {
                Hide();
            }

            // Stored before the size check, so later drags use this owner even when the badge
            // stays hidden.
            this.hostWindowHandle = owner;

            if (ownerRect.Width < this.Width ||
                ownerRect.Height < this.Height)
            {
                log.Debug("Hide App Tabe because it doesn't fit in owner window");
                Hide();
                return;
            }

            // Inverse of the ratio saved on drop: the badge is centred on the ratio's point of the
            // owner height, then clamped inside; Top 100, Height 400, ratio 0.3 and badge height
            // 40 give 100 + 120 - 20 = 200.
            var y = ownerRect.Top + ownerRect.Height * AdjustOffsetRatio(locator.UISettings.InUseBadgePositionOffsetRatio) - this.Height / 2;
            Top = Math.Min(ownerRect.Bottom - this.Height, Math.Max(ownerRect.Top, y));

            // Any stored value other than Right puts the badge on the left edge.
            var side = (InUseBadgeSnapSide)locator.UISettings.InUseBadgePositionSide;
            if (side == InUseBadgeSnapSide.Right)
            {
                Left = ownerRect.Left + ownerRect.Width - Width;
                VisualStateManager.GoToElementState(this, "SnappedRight", false);
            }
            else
            {
                Left = ownerRect.Left;
                VisualStateManager.GoToElementState(this, "SnappedLeft", false);
            }

            // The rich effects state is used only when the system drop shadow setting is on.
            VisualStateManager.GoToElementState(this, SystemParameters.DropShadow ? "EffectsRich" : "EffectsPoor",
                false);

            Show();
        }

        /* Base class method(s) */
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            this.keyboardEventSource.EventRaised += new EventHandler<KeyboardInputEventArgs>(this.OnKeyboardInputEvent);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            // A new press cancels any running animation before a drag can begin.
            AnimationStop();

            // Offset of the press inside the badge, used by every later position update as the
            // grab offset.
            this.mouseDownPositionLocal = e.GetPosition(this);
            Point point;
            if (!TryGetCursorPosition(this.hostWindowHandle, out point))
            {
                HideBadge();
                return;
            }
            this.mouseDownPosition = point;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);

            AnimationAbortDragStart();
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            // Moves are ignored unless the left button is held.
            if (Mouse.PrimaryDevice.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Rect ownerRect;
            if (!TryGetClientArea(this.hostWindowHandle, out ownerRect))
            {
                HideBadge();
                return;
            }

            Point point;
            if (!TryGetCursorPosition(this.hostWindowHandle, out point))
            {
                HideBadge();
                return;
            }

            // This first switch only changes state: from None or DragVertical, the badge breaks
            // free once the cursor leaves both snap bands. The second switch then applies the
            // position for the resulting state.
            switch (this.moveType)
            {
                case MoveType.None:
                    // A drag starts only after a press recorded by OnPreviewMouseLeftButtonDown.
                    if (this.mouseDownPosition != default(Point))
                    {
                        if (!this.IsCursorInSnapArea(InUseBadgeSnapSide.Right, ownerRect, point) &&
                            !this.IsCursorInSnapArea(InUseBadgeSnapSide.Left, ownerRect, point))
                        {
                            // An animated break-free hands positioning to
                            // AnimationSnapCursorStart; otherwise the badge jumps to the cursor at
                            // once and goes straight to DragFull.
                            if (SystemParameters.ClientAreaAnimation)
                            {
                                this.moveType = MoveType.AnimationSnapCursor;
                                this.AnimationSnapCursorStart();
                            }
                            else
                            {
                                this.moveType = MoveType.DragFull;
                                this.Top = point.Y - this.mouseDownPositionLocal.Y;
                                this.Left = point.X - this.mouseDownPositionLocal.X;
                            }

                            // Capture keeps move and release events arriving while the cursor is
                            // outside the badge, and the popup is hidden during any drag.
                            this.CaptureMouse();
                            this.locator.InUsePopupPresenter.HidePopup();
                            VisualStateManager.GoToElementState(this, "Flying", false);
                        }
                        else if (Math.Abs(point.Y - this.mouseDownPosition.Y) >
                                 SystemParameters.MinimumVerticalDragDistance)
                        {
                            // Inside a snap band, vertical motion beyond the system minimum drag
                            // distance starts a drag along the edge; smaller motion stays a click.
                            this.moveType = MoveType.DragVertical;
                            this.CaptureMouse();
                            this.locator.InUsePopupPresenter.HidePopup();
                        }
                    }

                    break;
                case MoveType.DragVertical:
                    if (!this.IsCursorInSnapArea(InUseBadgeSnapSide.Right, ownerRect, point) &&
                        !this.IsCursorInSnapArea(InUseBadgeSnapSide.Left, ownerRect, point))
                    {
                        if (SystemParameters.ClientAreaAnimation)
                        {
                            this.moveType = MoveType.AnimationSnapCursor;
                            this.AnimationSnapCursorStart();
                        }
                        else
                        {
                            this.moveType = MoveType.DragFull;
                            this.Top = point.Y - this.mouseDownPositionLocal.Y;
                            this.Left = point.X - this.mouseDownPositionLocal.X;
                        }

                        this.CaptureMouse();
                        this.locator.InUsePopupPresenter.HidePopup();
                        VisualStateManager.GoToElementState(this, "Flying", false);
                    }

                    break;
            }

            // AnimationSnapCursor has no case here because its clocks move the badge. In
            // AnimationSnapOwner and DragVertical only Top tracks the cursor, since Left is either
            // animated or fixed at an edge.
            switch (this.moveType)
            {
                case MoveType.AnimationSnapOwner:
                case MoveType.DragVertical:
                    this.Top = point.Y - this.mouseDownPositionLocal.Y;
                    break;
                case MoveType.DragFull:
                    this.Top = point.Y - this.mouseDownPositionLocal.Y;
                    // Entering either snap band while free snaps Left to that edge, animated or at
                    // once.
                    if (this.IsCursorInSnapArea(InUseBadgeSnapSide.Right, ownerRect, point))
                    {
                        if (SystemParameters.ClientAreaAnimation)
                        {
                            this.moveType = MoveType.AnimationSnapOwner;
                            this.AnimationSnapOwnerStart(InUseBadgeSnapSide.Right);
                        }
                        else
                        {
                            // Without animation the snap is immediate and the state goes
                            // straight to DragVertical.
                            this.moveType = MoveType.DragVertical;
                            this.Left = ownerRect.Right - this.Width;
                        }

                        this.locator.InUsePopupPresenter.HidePopup();
                        VisualStateManager.GoToElementState(this, "SnappedRight", false);
                    }
                    else if (this.IsCursorInSnapArea(InUseBadgeSnapSide.Left, ownerRect, point))
                    {
                        if (SystemParameters.ClientAreaAnimation)
                        {
                            this.moveType = MoveType.AnimationSnapOwner;
                            this.AnimationSnapOwnerStart(InUseBadgeSnapSide.Left);
                        }
                        else
                        {
                            this.moveType = MoveType.DragVertical;
                            this.Left = ownerRect.Left;
                        }

                        this.locator.InUsePopupPresenter.HidePopup();
                        VisualStateManager.GoToElementState(this, "SnappedLeft", false);
                    }
                    else
                    {
                        // Outside both bands the badge follows the cursor horizontally as well.
                        this.Left = point.X - this.mouseDownPositionLocal.X;
                    }

                    break;
            }
        }

        /// <summary>
        /// The window handle exists from this point, so the HwndSource is taken here and the
        /// keyboard source is enabled only now.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            this.hs = HwndSource.FromHwnd(this.wih.Handle);
            WindowInterop.SetActivatableState(hs, false);
            this.keyboardEventSource.Enable();
        }

        /// <summary>
        /// Starts the fly-to-cursor animation on both axes from the current Left and Top; the
        /// offsets passed are the negated grab offsets, the same ones DragFull subtracts from the
        /// cursor.
        /// </summary>
        private void AnimationSnapCursorStart()
        {
            CursorSnapAnimation leftAnimation = new CursorSnapAnimation(CursorSnapAnimationAxis.Horizontal, this.Left,
                this.hostWindowHandle,
                -this.mouseDownPositionLocal.X) { Duration = ANIMATION_DURATION };
            CursorSnapAnimation topAnimation = new CursorSnapAnimation(CursorSnapAnimationAxis.Vertical, this.Top,
                this.hostWindowHandle,
                -this.mouseDownPositionLocal.Y) { Duration = ANIMATION_DURATION };

            // The group's Completed event, handled by OnAnimationSnapCursorCompleted, moves the
            // drag to DragFull; the clocks applied below are created separately from the same two
            // animations.
            ClockGroup cg = new ParallelTimeline {
                Children = { leftAnimation, topAnimation }
            }.CreateClock();
            cg.Completed += new EventHandler(OnAnimationSnapCursorCompleted);
            this.animationSnapCursorClock = cg;

            this.ApplyAnimationClock(Window.LeftProperty, leftAnimation.CreateClock());
            this.ApplyAnimationClock(Window.TopProperty, topAnimation.CreateClock());
        }

        /// <summary>
        /// Slides Left to the chosen edge, and its completion leads to
        /// OnAnimationSnapOwnerCompleted; the badge hides if the owner area can't be read.
        /// </summary>
        private void AnimationSnapOwnerStart(InUseBadgeSnapSide side)
        {
            Rect ownerRect;
            if (!TryGetClientArea(this.hostWindowHandle, out ownerRect))
            {
                HideBadge();
                return;
            }

            double newLeft = 0;
            if (side == InUseBadgeSnapSide.Right)
            {
                newLeft = ownerRect.Right - this.Width;
            }
            else
            {
                newLeft = ownerRect.Left;
            }

            DoubleAnimationUsingKeyFrames da = new DoubleAnimationUsingKeyFrames {
                Duration = ANIMATION_DURATION,
                KeyFrames = { new LinearDoubleKeyFrame(newLeft) }
            };
            AnimationClock ac = da.CreateClock();
            ac.Completed += new EventHandler(OnAnimationSnapOwnerCompleted);
            this.animationSnapOwnerClock = ac;

            this.ApplyAnimationClock(Window.LeftProperty, ac);
        }

        /// <summary>
        /// Passing null removes the clocks from Left and Top, so both revert to their non-animated
        /// values; callers that need a given position set Left and Top right after.
        /// </summary>
        private void AnimationStop()
        {
            this.ApplyAnimationClock(Window.LeftProperty, null);
            this.ApplyAnimationClock(Window.TopProperty, null);
        }

        /// <summary>
        /// Tests for a point in the band around one owner edge: it reaches a quarter of the owner
        /// width to either side of the edge and one badge height above and below the owner. For an
        /// owner spanning x 0 to 800, the right band is x 600 to 1000 and the left band is x -200
        /// to 200.
        /// </summary>
        private bool IsCursorInSnapArea(InUseBadgeSnapSide side, Rect ownerRect, Point position)
        {
            double x = 0;
            if (side == InUseBadgeSnapSide.Right)
            {
                x = ownerRect.Right;
            }
            else
            {
                x = ownerRect.Left;
            }

            double width = ownerRect.Width / DRAG_START_HORISONTAL_RATIO;
            Rect range = new Rect(new Point(x - width, ownerRect.Top - this.Height),
                new Point(x + width, ownerRect.Bottom + this.Height));
            return range.Contains(position);
        }

        /// <summary>
        /// Runs when the fly-to-cursor group completes. It detaches itself, and if the drag is
        /// still active it removes the clocks, puts the badge under the cursor at the grab offset
        /// and switches to DragFull.
        /// </summary>
        private void OnAnimationSnapCursorCompleted(object sender, EventArgs e)
        {
            Clock sp = this.animationSnapCursorClock;
            if (sp != null)
            {
                sp.Completed -= new EventHandler(OnAnimationSnapCursorCompleted);
                this.animationSnapCursorClock = null;
            }

            // A drag ended by release or Escape during the animation has already settled the
            // badge, so nothing more is done.
            if (this.moveType == MoveType.None)
            {
                return;
            }

            Point point;
            if (!TryGetCursorPosition(this.hostWindowHandle, out point))
            {
                HideBadge();
                return;
            }

            this.AnimationStop();
            this.Top = point.Y - this.mouseDownPositionLocal.Y;
            this.Left = point.X - this.mouseDownPositionLocal.X;
            this.moveType = MoveType.DragFull;
        }

        /// <summary>
        /// Completes the slide to an edge. After detaching, it re-reads the cursor and owner area,
        /// pins Left to the edge whose band holds the cursor, and returns to DragVertical; if the
        /// cursor is in neither band, Left keeps its non-animated value.
        /// </summary>
        private void OnAnimationSnapOwnerCompleted(object sender, EventArgs e)
        {
            Clock sp = this.animationSnapOwnerClock;
            if (sp != null)
            {
                sp.Completed -= new EventHandler(this.OnAnimationSnapOwnerCompleted);
                this.animationSnapOwnerClock = null;
            }

            if (this.moveType == MoveType.None)
            {
                return;
            }

            Point point;
            if (!TryGetCursorPosition(this.hostWindowHandle, out point))
            {
                HideBadge();
                return;
            }

            this.AnimationStop();

            Rect ownerRect;
            if (!TryGetClientArea(this.hostWindowHandle, out ownerRect))
            {
                HideBadge();
                return;
            }

            if (this.IsCursorInSnapArea(InUseBadgeSnapSide.Right, ownerRect, point))
            {
                this.Left = ownerRect.Right - this.Width;
            }
            else if (this.IsCursorInSnapArea(InUseBadgeSnapSide.Left, ownerRect, point))
            {
                this.Left = ownerRect.Left;
            }

            this.moveType = MoveType.DragVertical;
        }

        /// <summary>
        /// Only a visible badge reacts. Escape on key up ends a drag exactly as a mouse release
        /// does, and it does nothing when no drag is in progress.
        /// </summary>
        private void OnKeyboardInputEvent(object sender, KeyboardInputEventArgs e)
        {
            if (this.Visibility != Visibility.Visible)
            {
                return;
            }

            if (e.Type == KeyboardInputType.KeyUp && e.Key == Key.Escape)
            {
                this.AnimationAbortDragStart();
            }
        }
    }
}
