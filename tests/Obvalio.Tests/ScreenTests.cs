extern alias obvalio;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvalio.Component.Cls;
using Obvalio.Component.UC;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Core.Protocol;
using Obvalio.SQLite;
using Xunit;
using Communication = obvalio::Obvalio.Service.Communication;

namespace Obvalio.Tests
{
    /// <summary>
    /// 004's screens as the program joins them: opened from its menu and used through their
    /// controls. The window is never shown, so each screen's Load is raised once, and the dialogs
    /// are answered as a user would.
    /// </summary>
    public class ScreenTests
    {
        static readonly HashSet<Control> Loaded = new HashSet<Control>();

        static TabControl Tabs => ProgramTests.Started.Value.Controls.OfType<TabControl>().Single();

        static ToolStripItem[] MenuItems => ProgramTests.Started.Value.Controls.OfType<MenuStrip>().Single()
            .Items.OfType<ToolStripMenuItem>().Single(m => m.Name == "MainMenu_Menu").DropDownItems.Cast<ToolStripItem>().ToArray();

        static T Open<T>() where T : UserControl
        {
            MenuItems.Single(i => (string)i.Tag == typeof(T).FullName).PerformClick();
            T view = (T)Tabs.SelectedTab.Controls[0];
            if (Loaded.Add(view))
                typeof(UserControl).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { EventArgs.Empty });
            return view;
        }

        static T Find<T>(Control view, string name) where T : Control
        {
            return (T)view.Controls.Find(name, true).Single();
        }

        static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }


        [Fact]
        public void EachScreensMenuItemAndToolButtonOpenOneTab()
        {
            Assert.Equal(new[] { typeof(UC_CommunicationLog).FullName, typeof(UC_SequenceConfig).FullName }, MenuItems.Select(i => (string)i.Tag));
            Assert.Equal(new[] { "CommunicationDialogue", "SequenceManage" }, MenuItems.Select(i => i.Text));
            foreach (ToolStripItem item in MenuItems)
            {
                item.PerformClick();
                TabPage page = Tabs.SelectedTab;
                Assert.Equal(item.Tag, page.Controls[0].GetType().FullName);
                Tabs.SelectedIndex = 1 - Tabs.SelectedIndex;
                HelperMainUI.Single.mainToolsBar.Items.Cast<ToolStripItem>().Single(b => b.Tag == item.Tag).PerformClick();
                Assert.Same(page, Tabs.SelectedTab);
            }
            Assert.Equal(new[] { "通讯日志", "SequenceManage" }, Tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
        }
    }
}
