using DuiHelpers;
using Obvalio.Component.Chromatogram;
using Obvalio.Component.Cls;
using Obvalio.Component.UC;
using Obvalio.Core;
using Obvalio.Core.Base;
using Obvalio.Core.DataModel;
using Obvalio.Core.Interface;
using Obvalio.Service;
using Obvalio.SQLite;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Obvalio
{
    public static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(Start());
        }

        /// <summary>
        /// The start, up to the message loop: the main window as IApplication, the services, the
        /// settings, and each configured module's communication. Service.ProgramDir is the exe's
        /// folder from the start.
        /// </summary>
        public static FrmMain Start()
        {
            IOC.Default.Register<IApplication, FrmMain>();
            // Built here, on the thread that runs its message loop.
            FrmMain frmMain = (FrmMain)IOC.Default.GetInstance<IApplication>();

            IOC.Default.Register<ICommunicationLog, CommunicationLog>();
            IService_Plugin plugin = new IService_Plugin();
            plugin.RegisterService();
            plugin.Init();

            LoadSystemSetting(Core.Service.ProgramDir + @"\Config\SystemSetting.ini");

            // One communication per module, each listening on its own LocalIP:LocalPort.
            foreach (string name in SystemSetting.Default.Modules.Split(','))
            {
                if (Enum.TryParse(name, out ModulesType moduleType))
                {
                    ICommunication communication = new Communication()
                    {
                        LocalIP = (string)Setting(moduleType + "LocalIP"),
                        LocalPort = (int)Setting(moduleType + "LocalPort"),
                    };
                    communication.Start(moduleType);
                    lock (Core.Service.DicCommunication)
                    {
                        Core.Service.DicCommunication[moduleType] = communication;
                    }
                }
            }
            Core.Service.IsServiceInited = true;
            IOC.Default.GetInstance<ICommunicationDialogue>().Init();
            // Then the serial device of the settings, for the screens that take it.
            frmMain.OpenSerialDevice();

            // 004's screens: a menu item and a tool button each (blank placeholder images); a
            // button opens the same tab as its menu item.
            HelperMainUI.Single.Init();
            HelperMainUI.Single.MainToolsButton_Click = (sender, e) => frmMain.OnShowMenu((string)((ToolStripItem)sender).Tag, (string)((ToolStripItem)sender).Tag, true);
            HelperMainUI.Single.AddMenuItemAndToolsButton("MainMenu_Menu", Langs.CommunicationDialogue, typeof(UC_CommunicationLog).FullName, new Bitmap(32, 32));
            HelperMainUI.Single.AddMenuItemAndToolsButton("MainMenu_Menu", Langs.SequenceManage, typeof(UC_SequenceConfig).FullName, new Bitmap(32, 32));
            HelperMainUI.Single.AddMenuItemAndToolsButton("MainMenu_Menu", Langs.RealTimeIntegral, typeof(UC_Integral).FullName, new Bitmap(32, 32));
            HelperMainUI.Single.AddMenuItemAndToolsButton("MainMenu_Menu", Langs.Chromatogram, typeof(UC_ComponentTree).FullName, new Bitmap(32, 32));
            HelperMainUI.Single.AddMenuItemAndToolsButton("MainMenu_Menu", Langs.HistoryData, typeof(UC_ScottPlot).FullName, new Bitmap(32, 32));
            // The chromatogram screen and the component names of the first module.
            frmMain.OpenChromatogram((ModulesType)Enum.Parse(typeof(ModulesType), SystemSetting.Default.Modules.Split(',')[0]));
            frmMain.AddShineBusTools();
            return frmMain;
        }

        private static object Setting(string name)
        {
            return typeof(SystemSetting).GetProperty(name).GetValue(SystemSetting.Default);
        }

        /// <summary>
        /// Reads the ini that IniConfig.SaveIniFile writes ([group] of each UIHelp property,
        /// Name=value, bool as 1/0) into SystemSetting.Default; a key the file lacks keeps its
        /// default. That IniConfig is Service.SettingConfig, which SystemSetting.Save writes to.
        /// </summary>
        private static void LoadSystemSetting(string path)
        {
            IniConfig ini = new IniConfig();
            ini.LoadIniFile(path);
            Core.Service.SettingConfig = ini;
            foreach (PropertyInfo p in typeof(SystemSetting).GetProperties())
            {
                UIHelpAttribute attribute = p.GetCustomAttribute<UIHelpAttribute>();
                string value = attribute == null ? null : ini.IniRead(Enum.GetName(typeof(Langs), attribute.group), p.Name);
                if (value != null)
                {
                    p.SetValue(SystemSetting.Default, p.PropertyType == typeof(bool) ? value == "1"
                        : p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, value)
                        : Convert.ChangeType(value, p.PropertyType));
                }
            }
        }
    }
}
