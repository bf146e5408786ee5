/*
 * Turns raw WPF mouse events on one element into callbacks for clicks, double clicks, drag moves,
 * wheel steps and tool tips. Each button has a ButtonState, indexed by its MouseButton value. When
 * double clicks are enabled, a press marks its button as waiting and starts a timer. A second
 * press nearby then raises a double click, while the timer tick turns pending presses into single
 * clicks. Otherwise a click is raised on release, unless the move button was dragged. A separate
 * timer opens a tool tip after 2.5 seconds without mouse movement.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace Calririx.CoordinateSystem2D
{
    internal class MouseObserver
    {
        class ButtonState
        {
            public bool waitingForSecond;
            public MouseButtonState isPressed;
            public Point startPoint;
            public bool moving;
        }

        /// <summary>
        /// Five entries cover every MouseButton value, so (int)button is a valid index and
        /// StopDoubleClicks can cast the index back to a button.
        /// </summary>
        ButtonState[] buttons = new ButtonState[5];
        FrameworkElement element;
        DispatcherTimer tmrDoubleClick = new DispatcherTimer();
        DispatcherTimer tmrToolTip = new DispatcherTimer();
        MouseButton moveButton;
        bool doubleClickEnabled;
        Point lastPoint;
        /// <summary>
        /// Milliseconds, taken from the system setting, or 500 if the query throws.
        /// </summary>
        uint doubleClickInterval;
        bool toolTipVisible;
        bool mouseIn;
        Point currentPosition;
        /// <summary>
        /// Win32 call that returns the system double-click time in milliseconds.
        /// </summary>
        [DllImport("user32.dll")]
        static extern uint GetDoubleClickTime();
        internal MouseObserver(FrameworkElement mouseObserverElement, bool waitForDoubleClick, MouseButton moveButton)
        {
            this.element = mouseObserverElement;
            this.element.MouseDown += new MouseButtonEventHandler(element_MouseDown);
            this.element.MouseUp += new MouseButtonEventHandler(element_MouseUp);
            this.element.MouseMove += new MouseEventHandler(element_MouseMove);
            this.element.MouseEnter += new MouseEventHandler(element_MouseEnter);
            this.element.MouseLeave += new MouseEventHandler(element_MouseLeave);
            this.element.MouseWheel += new MouseWheelEventHandler(element_MouseWheel);
            // Stops the tool-tip timer when the element is unloaded so that it stops ticking.
            this.element.Unloaded += delegate { this.tmrToolTip.Stop(); };
            this.moveButton = moveButton;
            this.doubleClickEnabled = waitForDoubleClick;
            this.PrepareToolTipTimer();
            if (doubleClickEnabled)
            {
                if (!FindOutDoubleClickInterval()) doubleClickInterval = 500;
                tmrDoubleClick.Interval = TimeSpan.FromMilliseconds(doubleClickInterval);
                tmrDoubleClick.Tick += new EventHandler(tmr_Tick);
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new ButtonState();
            }
        }
        /// <summary>
        /// Stops the timer so it ticks once per wait, then reports every pending first press as a
        /// single click.
        /// </summary>
        void tmr_Tick(object sender, EventArgs e)
        {
            tmrDoubleClick.Stop();
            StopDoubleClicks();
        }
        void StartTimer()
        {
            tmrDoubleClick.Start();
        }
        /// <summary>
        /// A pending press becomes a single click at its original press point, not at the current
        /// pointer position.
        /// </summary>
        void StopDoubleClicks()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].waitingForSecond) OnClick((MouseButton)i, buttons[i].startPoint);
                buttons[i].waitingForSecond = false;
            }
        }
        bool FindOutDoubleClickInterval()
        {
            try
            {
                doubleClickInterval = GetDoubleClickTime();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        internal bool WaitForDoubleClick { get { return doubleClickEnabled; } }

        internal delegate void MouseWheelHandler(Point position, double stepsCount);
        internal delegate void MoveHandler(Vector move);
        internal delegate void OpenToolTipHandler(Point position);

        #region tool tips
        /// <summary>
        /// The countdown starts at construction, and every mouse move restarts it.
        /// </summary>
        void PrepareToolTipTimer()
        {
            this.tmrToolTip.Interval = TimeSpan.FromSeconds(2.5);
            this.tmrToolTip.Start();
            this.tmrToolTip.Tick += new EventHandler(tmrToolTip_Tick);
        }
        /// <summary>
        /// Acts only while the pointer is inside and a handler is set. Stopping the timer keeps the
        /// tip from reopening until the next move restarts it; otherwise the timer keeps ticking
        /// every 2.5 s.
        /// </summary>
        void tmrToolTip_Tick(object sender, EventArgs e)
        {
            if (ToolTipOpen != null && mouseIn)
            {
                toolTipVisible = true;
                this.tmrToolTip.Stop();
                ToolTipOpen(Mouse.GetPosition(element));
            }
        }
        /// <summary>
        /// Calling Stop and then Start restarts the full 2.5 s interval.
        /// </summary>
        void ResetToolTip()
        {
            if (toolTipVisible)
            {
                if (ToolTipClose != null)
                    ToolTipClose();
                toolTipVisible = false;
            }
            this.tmrToolTip.Stop();
            this.tmrToolTip.Start();
        }
        #endregion
        #region events
        void element_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // 120 is one standard wheel notch, so a Delta of 240 reports 2 steps and a Delta of
            // -120 reports -1.
            this.OnMouseWheel(e.GetPosition(this.element), e.Delta / 120.0);
        }
        void element_MouseEnter(object sender, MouseEventArgs e)
        {
            // Releases that happen outside the element are not seen here, so all buttons are
            // treated as released when the pointer enters.
            mouseIn = true;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].isPressed = MouseButtonState.Released;
            }
        }
        void element_MouseMove(object sender, MouseEventArgs e)
        {
            ResetToolTip();
            // Only the configured move button drives dragging.
            ButtonState state = buttons[(int)moveButton];
            Point pos = e.GetPosition(element);
            if (state.isPressed == MouseButtonState.Pressed)
            {
                // Leaving the 4-unit radius marks a drag. With double clicks disabled, the release
                // then raises no click, and a pending double-click wait is dropped without a
                // single click.
                if (!this.IsNear(pos, state.startPoint))
                {
                    state.moving = true;
                    state.waitingForSecond = false;
                }
                // Deltas are reported on every move while the button is pressed, even inside the
                // radius; for example, lastPoint (10, 10) and pos (13, 14) give (3, 4).
                OnMove(pos - lastPoint);
            }
            // Updated even with no button pressed, so the first drag delta is measured from the
            // previous move event.
            lastPoint = pos;
            currentPosition = pos;
        }
        void element_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseIn = false;
        }
        void element_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var button = buttons[(int)(e.ChangedButton)];
            button.isPressed = MouseButtonState.Released;
            // With double clicks enabled, nothing is raised on release; the timer or the next
            // press decides. moving is only ever set for the move button, so other buttons always
            // click here.
            if (!doubleClickEnabled && !button.moving)
                OnClick(e.ChangedButton, e.GetPosition(element));
        }
        void element_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(element);
            var button = buttons[(int)(e.ChangedButton)];
            button.isPressed = MouseButtonState.Pressed;
            button.moving = false;
            // A second press within 4 units while waiting is a double click. The timer is not
            // restarted, so its later tick finds nothing pending for this button.
            if (button.waitingForSecond && IsNear(button.startPoint, pos))
            {
                button.waitingForSecond = false;
                OnDoubleClick(e.ChangedButton, pos);
                return;
            }
            // Any other press first flushes the pending presses of all buttons as single clicks,
            // and then this press starts a new wait.
            StopDoubleClicks();
            button.startPoint = e.GetPosition(element);
            if (doubleClickEnabled)
            {
                button.waitingForSecond = true;
                StartTimer();
            }
        }
        /// <summary>
        /// Tests whether the Euclidean distance is under 4. For example, (0, 0) to (3, 2) is about
        /// 3.6 and counts as near, while (0, 0) to (4, 0) is exactly 4 and does not.
        /// </summary>
        bool IsNear(Point lastPoint, Point position)
        {
            return (position - lastPoint).Length < 4;
        }
        #endregion
        #region public properties
        internal MouseButton MoveButton { get { return this.moveButton; } }

        /// <summary>
        /// Click and DoubleClick fire for every button; the per-button handlers fire after them,
        /// for Left, Right and Middle only.
        /// </summary>
        internal MouseClickHandler Click { get; set; }
        internal MouseClickHandler DoubleClick { get; set; }

        internal MouseClickHandler ClickLeft { get; set; }
        internal MouseClickHandler DoubleClickLeft { get; set; }
        internal MouseClickHandler ClickRight { get; set; }
        internal MouseClickHandler DoubleClickRight { get; set; }
        internal MouseClickHandler ClickMiddle { get; set; }
        internal MouseClickHandler DoubleClickMiddle { get; set; }

        /// <summary>
        /// Receives the pointer delta while the move button is held.
        /// </summary>
        internal MoveHandler Move { get; set; }
        internal MouseWheelHandler MouseWheel { get; set; }

        internal OpenToolTipHandler ToolTipOpen { get; set; }
        internal Action ToolTipClose { get; set; }
        #endregion

        #region event invokers
        void OnDoubleClick(MouseButton mouseButton, Point point)
        {
            if (DoubleClick != null)
                DoubleClick(mouseButton, point);

            if (mouseButton == MouseButton.Left && DoubleClickLeft != null)
                DoubleClickLeft(mouseButton, point);
            if (mouseButton == MouseButton.Right && DoubleClickRight != null)
                DoubleClickRight(mouseButton, point);
            if (mouseButton == MouseButton.Middle && DoubleClickMiddle != null)
                DoubleClickMiddle(mouseButton, point);

        }
        protected void OnMove(Vector move)
        {
            if (this.Move != null)
                this.Move(move);
        }
        void OnClick(MouseButton mouseButton, Point point)
        {
            if (Click != null)
                Click(mouseButton, point);

            if (mouseButton == MouseButton.Left && ClickLeft != null)
                ClickLeft(mouseButton, point);
            if (mouseButton == MouseButton.Right && ClickRight != null)
                ClickRight(mouseButton, point);
            if (mouseButton == MouseButton.Middle && ClickMiddle != null)
                ClickMiddle(mouseButton, point);
        }
        void OnMouseWheel(Point position, double stepsCount)
        {
            if (MouseWheel != null)
                MouseWheel(position, stepsCount);
        }
        #endregion
    }
}
