/*
 * Checks that the command-analysis table loads from the program folder and gives the rules a
 * module frame is decoded by, and that UIHelp titles follow the chosen language. Both tests change
 * static state (the table path, a language row and the application language) and put it back in
 * finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.Base;
using Obvalio.Core.DataModel;
using Xunit;

namespace Obvalio.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ControlCmdDataLoadsTheRulesAFrameIsDecodedBy()
        {
            // Kept so the finally block can point back at the shipped table.
            string shipped = ControlCmdData.CmdAnalyseFilePath;
            try
            {
                // the shipped table, where the program looks for it: the frames the module sends
                Assert.StartsWith(Service.ProgramDir, shipped);
                Assert.True(File.Exists(shipped));
                Assert.True(ControlCmdData.LoadSetting());
                Assert.Equal(new[] { "0", "1", "32" }, ControlCmdData.GetcmdTypeLst().Select(c => c.Cmd));

                ControlCmdData.CmdAnalyseFilePath = Path.Combine(Service.ProgramDir, "Data", "CmdAnalyse.dat");
                Assert.True(ControlCmdData.LoadSetting());
                // The rule key is the module type and frame[3], here 0x20 = 32; a field's byte
                // lies at index 3 plus its Sequence.
                byte[] frame = { 0x55, 0x01, 0x06, 0x20, 0x01, 0x01, 0x2C, 0x00, 0x00, 0x00, 0x00, 0xAA };
                CmdItem rule = ControlCmdData.GetDataType($"{ModulesType.N3608}_{frame[3]}");
                CmdAnalyseData state = rule.CmdLs[0];
                Assert.Equal(AnalyseType.单字节, state.Analysetype);
                // The state byte is looked up by index in the field's data source, whose Content
                // is the text shown.
                Assert.Equal("运行", ControlCmdData.GetDataSourceItem(state.DataSouceName).Find(o => o.Index == frame[3 + state.Sequence]).Content);
                Assert.Equal(AnalyseType.高低位, rule.CmdLs[1].Analysetype);
                // No rule exists for command 33.
                Assert.Null(ControlCmdData.GetDataType("N3608_33"));

                // a file that does not parse leaves empty tables
                string broken = Path.Combine(Service.ProgramDir, "Data", "Broken.dat");
                File.WriteAllText(broken, "{ SettingDs: [");
                ControlCmdData.CmdAnalyseFilePath = broken;
                // Loading still reports success when the file doesn't parse, and the tables are
                // left empty.
                Assert.True(ControlCmdData.LoadSetting());
                Assert.Empty(ControlCmdData.cmdAnalyse.SettingDs);
                Assert.Empty(ControlCmdData.cmdAnalyse.DataSourceDs);
            }
            finally
            {
                ControlCmdData.CmdAnalyseFilePath = shipped;
            }
        }

        [Fact]
        public void UIHelpTitlesComeThroughPubLangSer()
        {
            // Attributes are built anew on each GetCustomAttribute call, so each read below works
            // out Title in the language set at that moment.
            PropertyInfo modules = typeof(SystemSetting).GetProperty(nameof(SystemSetting.Modules));
            var langs = DuiHelperSetting.GetDataType("Langs");
            // Value holds the TW text, as the last language switch shows.
            var row = new ModelSetting { Key = "Modules", CN = "模块", EN = "Module list", Value = "模組" };
            try
            {
                // the shipped section holds no texts: a key gives its own name
                UIHelpAttribute help = modules.GetCustomAttribute<UIHelpAttribute>();
                Assert.Equal("Modules", help.Title);
                Assert.Equal("SystemSetting", help.GroupName);
                Assert.Equal(CtrlType.Textbox, help.ctrlType);

                // Added to the live section, so finally must remove it.
                langs.Add(row);
                Assert.Equal("CN", PubLangSer.Language);
                Assert.Equal("模块", modules.GetCustomAttribute<UIHelpAttribute>().Title);
                SystemSetting.Default.Language = Applang.EN;
                Assert.Equal("EN", PubLangSer.Language);
                Assert.Equal("Module list", modules.GetCustomAttribute<UIHelpAttribute>().Title);
                SystemSetting.Default.Language = Applang.TW;
                Assert.Equal("模組", modules.GetCustomAttribute<UIHelpAttribute>().Title);
                // Only the title is translated; the group stays the type name.
                Assert.Equal("SystemSetting", modules.GetCustomAttribute<UIHelpAttribute>().GroupName);
            }
            finally
            {
                langs.Remove(row);
                // CN is the language the other tests expect.
                SystemSetting.Default.Language = Applang.CN;
            }
        }
    }
}
