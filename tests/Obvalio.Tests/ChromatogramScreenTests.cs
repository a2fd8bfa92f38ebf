/*
 * Drives the integral and chromatogram screens through their private handlers, context-menu items
 * and dialogs, using reflection to reach the fields and methods the screens keep private.
 * Integrate feeds a made-up three-peak FID run point by point into the shared integral helper and
 * ticks the integral screen's timer as it goes. When the run stops, the curve files and the sample
 * that the chromatogram screen then shows are saved. Later tests build on that: standards named
 * and given concentrations, adopted as calibration, then used to compute components or exported.
 * The tests share static state (HelperDAL, Common.CalibrationMngr, GlobalParam), so NoCalibration
 * resets calibration after the screen's first load, and flags one test changes are restored in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChromatogramComponent;
using DuiHelpers;
using Newtonsoft.Json;
using Obvalio.Component.Chromatogram;
using Obvalio.Component.Cls;
using Obvalio.Component.UC;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Xunit;

namespace Obvalio.Tests
{
    /// <summary>
    /// 004's chromatogram screens as the program joins them: the integral screen drawing the FID
    /// curve, the chromatogram screen (UC_ComponentTree under its UCChromatogram) showing what an
    /// integration hands on. The program has no source of FID points or experiment records, so
    /// the tests give them as a run would.
    /// </summary>
    public partial class ScreenTests
    {
        /// <summary>
        /// Every test uses this one static helper, so points added by one test stay in FreeFIDList
        /// until something clears it. The test that counts points therefore clears it first.
        /// </summary>
        static HelperIntegral Fid => HelperDAL.helperIntegral;

        /// <summary>
        /// Looks only on the object's runtime type, so a private field declared on a base class is
        /// not found. A wrong name makes GetField return null and ends in a NullReferenceException.
        /// </summary>
        static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// An exception thrown inside the invoked method reaches the test wrapped in a
        /// TargetInvocationException.
        /// </summary>
        static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// A tick of the integral screen's 500 ms timer.
        /// </summary>
        static void Tick(UC_Integral view)
        {
            // The handler is called directly with a null sender, so the test decides exactly when
            // the screen copies new points into its curve.
            Call(view, "timer_Integral_Tick", null, EventArgs.Empty);
        }

        /// <summary>
        /// The test below checks that after a tick, this curve's Points equal the helper's
        /// FreeFIDList.
        /// </summary>
        static LineModel Curve(UC_Integral view) => (LineModel)Field(view, "drawLine");

        /// <summary>
        /// The chromatogram screen, its chromatogram loaded as when the tab first shows.
        /// </summary>
        static UC_ComponentTree OpenChromatogram()
        {
            UC_ComponentTree tree = Open<UC_ComponentTree>();
            // Runs the control's load step that the tab's first showing would run, so each caller
            // sees the screen as it is after that first load.
            Load(tree.ucChromatogram);
            return tree;
        }

        /// <summary>
        /// The chromatogram screen without curves or standards: its first load reads the formula
        /// file that other tests write.
        /// </summary>
        static void NoCalibration()
        {
            // The order matters: the first load reads the formula file, and replacing the manager
            // afterwards drops whatever it read. If the replacement came first, the later first
            // load would bring those formulas back.
            OpenChromatogram();
            Common.CalibrationMngr = new CalibrationManager();
        }

        static DataGridView Peaks(UC_ComponentTree tree) => (DataGridView)Field(tree, "TGV_Comp");

        /// <summary>
        /// Cells keep their typed values, which is why concentrations are compared as decimals such
        /// as 0m.
        /// </summary>
        static object[] Column(UC_ComponentTree tree, string column) => Peaks(tree).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value).ToArray();

        /// <summary>
        /// A missing item name makes the string indexer return null, which ends in a
        /// NullReferenceException.
        /// </summary>
        static void Menu(UC_ComponentTree tree, string item) => Peaks(tree).ContextMenuStrip.Items["MI_" + item].PerformClick();

        /// <summary>
        /// 组分计算 with the tree in a window, as on the screen: the tree posts its rebuild to the
        /// window's messages.
        /// </summary>
        static void ComputeComponents(UC_ComponentTree tree)
        {
            // Reading Handle creates the window handle if there is none, so the rebuild the menu
            // posts has a message queue to go to.
            Assert.NotEqual(IntPtr.Zero, tree.Handle);
            Menu(tree, "组分计算");
            // Pumps the posted rebuild, so the grid holds the new concentrations before the caller
            // reads it.
            Application.DoEvents();
            // Control's non-public DestroyHandle removes the window again, so the tree is left
            // without one after this call.
            typeof(Control).GetMethod("DestroyHandle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, null);
        }

        /// <summary>
        /// Three peaks at 4, 5.5 and 7 min (6, 9 and 4 mV times scale) on a 0.5 mV baseline.
        /// </summary>
        static float Signal(double t, double scale)
        {
            // Worked example: at t = 4 the first term is 6·exp(0) = 6 and the others fall below
            // exp(-100), so scale 1 gives 0.5 + 6 = 6.5. That is the "4/6.5" line the save test
            // reads.
            double y = 0.5;
            foreach (double[] p in new[] { new[] { 6.0, 4.0 }, new[] { 9.0, 5.5 }, new[] { 4.0, 7.0 } })
                y += scale * p[0] * Math.Exp(-(t - p[1]) * (t - p[1]) / 0.02);
            return (float)y;
        }

        /// <summary>
        /// Appended to every generated sample id so that ids within one session stay distinct.
        /// </summary>
        static int runs;

        /// <summary>
        /// A run of 10 minutes, as the experiment and the module would make it: the record of the
        /// sample, the start, a point every 0.01 min drawn by the integral screen's timer, the end.
        /// The chromatogram screen then shows the run's sample.
        /// </summary>
        static string Integrate(double scale)
        {
            // The chromatogram screen is opened before the run so it is there to show the run's
            // sample when integration stops.
            OpenChromatogram();
            UC_Integral view = Open<UC_Integral>();
            // Ticks modulo 100000 plus the counter keep this run's curve and sample files apart
            // from those of other runs.
            string name = "Run" + DateTime.Now.Ticks % 100000 + "_" + ++runs;
            // The sample is saved under SampleDir + "ScreenTests/", which is where the save test
            // loads it from.
            HelperDAL.SelExperSet.sequenceList.SequenceName = "ScreenTests";
            HelperDAL.AnalysisExperSet.experRecord = new ExperRecord { SampleName = name, SampleMode = "Analysis" };
            Fid.StartIntegral(name);
            // Runs 1001 points, 0.01 min apart, over 0 to 10 min. The timer is ticked at i = 0,
            // 250, 500, 750 and 1000, five times, so the drawn curve also updates during the run.
            for (int i = 0; i <= 1000; i++)
            {
                Fid.AddIntegral(i * 0.01f, Signal(i * 0.01, scale));
                if (i % 250 == 0)
                    Tick(view);
            }
            Fid.StopIntegral();
            return name;
        }

        [Fact]
        public void TheIntegralScreenDrawsTheFidCurveAndResetsAndClearsIt()
        {
            UC_Integral view = Open<UC_Integral>();
            var menu = (ContextMenuStrip)Field(view, "contextMenuStrip1");
            // Empties the shared helper so the counts below see only this test's points.
            menu.Items["MI_Clear"].PerformClick();
            Assert.Empty(Fid.FreeFIDList);
            for (int i = 0; i < 50; i++)
                Fid.AddIntegral(i * 0.01f, 0.5f + i * 0.01f);
            Tick(view);
            Assert.Equal(50, Curve(view).Points.Count);
            // The label shows the last point added: i = 49 gives x 0.49 and y 0.5 + 0.49 = 0.99,
            // printed with three decimals.
            Assert.Equal("X: 0.490 (min),Y: 0.990 (mv)", ((ToolStrip)Field(view, "toolStrip1")).Items["toolLab_Value"].Text);
            for (int i = 50; i < 80; i++)
                Fid.AddIntegral(i * 0.01f, 1f);
            Tick(view);
            // The second tick appends the 30 points at 1 mV, leaving the curve equal to all 80
            // points of FreeFIDList.
            Assert.Equal(Fid.FreeFIDList, Curve(view).Points);

            Curve(view).ClearPoints();
            // Reset rebuilds the emptied curve from the helper's 80 points, which clearing only
            // the curve did not touch.
            menu.Items["MI_Reset"].PerformClick();
            Assert.Equal(80, Curve(view).Points.Count);
            // Clear empties both the helper's list and the drawn curve.
            menu.Items["MI_Clear"].PerformClick();
            Assert.Empty(Fid.FreeFIDList);
            Assert.Empty(Curve(view).Points);
        }

        [Fact]
        public void AnIntegrationsEndSavesItsCurveAndShowsItsSampleOnTheChromatogramScreen()
        {
            NoCalibration();
            UC_ComponentTree tree = OpenChromatogram();
            Dictionary<string, double> history = null;
            // Captures the dictionary that the end of integration hands to history data, keyed by
            // peak name.
            HelperDAL.Action_AddHistoryData = d => history = d;
            string name = Integrate(1);

            // the curve: its "time/signal" lines and its points, each as JSON and GZip
            string curve = Service.ProgramDir + "/Data/FID/" + name;
            List<string> lines = JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(curve + "_11.txt"));
            Assert.Equal(1001, lines.Count);
            Assert.Equal("4/6.5", lines[400]);
            // The _12 file is the same text GZip-compressed. The _22 file is the helper's
            // IntegralList as JSON, compressed the same way.
            Assert.Equal(File.ReadAllText(curve + "_11.txt"), DuiHelperGZip.DecompressionToString(File.ReadAllBytes(curve + "_12.txt")));
            Assert.Equal(Fid.IntegralList, JsonConvert.DeserializeObject<List<PointF>>(DuiHelperGZip.DecompressionToString(File.ReadAllBytes(curve + "_22.txt"))));
            Assert.True(File.Exists(curve + "_21.txt"));

            // its sample, submitted by UCChromatogram, and the peaks handed on to history data
            Sample saved = (Sample)FileSerializer.LoadObject(Common.SampleDir + "ScreenTests/" + name + ".csf");
            // Peak tops are found at the three centres, 4, 5.5 and 7 min, once rounded to two
            // decimals.
            Assert.Equal(new[] { 4.0, 5.5, 7.0 }, saved.PeakList.Select(p => Math.Round(p.TopTime, 2)));
            // With no standard names loaded, the peaks are named by position.
            Assert.Equal(new[] { "1", "2", "3" }, history.Keys);

            // the chromatogram screen shows it, its peaks listed by the tree
            Assert.Same(tree, Tabs.SelectedTab.Controls[0]);
            Assert.Equal(name, tree.ucChromatogram.CurrentSample.Id);
            Assert.Equal(new object[] { "1", "2", "3" }, Column(tree, "Name"));
            Assert.Equal(new[] { 4.0, 5.5, 7.0 }, Column(tree, "TopTime").Select(v => Math.Round(Convert.ToDouble(v), 2)));
            // Heights are measured above the 0.5 mV baseline, so the tops at 6.5, 9.5 and 4.5 mV
            // read as 6, 9 and 4.
            Assert.Equal(new[] { 6.0, 9.0, 4.0 }, Column(tree, "Height").Select(v => Math.Round(Convert.ToDouble(v), 1)));
            // The areas are compared unrounded against the very values saved with the sample.
            Assert.Equal(saved.PeakList.Select(p => (object)p.Area), Column(tree, "Area"));
            Assert.Equal(new object[] { 0m, 0m, 0m }, Column(tree, "Concentration"));
        }

        /// <summary>
        /// A run whose peaks are named by the standard names and given one concentration.
        /// </summary>
        static UC_ComponentTree Standard(double scale, string concentration)
        {
            Integrate(scale);
            UC_ComponentTree tree = OpenChromatogram();
            // Renames the peaks by position from the standard names file.
            Menu(tree, "加载标样组分名");
            DataGridView grid = Peaks(tree);
            // Only the Concentration cells are selected, one per row, because the batch edit acts
            // on the selected cells.
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                row.Cells["Concentration"].Selected = true;
            // The dialog that asks for the batch value is answered with the given text.
            using (new Dialogs(Dialogs.Type(concentration)))
                Menu(tree, "批量修改浓度");
            return tree;
        }

        [Fact]
        public void StandardNamesAndABatchConcentrationGoOnEachPeak()
        {
            NoCalibration();
            UC_ComponentTree tree = Standard(1, "10");
            // the names of Config/ComponentNamesN3608.txt, by position
            Assert.Equal(new object[] { "乙烯", "乙炔", "乙烷" }, Column(tree, "Name"));
            Assert.Equal(new[] { "乙烯", "乙炔", "乙烷" }, tree.ucChromatogram.CurrentSample.PeakList.Select(p => p.Name));
            Assert.Equal(new object[] { 10m, 10m, 10m }, Column(tree, "Concentration"));
            Assert.Equal(new[] { 10m, 10m, 10m }, tree.ucChromatogram.CurrentSample.PeakList.Select(p => p.Concentration));
        }

        [Fact]
        public void StandardsUsedAsCalibrationGiveTheCurvesThatComputeComponents()
        {
            NoCalibration();
            // Adopts two standards as calibration, scale 1 at 10 and scale 2 at 20, which gives
            // each component two points.
            foreach (var standard in new[] { (1.0, "10"), (2.0, "20") })
                Menu(Standard(standard.Item1, standard.Item2), "采用标定");
            Assert.Equal(new[] { "乙烯", "乙炔", "乙烷" }, Common.CalibrationMngr.CalElementDic.Keys);
            Assert.Equal(2, Common.CalibrationMngr.CalElementDic["乙烯"].AllPeakDic.Count);

            // the curves, made all at once on the calibration form the tree opens
            UC_ComponentTree tree = OpenChromatogram();
            Menu(tree, "标定处理");
            Form calibration = Application.OpenForms["FrmCalibration"];
            // The confirmation raised by the create-all button is answered Yes.
            using (new Dialogs(Dialogs.Yes))
                ((Button)calibration.Controls.Find("btnCreateAll", true)[0]).PerformClick();
            calibration.Close();
            Assert.All(Common.CalibrationMngr.CalElementDic.Values, e => Assert.NotEmpty(e.ExpressionList));

            // Peak areas grow in proportion to scale, so a run at 1.5 lies midway between the two
            // standards. Its concentrations should come out near 15, within 14.8 to 15.2.
            Integrate(1.5);
            ComputeComponents(tree);
            Assert.All(Column(tree, "Concentration"), v => Assert.InRange(Convert.ToDouble(v), 14.8, 15.2));
            // Each row shows the newest expression in its component's list.
            Assert.Equal(Common.CalibrationMngr.CalElementDic.Values.Select(e => (object)e.ExpressionList.Last().Expression), Column(tree, "CalibrationFormula"));

            // a retention window, its type chosen and its value typed in the calibration's 识别区间,
            // kept when it closes
            Menu(tree, "标定处理");
            calibration = Application.OpenForms["FrmCalibration"];
            Click(calibration.Controls.Find("btnRecognise", true)[0]);
            Form recognise = Application.OpenForms["FrmRecogniseSetting"];
            DataGridView windows = (DataGridView)recognise.Controls.Find("dgvCalibrationSet", true)[0];
            // Making the cell current opens its editor, so EditingControl is the combo box. Index
            // 1 is the type checked below as CaFixed.
            windows.CurrentCell = windows.Rows[0].Cells["IdentifyOffsetType"];
            ((ComboBox)windows.EditingControl).SelectedIndex = 1;
            windows.CurrentCell = windows.Rows[0].Cells["FixedNum"];
            // Typing into the editor and then closing the forms is enough to keep 2.5, as the
            // assertion below shows.
            windows.EditingControl.Text = "2.5";
            recognise.Close();
            calibration.Close();
            Assert.Equal(SelfIdentifyOffsetType.CaFixed, Common.CalibrationMngr.CalElementDic["乙烯"].CaEmTopIdentifyOffsetType);
            Assert.Equal(2.5f, Common.CalibrationMngr.CalElementDic["乙烯"].CaFixedNum);
        }

        [Fact]
        public void TheCalibrationAndEvaluationFormsOpenFromTheTreeAndTheChromatogram()
        {
            Integrate(1);
            UC_ComponentTree tree = OpenChromatogram();
            var opened = new List<string>();
            // The inner call for FrmRecogniseSetting records its name before the outer one does.
            // Each calibration form therefore adds FrmRecogniseSetting and then FrmCalibration to
            // the list.
            void Opens(string form, Action open)
            {
                open();
                Form shown = Application.OpenForms[form];
                Assert.NotNull(shown);
                if (form == "FrmCalibration")
                    Opens("FrmRecogniseSetting", () => Click(shown.Controls.Find("btnRecognise", true)[0]));
                opened.Add(shown.Name);
                shown.Close();
            }
            Opens("FrmCalibration", () => Menu(tree, "标定处理"));
            // Besides the tree's menu, the chromatogram's two calibration buttons each open the
            // calibration form, making three openings in all.
            foreach (string button in new[] { "btnOpenCalibration", "btnDefCalibration" })
                Opens("FrmCalibration", () => Click(Find<Button>(tree.ucChromatogram, button)));
            Opens("FrmSysAssess", () =>
            {
                Click(Find<Button>(tree.ucChromatogram, "btnSysAssess"));
                // its timer reads the shown sample's peaks into the column efficiency table
                ShineBusLine.WaitFor(() => Application.OpenForms["FrmSysAssess"].Controls.Find("dgvPeakList", true).OfType<DataGridView>().Single().Rows.Count == 3);
            });
            Assert.Equal(new[] { "FrmRecogniseSetting", "FrmCalibration", "FrmRecogniseSetting", "FrmCalibration", "FrmRecogniseSetting", "FrmCalibration", "FrmSysAssess" }, opened);
        }

        [Fact]
        public void ThePeaksExportAsCsvWhollyOrByTheFieldsChosen()
        {
            NoCalibration();
            Integrate(1);
            UC_ComponentTree tree = OpenChromatogram();
            // Both files get unique names in the temp folder and are deleted at the end.
            string all = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv"), chosen = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            using (new Dialogs(Dialogs.File(all)))
                Menu(tree, "导出当前样全部数据");
            // The export of chosen fields first shows a dialog, answered Ok, and then asks for its
            // file.
            using (new Dialogs(Dialogs.Ok, Dialogs.File(chosen)))
                Menu(tree, "导出选择项");
            string[] rows = File.ReadAllLines(all);
            Assert.StartsWith("Name,Concentration,Area,AreaNet,", rows[0]);
            // A header plus one row per peak gives 4 lines for the 3 peaks.
            Assert.Equal(4, rows.Length);
            // Rows start with the peak name and its concentration, which is zero without
            // calibration.
            Assert.StartsWith("1,0,", rows[1]);
            rows = File.ReadAllLines(chosen);
            Assert.Equal("PeakName,Concentration,PeakHeight,AreaNetOfResult,PeakTime,CalibrationFormula,,", rows[0]);
            Assert.StartsWith("3,0,", rows[3]);
            File.Delete(all);
            File.Delete(chosen);
        }

        [Fact]
        public void ClearingTheCurveIsRefusedWhileAChromatogramIsIntegrated()
        {
            UC_Integral view = Open<UC_Integral>();
            // Adds one point, so there is something the refused clear would have removed.
            Fid.AddIntegral(0f, 1f);
            // IsIntegral is a static flag, so the finally block puts it back for later tests.
            HelperDAL.IsIntegral = true;
            try
            {
                using (var dialogs = new Dialogs(Dialogs.Ok))
                {
                    ((ContextMenuStrip)Field(view, "contextMenuStrip1")).Items["MI_Clear"].PerformClick();
                    // The only message shown is the refusal, and the point is kept.
                    Assert.Equal(new[] { "生成积分谱图中,不能重置谱图!" }, dialogs.Seen);
                }
                Assert.NotEmpty(Fid.FreeFIDList);
            }
            finally
            {
                HelperDAL.IsIntegral = false;
            }
        }

        [Fact]
        public void ABatchEditNeedsSeveralCellsAndComputingNeedsCurves()
        {
            NoCalibration();
            Integrate(1);
            UC_ComponentTree tree = OpenChromatogram();
            DataGridView grid = Peaks(tree);
            grid.ClearSelection();
            // Selects a single cell, fewer than the batch edit needs.
            grid.Rows[0].Cells["Concentration"].Selected = true;
            // Two Ok answers, one for each refusal message in turn.
            using (var dialogs = new Dialogs(Dialogs.Ok, Dialogs.Ok))
            {
                Menu(tree, "批量修改浓度");
                Menu(tree, "组分计算");
                Assert.Equal(new[] { "需要选中多条记录!", "部分组分未识别或未标定" }, dialogs.Seen);
            }
            // Both refusals leave concentrations and names as they were.
            Assert.Equal(new object[] { 0m, 0m, 0m }, Column(tree, "Concentration"));
            Assert.Equal(new object[] { "1", "2", "3" }, Column(tree, "Name"));
        }

        [Fact]
        public void TheEvaluationJudgesNoBaselineWhileItsWindowHoldsTooFewPoints()
        {
            UCChromatogram chromatogram = OpenChromatogram().ucChromatogram;
            var running = new Sample("Running" + ++runs, EmSampleType.Analysis, false);
            // 200 flat points at 0.5 mV covering 0 to 1.99 min.
            running.ReadDataRange(Enumerable.Range(0, 200).Select(i => i * 0.01 + "/0.5").ToList());
            chromatogram.ShowCurrentSample(running, false);
            decimal judgeTime = GlobalParam.BaselineJudgeTime;
            // With a judge time of 0, the baseline window holds too few points to judge, which the
            // empty noise box shows. The old value goes back in finally because GlobalParam is
            // shared.
            GlobalParam.BaselineJudgeTime = 0;
            chromatogram.OpenFrmSysAssess();
            Form assess = Application.OpenForms["FrmSysAssess"];
            try
            {
                // Runs the form's timer handler once directly instead of waiting for it.
                Call(assess, "timer1_Tick", null, EventArgs.Empty);
                Assert.Equal("", Find<TextBox>(assess, "txtCurrentBlNoise").Text);
            }
            finally
            {
                assess.Close();
                GlobalParam.BaselineJudgeTime = judgeTime;
            }
        }

        [Fact]
        public void InAnOverlayAStandardsConcentrationFillsTheNextSamplesBlankPeak()
        {
            UCChromatogram chromatogram = OpenChromatogram().ucChromatogram;
            // Both standards are built from the same three-peak curve, so they have the same
            // peaks.
            List<Sample> samples = new[] { "A", "B" }.Select(id =>
            {
                var s = new Sample("Overlay" + id + ++runs, EmSampleType.Standard);
                s.ReadDataOnceOnly(Enumerable.Range(0, 1001).Select(i => i * 0.01 + "/" + Signal(i * 0.01, 1)).ToList());
                return s;
            }).ToList();
            // The overlay lists the first sample's peaks and then the second's, so row last + 1 is
            // the second sample's first peak.
            chromatogram.ShowMultiSample(samples);
            DataGridView grid = Find<DataGridView>(chromatogram, "dgvPeakList");
            int last = samples[0].PeakList.Count - 1, column = grid.Columns["PeakWeight"].Index;
            grid.CurrentCell = grid.Rows[last].Cells[column];
            grid.CurrentCell.Value = "10";
            // Setting the value does not raise the end-edit event, so the handler is called with
            // the cell's column and row.
            Call(chromatogram, "dgvPeakList_CellEndEdit", grid, new DataGridViewCellEventArgs(column, last));
            // The 10 typed on the first sample's last peak becomes the concentration of the second
            // sample's first peak, and it shows in that peak's row.
            Assert.Equal(10m, samples[1].PeakList[0].Concentration);
            Assert.Equal(10m, grid.Rows[last + 1].Cells[column].Value);
        }
    }
}
