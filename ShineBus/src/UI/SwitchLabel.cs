/*
 * A clickable label that shows a two-state switch by its colour and, on a click, passes the
 * current state to a callback and then locks itself until the state changes or a countdown runs
 * out. A click disables the label and puts the wait cursor on the first open form. It then stores
 * IsTrue in oldisTrue, invokes ActionSwitchChange and starts a one-second timer. Each tick
 * compares IsTrue with that stored value. Assigning IsTrue, from the callback or elsewhere, ends
 * the wait at the next tick. ChangeBackColor repaints from IsTrue, Enabled and isMouseDown after
 * each of these steps.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// 带开关值
    /// </summary>
    public class SwitchLabel : Label
    {
        private bool _IsClickEnable = true;
        /// <summary>
        /// 设置开关isTrue改变回调函数
        /// </summary>
        public Func<object, bool, bool> ActionSwitchChange;

        /// <summary>
        /// 带点击事件的
        /// </summary>
        /// <param name="isClickEnable"></param>
        public SwitchLabel(bool isClickEnable = true)
        {
            IsClickEnable = isClickEnable;
        }
        /// <summary>
        /// 普通，无事件的
        /// </summary>
        public SwitchLabel() { }
        private System.Windows.Forms.Timer timer = null;
        /// <summary>
        /// Ticks left before the label unlocks without a state change; each click resets it to 5.
        /// </summary>
        private int count = 5;
        /// <summary>
        /// State captured at the click; a tick that sees IsTrue differ from it ends the wait.
        /// </summary>
        private bool oldisTrue = false;
        /// <summary>
        /// 是否启用当前控件的点击事件
        /// </summary>
        public bool IsClickEnable
        {
            get { return _IsClickEnable; }
            // Handlers are detached before being attached, so repeated true assignments leave a
            // single subscription.
            set
            {
                _IsClickEnable = value;
                if (_IsClickEnable)
                {
                    MouseEnter -= SwitchLabel_MouseEnter;
                    Click -= SwitchLabel_Click;
                    MouseEnter += SwitchLabel_MouseEnter;
                    Click += SwitchLabel_Click;
                    Cursor = Cursors.Hand;
                }
                else
                {
                    MouseEnter -= SwitchLabel_MouseEnter;
                    Click -= SwitchLabel_Click;
                    Cursor = Cursors.Arrow;
                }
            }
        }

        private void SwitchLabel_Click(object sender, EventArgs e)
        {
            try
            {
                // While isMouseDown is set and Enabled is false, ChangeBackColor picks the light
                // shade of the current state.
                isMouseDown = true;
                Enabled = false;
                ChangeBackColor();
                // OpenForms[0] throws when no form is open, and the catch then undoes the lock.
                Application.OpenForms[0].Cursor = Cursors.WaitCursor;
                // The timer is created on the first click and reused afterwards.
                if (timer == null)
                {
                    timer = new System.Windows.Forms.Timer();
                    timer.Interval = 1000;
                    timer.Tick += Timer_Tick;
                }
                oldisTrue = isTrue;
                // If the callback throws, the timer is not started and the catch re-enables the
                // label.
                ActionSwitchChange?.Invoke(this, isTrue);

                // Example: ticks see count 5, 4, 3, 2 and 1 and decrement it, and the sixth tick
                // sees 0 and unlocks, about six seconds after the click, unless IsTrue changed
                // earlier.
                count = 5;
                timer.Start();
            }
            catch (Exception)
            {
                isMouseDown = false;
                Enabled = true;
                ChangeBackColor();
                if (Application.OpenForms.Count > 0)
                    Application.OpenForms[0].Cursor = Cursors.Default;
            }
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (oldisTrue != IsTrue || (count <= 0))
                {
                    oldisTrue = IsTrue;
                    timer.Stop();
                    isMouseDown = false;
                    ChangeBackColor();
                    Enabled = true;
                    Application.OpenForms[0].Cursor = Cursors.Default;
                }
                // This also runs on the unlocking tick, leaving count below zero until the next
                // click resets it.
                count--;
            }
            catch (Exception) { }
        }
        private bool isTrue = false;
        bool isMouseDown = false;
        /// <summary>
        /// 开关是true是绿色
        /// </summary>
        private void SwitchLabel_MouseEnter(object sender, EventArgs e)
        {
            ChangeBackColor();
        }
        public bool IsTrue
        {
            get { return isTrue; }
            // The repaint happens at once, so the new colour shows while the label is still
            // locked.
            set { isTrue = value; ChangeBackColor(); }
        }

        /// <summary>
        /// LimeGreen and Gray mark an idle on and off state; LightGreen and LightGray mark a
        /// disabled or waiting label.
        /// </summary>
        private void ChangeBackColor()
        {
            if (IsTrue)
            {
                if (Enabled && !isMouseDown)
                    BackColor = Color.LimeGreen;
                else
                    BackColor = Color.LightGreen;
            }
            else
            {
                if (Enabled && !isMouseDown)
                    BackColor = Color.Gray;
                else
                    BackColor = Color.LightGray;
            }
        }

    }
}
