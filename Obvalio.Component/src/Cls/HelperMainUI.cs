/*
 * Holds the main window's toolbar, experiment-state strip and status bar, taken from the
 * IApplication resolved by IOC, and adds menu items, toolbar buttons and state labels to them.
 * Init must run first: the other methods read the fields it fills, and CreateLable goes through
 * the shared Single instance. Toolbar button clicks are all routed through one private handler to
 * the public MainToolsButton_Click delegate. SwitchColor then shades state labels by a byte range.
 */
using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.Interface;
using System;
using System.Windows.Forms;

namespace Obvalio.Component.Cls
{
    public class HelperMainUI
    {
        public IApplication application;

        /// <summary>
        /// Shared instance; CreateLable adds its labels through this instance's tool_ExperState
        /// rather than through the one it is called on.
        /// </summary>
        public static HelperMainUI Single = new HelperMainUI();

        #region 属性/字段
        public ToolStrip mainToolsBar;
        public ToolStrip tool_ExperState;
        public StatusStrip statusBar;
        /// <summary>
        /// Caller-supplied handler; the sender it receives is the clicked button, whose Tag holds
        /// the type name given when the button was added.
        /// </summary>
        public EventHandler MainToolsButton_Click;
        #endregion

        #region 函数
        /// <summary>
        /// If IOC returns no application, every field stays null, so AddToolsButton returns null
        /// and AddMenuItemAndToolsButton throws on the null application.
        /// </summary>
        public void Init()
        {
            var menuname = "MainMenu_Menu";
            application = IOC.Default.GetInstance<IApplication>();
            if (application != null)
            {
                mainToolsBar = application.MainWinToolBar as ToolStrip;
                mainToolsBar.Visible = true;
                tool_ExperState = application.MainWinExperStateBar as ToolStrip;
                tool_ExperState.Visible = true;
                statusBar = application.MainWinStatusBar as StatusStrip;
                application.AddMenu(menuname, "系统菜单");
            }
        }

        /// <summary>
        /// The title is localized once and used for both the menu item and the button, and the same
        /// type name links the two.
        /// </summary>
        public ToolStripButton AddMenuItemAndToolsButton(string menuName, Langs titlelangs, string typefullname, System.Drawing.Bitmap bitmap)
        {
            string title = PubLangSer.Lang(titlelangs);
            application.AddMenuItem(menuName, title, typefullname);
            return AddToolsButton("tolbtn_" + titlelangs.ToString(), title, typefullname, bitmap);
        }

        /// <summary>
        /// Returns null without adding anything when Init has not set the toolbar.
        /// </summary>
        public ToolStripButton AddToolsButton(string btnname, string title, string typefullname, System.Drawing.Bitmap bitmap)
        {
            if (mainToolsBar != null)
            {
                ToolStripButton btn = new ToolStripButton()
                {
                    Text = title,
                    Tag = typefullname,
                    Image = bitmap,
                    AutoSize = false,
                    TextImageRelation = TextImageRelation.ImageAboveText
                };

                if (PubLangSer.Language == "CN")
                {
                    btn.Size = new System.Drawing.Size(120, 64);
                }
                else
                {
                    btn.Size = new System.Drawing.Size(120, 64);
                }
                btn.Click += Button_Click;
                mainToolsBar.Items.Add(btn);
                return btn;
            }
            else return null;
        }


        private void Button_Click(object sender, EventArgs e)
        {
            if (MainToolsButton_Click != null)
            {
                MainToolsButton_Click.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Shades the label only while statevalue is in the half-open range from start to end. With
        /// start 2 and end 5, a value of 3 gives Gray when colorSwitch is false and LightGray when
        /// true; a value of 5 always gives LightGray. Errors, such as a null label, are logged
        /// instead of thrown.
        /// </summary>
        public void SwitchColor(bool colorSwitch, ToolStripLabel label, byte statevalue, byte start, byte end)
        {
            try
            {
                if (statevalue >= start && statevalue < end)
                {
                    //切换颜色
                    if (colorSwitch)
                    {
                        label.BackColor = System.Drawing.Color.LightGray;
                    }
                    else
                    {
                        label.BackColor = System.Drawing.Color.Gray;
                    }
                }
                else
                {
                    label.BackColor = System.Drawing.Color.LightGray;
                }
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }
        }

        /// <summary>
        /// Takes the label by ref so the caller's variable receives the new label; if the label
        /// already exists, nothing changes and the title is ignored.
        /// </summary>
        public void CreateLable(ref ToolStripLabel label, string title)
        {
            if (label == null)
            {
                label = new ToolStripLabel();
                label.AutoSize = false;
                label.DisplayStyle = ToolStripItemDisplayStyle.Text;
                label.Margin = new System.Windows.Forms.Padding(3);
                label.Size = new System.Drawing.Size(114, 26);
                label.Text = title;
                HelperMainUI.Single.tool_ExperState.Items.Add(label);
            }

        }

        /// <summary>
        /// Returns the control's first child only when it is a UserControl, otherwise null.
        /// </summary>
        public UserControl GetMenuOpenUC(object obj)
        {
            System.Windows.Forms.Control menu = obj as Control;
            if (menu != null && menu.Controls.Count > 0)
            {
                UserControl mcontrol = menu.Controls[0] as UserControl;
                return mcontrol;
            }
            else return null;
        }
        #endregion

    }
}
