using Obvalio.Core;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Obvalio
{
    /// <summary>
    /// The serial side of the main window (ShineBus): the Device on the port and baud rate of
    /// the settings, handed to the views whose constructors take it, the menu items of its screens,
    /// and the key of the shown view, the only one whose replies the views handle.
    /// </summary>
    public partial class FrmMain
    {
        public Device SerialDevice { get; private set; }

        /// <summary>
        /// Creates the Device (the port opens on the first request), the menu items of the
        /// parameter, fault record, dry contact, BDC (Monitor) and SYN (OffGrid) pages and of the
        /// serial configuration in the system menu, and follows the shown tab.
        /// </summary>
        public void OpenSerialDevice()
        {
            CommonHelper.BoudRate = SystemSetting.Default.BoudRate;
            SerialDevice = Device.CreateInstance(SystemSetting.Default.SerialPort, CommonHelper.BoudRate, 8, StopBits.One);
            // The configured slave address is what the screens send to, the parameter page through
            // the Device's.
            CommonHelper.OnChangeAddr += address => SerialDevice.Add = address;
            AddMenu("MainMenu_Menu", "系统菜单");
            AddMenuItem("MainMenu_Menu", PubLangSer.Lang(Langs.Para), typeof(UC_Para).FullName);
            AddMenuItem("MainMenu_Menu", PubLangSer.Lang(Langs.Fault), typeof(UC_FaultRecord).FullName);
            AddMenuItem("MainMenu_Menu", PubLangSer.Lang(Langs.DryContact), typeof(UC_DryContactFunction).FullName);
            AddMenuItem("MainMenu_Menu", PubLangSer.Lang(Langs.Monitor), typeof(UC_BDCInfo).FullName);
            AddMenuItem("MainMenu_Menu", PubLangSer.Lang(Langs.OffGrid), typeof(UC_SYNInfo).FullName);
            ToolStripItem config = ((ToolStripMenuItem)menuStrip.Items["MainMenu_Menu"]).DropDownItems.Add(PubLangSer.Lang(Langs.Setting));
            config.Click += (sender, e) =>
            {
                using (FrmSerialPortConfig frm = new FrmSerialPortConfig())
                {
                    frm.OnChangeConfig = (period, address) => CommonHelper.Address = address;
                    frm.ShowDialog();
                }
            };
            tabViews.SelectedIndexChanged += (sender, e) => ShowViewKey();
            // The page left stops polling the device (SetStop(false) of the BDC and SYN pages):
            // its replies would mix with the shown page's.
            tabViews.Deselected += (sender, e) =>
            {
                Control view = e.TabPage?.Controls[0];
                view?.GetType().GetMethod("SetStop")?.Invoke(view, new object[] { false });
            };
        }

        /// <summary>
        /// A view of the type, through its parameterless constructor or else its first one, given
        /// the serial Device, this window (where its messages show), and 0 for a number: the count
        /// of UC_ScottPlot's channels, which no caller or setting names and nothing feeds; it shows
        /// the channels of the history files it opens.
        /// </summary>
        private Control CreateView(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes) ?? type.GetConstructors().First();
            return (Control)constructor.Invoke(constructor.GetParameters().Select(p => p.ParameterType == typeof(Device) ? SerialDevice : p.ParameterType == typeof(int) ? 0 : (object)this).ToArray());
        }

        /// <summary>
        /// The shown view's key goes into both registries the views compare with: its public
        /// thisKeyName, or else its type's name.
        /// </summary>
        private void ShowViewKey()
        {
            Control view = tabViews.SelectedTab?.Controls[0];
            PubBDC.KeyUI = CommonHelper.KeyUI = view == null ? "" : view.GetType().GetField("thisKeyName")?.GetValue(view) as string ?? view.GetType().Name;
        }
    }
}
