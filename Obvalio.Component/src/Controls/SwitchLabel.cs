using DuiHelpers;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obvalio.Component.Controls
{
    /// <summary>
    /// 开关Label
    /// </summary>    
    public class SwitchLabel : Label
    {
        /// <summary>
        /// 开关状态变更方法 
        /// </summary>
        public Func<object, bool, bool> ActionSwitchChange;

        /// <summary>
        /// 是否允许点击切换状态
        /// </summary>
        private bool _IsClickEnable = true;

        /// <summary>
        /// 点击启用定时器与回调函数
        /// </summary>
        private Timer timer = null;
        private int count = 5;

        /// <summary>
        /// 之前的状态
        /// </summary>
        private bool oldisTrue = false;

        /// <summary>
        /// 当前状态，以输入为准
        /// </summary>
        private bool isTrue = false;

        private bool isMouseDown = false;
        /// <summary>
        /// 构造方法
        /// </summary>
        public SwitchLabel(bool isClickEnable = true)
        {
            this.IsClickEnable = isClickEnable; //设置是否允许点击切换状态
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public SwitchLabel()
        {
            this.IsClickEnable = true; //设置是否允许点击切换状态
        }


        /// <summary>
        /// 是否允许点击切换状态
        /// </summary>
        public bool IsClickEnable
        {
            get { return _IsClickEnable; }
            // Handlers are removed before being added, so setting true repeatedly keeps a single
            // subscription.
            set
            {
                _IsClickEnable = value;
                if (_IsClickEnable)
                {
                    this.MouseEnter -= SwitchLabel_MouseEnter;
                    this.Click -= SwitchLabel_Click;
                    this.MouseEnter += SwitchLabel_MouseEnter;
                    this.Click += SwitchLabel_Click;
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    this.MouseEnter -= SwitchLabel_MouseEnter;
                    this.Click -= SwitchLabel_Click;
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// 开关点击事件
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="e">参数</param>
        private void SwitchLabel_Click(object sender, EventArgs e)
        {
            try
            {
                isMouseDown = true;
                // Disabling the label blocks further clicks until the timer unlocks it, so only
                // one switch request is pending at a time.
                this.Enabled = false;
                this.ChangeBackColor(); //点击时把背景色设置为浅色
                // Sets the wait cursor on the first open form; this throws if no form is open, and
                // the catch logs it and unlocks the label.
                Application.OpenForms[0].Cursor = Cursors.WaitCursor;
                // The timer is created once and reused for later clicks, so Tick is subscribed
                // only once.
                if (this.timer == null)
                {
                    this.timer = new Timer();
                    this.timer.Interval = 1_000;
                    this.timer.Tick += this.Timer_Tick;
                }
                // Snapshot taken before the callback so a state change reported during the
                // callback still counts as a change.
                oldisTrue = isTrue;
                count = 5;
                // The callback gets the current state, not the requested one. Its return value is
                // ignored; success is judged only by a later change to IsTrue.
                ActionSwitchChange?.Invoke(this, isTrue); //先修改硬件状态
                timer.Start(); //设置进行等待
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                isMouseDown = false;
                this.Enabled = true;
                this.ChangeBackColor();
                if (Application.OpenForms.Count > 0)
                    Application.OpenForms[0].Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 计时器到时触发事件
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="e">参数</param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Unlocks when IsTrue differs from the state captured at click time, or when count
                // runs out. With count reset to 5 and a 1 s interval, the wait is about six ticks
                // at most: count goes 5,4,3,2,1,0 and the tick that sees 0 unlocks.
                if (oldisTrue != this.IsTrue || count <= 0)
                {
                    oldisTrue = this.IsTrue;
                    timer.Stop();
                    isMouseDown = false;
                    this.ChangeBackColor();
                    this.Enabled = true;
                    Application.OpenForms[0].Cursor = Cursors.Default;
                }
                count--;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        /// <param name="sender">调用者</param>
        /// <param name="e">参数</param>
        private void SwitchLabel_MouseEnter(object sender, EventArgs e)
        {
            this.ChangeBackColor();
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        public bool IsTrue
        {
            get { return isTrue; }
            set
            {
                isTrue = value;
                this.ChangeBackColor();
            }
        }

        /// <summary>
        /// 改变背景色
        /// </summary>
        private void ChangeBackColor()
        {
            // Pale colours mark the locked or pressed state; dark colours mark idle and clickable.
            if (this.IsTrue)
            {
                if (this.Enabled && !isMouseDown)
                    this.BackColor = Color.LimeGreen; //如果是启用状态并且未按下，设置背景色为深色
                else this.BackColor = Color.LightGreen; //如果是不可用状态，设置背景色为浅色
            }
            else
            {
                if (this.Enabled && !isMouseDown)
                    this.BackColor = Color.Gray; //如果是启用状态并且未按下，设置背景色为深色
                else this.BackColor = Color.LightGray; //如果是不可用状态，设置背景色为浅色
            }
        }
    }
}
