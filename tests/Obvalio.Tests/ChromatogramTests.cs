/*
 * Exercises chromatogram processing end to end: each test builds a synthetic detector trace of
 * Gaussian peaks, hands its lines to a Sample, and checks the peaks found, how they are grouped,
 * the calibration curves and what survives saving and loading. xUnit makes a new instance for each
 * test, so the constructor points the configuration, formula and sample folders at a fresh
 * temporary directory and installs an empty CalibrationManager, keeping one test's files and
 * calibration away from the next. Dispose waits for any asynchronous save to finish before
 * deleting that directory, since deleting first could race the writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ChromatogramComponent;
using Xunit;

namespace Obvalio.Tests
{
    public class ChromatogramTests : IDisposable
    {
        const double Sigma = 0.1;                       // min
        /// <summary>
        /// Integral of an amplitude-1 Gaussian with this sigma, 0.1·√(2π) ≈ 0.2507 min, scaled by
        /// 60000 into the units Sample reports Area in, about 15040; the area assertions compare
        /// against multiples of it.
        /// </summary>
        static readonly double GaussArea = Sigma * Math.Sqrt(2 * Math.PI) * 60000; // area of amplitude 1
        /// <summary>
        /// Ends with a separator because the paths below are built by plain concatenation, as in
        /// dir + "bad.fml".
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "chrom_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public ChromatogramTests()
        {
            // These are static settings shared by every test in the process, so each test resets
            // them before it runs.
            Common.ConfigDir = Common.CalibrationFormulaDir = Common.SampleDir = dir;
            Common.CalibrationMngr = new CalibrationManager();
        }

        public void Dispose()
        {
            while (FileSerializer.IsAsyncSaving) Thread.Sleep(10);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>"time signal" lines, 0 to 10 min every 0.01 min: Gaussian peaks (amplitude, top time) on a 0.5 mV baseline.</summary>
        static List<string> Signal(params double[][] peaks)
        {
            var lines = new List<string>();
            // 1001 samples from 0.00 to 10.00 inclusive; the time is i·0.01 rather than a running
            // sum, so no rounding error builds up along the trace.
            for (int i = 0; i <= 1000; i++)
            {
                double t = i * 0.01, y = 0.5;
                // Each peak is {amplitude, top time}; e.g. {5, 4} adds 5·e^(−0.5) ≈ 3.03 mV at t =
                // 4.1, one sigma from its top.
                foreach (double[] p in peaks) y += p[0] * Math.Exp(-(t - p[1]) * (t - p[1]) / (2 * Sigma * Sigma));
                lines.Add(t.ToString("0.00") + " " + y.ToString("0.000000"));
            }
            return lines;
        }

        static Sample Read(string id, EmSampleType type, params double[][] peaks)
        {
            var s = new Sample(id, type);
            // The peaks are found here, from the lines, so PeakList can be read straight after.
            s.ReadDataOnceOnly(Signal(peaks));
            return s;
        }

        static Peak Standard(double area, double concentration)
        {
            // A calibration point: x is the area, y the concentration.
            return new Peak("std", "CO") { Area = (decimal)area, Concentration = (decimal)concentration };
        }

        [Fact]
        public void ReadDataOnceOnlyFindsPeaksAtTheirTimesWithTheirAreas()
        {
            // before the start time (3 min) and below the minimum area (5000): not peaks
            Sample s = Read("S1", EmSampleType.Analysis, new[] { 5.0, 2.0 }, new[] { 5.0, 4.0 }, new[] { 0.02, 5.0 }, new[] { 8.0, 6.0 });
            List<Peak> peaks = s.PeakList;
            // The 2-min peak falls before the start time, and the 0.02-amplitude one has an area
            // near 0.02·15040 ≈ 300, so two of the four remain.
            Assert.Equal(2, peaks.Count);
            Assert.Equal(new[] { "1", "2" }, peaks.Select(p => p.Name));
            Assert.Equal(4.0, peaks[0].TopTime, 3);
            Assert.Equal(6.0, peaks[1].TopTime, 3);
            // Within 1% of 5·15040 ≈ 75200, so the area is taken above the 0.5 mV baseline.
            Assert.InRange((double)peaks[0].Area, 5 * GaussArea * 0.99, 5 * GaussArea * 1.01);
            Assert.InRange((double)peaks[1].Area, 8 * GaussArea * 0.99, 8 * GaussArea * 1.01);
            // Height is measured from the baseline: 8, not 8.5.
            Assert.InRange((double)peaks[1].Height, 7.95, 8.05);
            // Full width at half maximum is 2√(2 ln 2)·σ ≈ 0.2355 min ≈ 14.1 s, so HalfWidth is in
            // seconds, checked to ±0.6 s.
            Assert.InRange((double)peaks[0].HalfWidth, 2.3548 * Sigma * 60 - 0.6, 2.3548 * Sigma * 60 + 0.6);
        }

        [Fact]
        public void OverlappingPeaksSplitVerticallyAndMergeBack()
        {
            // Tops 0.3 min apart, three sigmas, so the two peaks overlap with a valley between
            // them.
            Sample s = Read("S2", EmSampleType.Analysis, new[] { 4.0, 7.3 }, new[] { 5.0, 7.6 });
            List<Peak> pair = s.PeakList;
            Assert.Equal(2, pair.Count);
            // the automatic vertical split: one baseline, the divide at the valley
            Assert.True(pair.All(p => p.isVerticalMergedPeak));
            // The shared bottom point marks the divide.
            Assert.Equal(pair[0].RightBottom.Id, pair[1].LeftBottom.Id);
            // Together they hold about 9·15040, within 2%.
            Assert.InRange((double)(pair[0].Area + pair[1].Area), 9 * GaussArea * 0.98, 9 * GaussArea * 1.02);
            // The amplitude-4 peak gets the smaller share.
            Assert.True(pair[0].Area < pair[1].Area);

            // Back to single peaks before the tangent split is tried.
            s.BreakUpPeakGroup(pair, true);
            Assert.True(pair.All(p => p.isSinglePeak));

            // tangent split: the taller peak spans both, the other rides on it
            s.TangentMergeToPeakGroup(pair);
            // The taller, second peak is the tangent-merged one, and its left bottom moves to the
            // first peak's.
            Assert.True(pair[1].isTangetMergedPeak);
            Assert.Equal(pair[0].LeftBottom.Id, pair[1].LeftBottom.Id);
            // Spanning both, its area is close to the whole 9·15040, within 5%.
            Assert.InRange((double)pair[1].Area, 9 * GaussArea * 0.95, 9 * GaussArea * 1.05);

            s.BreakUpPeakGroup(pair, true);
            Assert.True(pair[1].isSinglePeak);
            // Breaking up again restores adjacent peaks that meet at one bottom point.
            Assert.Equal(pair[0].RightBottom.Id, pair[1].LeftBottom.Id);

            // Vertical merging brings back the automatic split of the first step.
            s.VerticalMergeToPeakGroup(pair);
            Assert.True(pair.All(p => p.isVerticalMergedPeak));
        }

        [Fact]
        public void CalibrationCurvesFitLinesAndParabolas()
        {
            // Concentrations are exactly 1e-4·area + 0.5 (10.5, 20.5, 40.5), so the fit is exact.
            var linear = new ExpX(new[] { 1e5, 2e5, 4e5 }.Select(a => Standard(a, 1e-4 * a + 0.5)).ToList(), false);
            Assert.True(linear.Valid);
            Assert.Equal("y = 1.000000e-4x + 0.500000", linear.Expression);
            Assert.Equal(" R² = 1.000000", linear.R2);
            // 1e-4·300000 + 0.5 = 30.5.
            Assert.Equal(30.5, (double)linear.GetYByFormula(300000m), 6);
            // GetXByEntiFormula inverts the line: concentration 30.5 gives area 3e5.
            Assert.Equal(3e5, (double)linear.GetXByEntiFormula(30.5m), 3);

            // Four exact points on 2e-10·a² + 1e-4·a + 1 fix the parabola, so R² is 1.
            var quadratic = new ExpX2(new[] { 1e5, 2e5, 3e5, 5e5 }.Select(a => Standard(a, 2e-10 * a * a + 1e-4 * a + 1)).ToList());
            Assert.True(quadratic.Valid);
            Assert.Equal(" R² = 1.000000", quadratic.R2);
            // At 4e5: 2e-10·1.6e11 = 32, plus 40 and 1, gives 73.
            Assert.Equal(2e-10 * 16e10 + 40 + 1, (double)quadratic.GetYByFormula(400000m), 4);
            // Inverting the parabola for 73 gives back 4e5 to the unit.
            Assert.Equal(4e5, (double)quadratic.GetXByEntiFormula(73m), 0);

            // least squares through (1,1) (2,2) (3,2): y = 0.5x + 0.667, R² = 0.75
            var scattered = new ExpX(new[] { Standard(1, 1), Standard(2, 2), Standard(3, 2) }.ToList(), false);
            Assert.Equal(" R² = 0.750000", scattered.R2);
            // one area only: no line
            Assert.False(new ExpX(new[] { Standard(5, 1), Standard(5, 2) }.ToList(), false).Valid);
        }

        [Fact]
        public void CalibrationNamesAPeakAndGivesItsConcentration()
        {
            // Two standards at 5 min with amplitudes 2 and 4 and concentrations 10 and 20, so
            // concentration is proportional to area.
            foreach (double c in new[] { 10.0, 20.0 })
            {
                Sample std = Read("Std" + c, EmSampleType.Standard, new[] { c / 5, 5.0 });
                std.PeakList[0].Name = "CO";
                std.PeakList[0].Concentration = (decimal)c;
                // Each standard's named peak is accepted into the manager's CO element.
                Assert.True(Common.CalibrationMngr.AddCalibrationSample(std));
            }
            CalibrationElement co = Common.CalibrationMngr.CalElementDic["CO"];
            // A straight line through both points, the formula the analysis below is named and
            // quantified by.
            co.AddExpression(new ExpX(co.AllPeakDic.Values.ToList(), false));
            ToolUtility.SaveFormulaFile(false, "");
            // The in-memory calibration is dropped, so what follows comes only from the file just
            // saved.
            Common.CalibrationMngr = new CalibrationManager();
            Assert.True(ToolUtility.LoadFormulaFile(""));

            // The peak at 5.02 min, next to the standards' 5 min, is named CO; the one at 4 min
            // keeps an empty name.
            Sample s = Read("T1", EmSampleType.Analysis, new[] { 3.0, 4.0 }, new[] { 3.0, 5.02 });
            Assert.Equal(new[] { "", "CO" }, s.PeakList.Select(p => p.Name));
            Peak p1 = s.PeakList[1];
            // Amplitude 3 lies halfway between the standards' 2 and 4, so the line gives 15.
            Assert.Equal(15.0, (double)p1.Concentration, 1);
            // The peak records the text of the formula it was quantified by.
            Assert.Equal(co.ExpressionList[0].Expression, p1.CalibrationFormula);

            // a file that is not a formula file leaves the calibration as it is
            File.WriteAllText(dir + "bad.fml", "not a formula file");
            Assert.False(ToolUtility.LoadFormulaFile(dir + "bad.fml"));
            // The failed load leaves the CO element in place.
            Assert.True(Common.CalibrationMngr.CalElementDic.ContainsKey("CO"));
        }

        [Fact]
        public void GlobalParamSavedAndLoaded()
        {
            // GlobalParam is static; the values are kept to restore in finally, so other tests
            // don't run with 1234 and 3.
            decimal minArea = GlobalParam.PeakMinArea;
            int filterLen = GlobalParam.FilterLen;
            try
            {
                Assert.Equal("", GlobalParam.LoadGlobalParamFile());   // no file yet: values kept
                Assert.Equal(minArea, GlobalParam.PeakMinArea);
                GlobalParam.PeakMinArea = 1234;
                GlobalParam.FilterLen = 3;
                // An empty result marks success here, as it does for loading.
                Assert.Equal("", GlobalParam.SaveGlobalParamFile());
                // Reset before loading, so the assertions below pass only if the file supplies the
                // values.
                GlobalParam.PeakMinArea = minArea;
                GlobalParam.FilterLen = filterLen;
                while (FileSerializer.IsAsyncSaving) Thread.Sleep(10);
                // Loaded only after the asynchronous save has finished, or the file could be
                // incomplete.
                Assert.Equal("", GlobalParam.LoadGlobalParamFile());
                Assert.Equal(1234, GlobalParam.PeakMinArea);
                Assert.Equal(3, GlobalParam.FilterLen);
            }
            finally
            {
                GlobalParam.PeakMinArea = minArea;
                GlobalParam.FilterLen = filterLen;
            }
        }

        [Fact]
        public void SampleSavedAndLoadedThroughFileSerializer()
        {
            Sample s = Read("S3", EmSampleType.Analysis, new[] { 5.0, 4.0 }, new[] { 8.0, 6.0 });
            // The day subfolder doesn't exist yet, so the save has to create it.
            FileSerializer.SaveObjectAsync(s, dir + "day/S3.csf");
            while (FileSerializer.IsAsyncSaving) Thread.Sleep(10);
            var back = (Sample)FileSerializer.LoadObject(dir + "day/S3.csf");
            Assert.Equal("S3", back.Id);
            // Areas and top times come back unchanged from the file.
            Assert.Equal(s.PeakList.Select(p => p.Area), back.PeakList.Select(p => p.Area));
            Assert.Equal(s.PeakList.Select(p => p.TopTime), back.PeakList.Select(p => p.TopTime));
            // the raw lines travel with it, so the peaks can be found again
            back.ReloadCData();
            // Peaks found again from the stored lines match the saved ones.
            Assert.Equal(s.PeakList.Select(p => p.Area), back.PeakList.Select(p => p.Area));
            // A missing file gives null rather than an exception.
            Assert.Null(FileSerializer.LoadObject(dir + "none.csf"));
        }
    }
}
