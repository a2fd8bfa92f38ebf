using ChromatogramComponent;
using Obvalio.Component.Chromatogram;
using Obvalio.Component.Cls;
using Obvalio.Core.DataModel;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Obvalio
{
    /// <summary>
    /// The chromatogram side of the main window (001 and 004): the component names of the module,
    /// the chromatogram screen, where UC_ComponentTree lists the peaks of the sample that a
    /// UCChromatogram above it shows, and the chromatogram an integration hands on.
    /// </summary>
    public partial class FrmMain
    {
        public void OpenChromatogram(ModulesType module)
        {
            HelperDAL.ModuleType = module;
            HelperComponent.Single.Init(module);
            tabViews.ControlAdded += (sender, e) => JoinChromatogram(e.Control.Controls[0] as UC_ComponentTree);
            HelperDAL.Action_AddNewChromatogram = ShowChromatogram;
        }

        /// <summary>
        /// Gives a new component tree the chromatogram it works on, above it in its tab: the tree
        /// lists the shown sample's peaks whenever the chromatogram lays out its own peak grid, and
        /// follows the peak picked in the chart.
        /// </summary>
        private void JoinChromatogram(UC_ComponentTree tree)
        {
            if (tree != null)
            {
                UCChromatogram chromatogram = new UCChromatogram { Dock = DockStyle.Top, Height = 420 };
                tree.ucChromatogram = chromatogram;
                chromatogram.EvtRefreshPeakDataGridLayout += () =>
                {
                    if (chromatogram.CurrentSample != null)
                        tree.AddComponentItem(chromatogram.CurrentSample, chromatogram.CurrentSample.PeakList);
                };
                chromatogram.EvtSelectPeakInChart += tree.UcChromatogram_EvtSelectPeakInChart;
                tree.Parent.Controls.Add(new Splitter { Dock = DockStyle.Top });
                tree.Parent.Controls.Add(chromatogram);
            }
        }

        /// <summary>
        /// Brings forward the chromatogram screen, showing the sample file of the integration of this name, where
        /// UCChromatogram submitted it (the sample folder, then the sequence's name or the day).
        /// </summary>
        public void ShowChromatogram(string name)
        {
            OnUpdateUI(() =>
            {
                // shown, so the chromatogram has loaded (its Load clears the chart) before the sample
                TabPage page = (TabPage)OnShowMenu(typeof(UC_ComponentTree).FullName, typeof(UC_ComponentTree).FullName, true);
                UCChromatogram chromatogram = ((UC_ComponentTree)page.Controls[0]).ucChromatogram;
                string folder = HelperDAL.SelExperSet.sequenceList.SequenceName;
                while (FileSerializer.IsAsyncSaving)
                    Thread.Sleep(10);
                Sample sample = chromatogram.LoadSampleFile(Common.SampleDir + (string.IsNullOrEmpty(folder) ? DateTime.Now.ToString("yyyyMMdd") : folder) + "/" + name + ".csf");
                if (sample != null)
                    chromatogram.ShowCurrentSample(sample, true);
            });
        }
    }
}
