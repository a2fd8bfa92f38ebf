using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.Interface;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Obvalio
{
    /// <summary>
    /// 主窗体: the host the parts reach through IApplication. Menus and tool buttons open views
    /// (named by their type's full name) in tabs; the status bar shows the devices online.
    /// </summary>
    public partial class FrmMain : Form, IApplication
    {
        public FrmMain()
        {
            InitializeComponent();
        }

        public bool IsCloseed { get; set; }

        public object MainWin => this;

        public object MainWinToolBar => toolBar;

        public object MainWinExperStateBar => experStateBar;

        public object MainWinStatusBar => statusBar;

        public void AddMenu(string name, string title)
        {
            if (!menuStrip.Items.ContainsKey(name))
            {
                menuStrip.Items.Add(new ToolStripMenuItem(title) { Name = name });
            }
        }

        public void AddMenuItem(string menuName, string title, string typefullname)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)menuStrip.Items[menuName];
            ToolStripItem item = menu.DropDownItems.Add(title);
            item.Tag = typefullname;
            item.Click += (sender, e) => OnShowMenu(typefullname, typefullname, true);
        }

        /// <summary>
        /// Runs the action on the window's thread and returns when it is done. Before the window
        /// has a handle there is no such thread yet, and it runs on the caller's.
        /// </summary>
        public void OnUpdateUI(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        public void AddCommunicationLog(string sql)
        {
            IOC.Default.GetInstance<ICommunicationLog>()?.AddSQL(sql);
        }

        /// <summary>
        /// The tab named controlname, holding the view of the type typefullname from any loaded
        /// assembly (created the first time); isShow selects it. Null when no such type is loaded.
        /// </summary>
        public object OnShowMenu(string typefullname, string controlname, bool isShow)
        {
            TabPage page = tabViews.TabPages[controlname];
            if (page == null)
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typefullname)).FirstOrDefault(t => t != null);
                if (type == null)
                {
                    return null;
                }
                Control view = CreateView(type);
                view.Dock = DockStyle.Fill;
                // A view that is no IView is titled by its menu item.
                string title = menuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).FirstOrDefault(i => (string)i.Tag == typefullname)?.Text;
                page = new TabPage((view as IView)?.ViewTitle ?? title ?? view.Text) { Name = controlname };
                page.Controls.Add(view);
                tabViews.TabPages.Add(page);
            }
            if (isShow)
            {
                tabViews.SelectedTab = page;
                // Mono raises no SelectedIndexChanged before the window has a handle.
                ShowViewKey();
            }
            return page;
        }

        public void ShowDockPaneItem(string typefullname, string controlname, bool isshow = false, int start = 0, int index = 0)
        {
            OnShowMenu(typefullname, controlname, isshow);
        }

        public void ShowDock(string typefullname, string controlname, bool isshow = false)
        {
            OnShowMenu(typefullname, controlname, isshow);
        }

        private void timerOnline_Tick(object sender, EventArgs e)
        {
            var devices = IOC.Default.GetInstance<IOnlineDriveInfoList>()?.OnlineDevices;
            lbl_Online.Text = devices == null || devices.Count == 0 ? PubLangSer.Lang(Langs.NoDevice)
                : string.Join("    ", devices.Select(d => $"{d.Key} {d.Model} {PubLangSer.Lang(d.IsOnline ? Langs.OnLine : Langs.OffLine)}"));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            IsCloseed = true;
            base.OnFormClosed(e);
        }
    }
}
