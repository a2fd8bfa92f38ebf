/*
 * Builds the column layouts of several WinForms DataGridView grids and writes tabular data to
 * comma-separated files that the user picks. HelperExperSequence adds bound columns in a fixed
 * order. It shares one block of sampling columns and, depending on system settings and the module
 * type, adds extra valve and nitrogen-control columns; every grid it builds gets the same empty
 * DataError handler and the static centred cell styles. HelperExport6500 turns a DataTable, a
 * reflected list, historical concentration records or a chromatogram sample's peaks into
 * comma-joined text and hands it to CSVHelper.ListToCSV. CSVHelper shows a save dialog named after
 * the current time and writes only if the user confirms. The two report classes hold report values
 * as text, plus raw image bytes.
 */
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.SQLite;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SolveBex.DbHelperSqlite;


namespace Obvalio.Component.Cls
{
    /// <summary>
    /// Holds one peak row of a report; every value, including concentration, height, area and the
    /// calibration text, is kept as a string, so any number formatting has to be done before
    /// assignment.
    /// </summary>
    public class ReportPeakList
    {
        /// <summary>
        /// 样品名称
        /// </summary>

        public string SampleName { set; get; }
        /// <summary>
        /// 峰名
        /// </summary>

        public string PeakName { set; get; }

       



        /// <summary>
        /// 浓度
        /// </summary>

        public string PeakCon { set; get; }

        /// <summary>
        /// 上升到起始点时间
        /// </summary>

        public string PeakKeepTime { set; get;}
        /// <summary>
        /// 峰高
        /// </summary>
        public string PeakHeight { set; get; }
       
        /// <summary>
        /// 面积
        /// </summary>

        public string PeakArea { set; get; }

       /// <summary>
       /// 最小二乘的方法
       /// </summary>

        public string PeakCalibra {set;get;}





    }

    /// <summary>
    /// Holds the header values of one report as strings, plus the bytes of an image kept alongside
    /// them.
    /// </summary>
    public class ReportHeartParamater
    {
        /// <summary>
        /// 
        ///名称
        /// </summary>
        public string ReportTitel { set; get; }
      

        /// <summary>
        /// 
        /// 文件路径
        /// </summary>
        public string FileName { set; get; }    
        /// <summary>
        /// 
        /// 采样时间
        /// </summary>

        public string SampleTime { set; get; }     
        
        /// <summary>
        /// 采样量
        /// </summary>        
        public string SampleVolme { set; get; }      
        
        /// <summary>
        /// 总碳
        /// </summary>

        public string TVOC { set; get; }

        /// <summary>
        /// Raw image bytes; this class does not decode or check them, so their format is whatever
        /// the code that fills them stores.
        /// </summary>
        public byte[] ImageByte { get; set; }




    }









public class HelperDataGridView
{
}


/// <summary>
/// 实验页面界面
/// </summary>
public class HelperExperSequence
{
    /// <summary>
    /// 配置日志
    /// </summary>
    /// <param name="dvg"></param>
    public static void CreateSequenceConfigCol(DataGridView dvg)
    {
        // Turning off auto-generation stops the grid from adding one column per property of the
        // bound source, so only the columns added below appear; each binds to its data through
        // DataPropertyName, while Name is the key for lookups such as Columns["Counts"].
        dvg.AutoGenerateColumns = false;
        //名字
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.ParameterName),
            DataPropertyName = "Name",
            Name = "Name",
            Width = 72,
            ReadOnly = false
        });

        //重复
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.Count),
            DataPropertyName = "Counts",
            Name = "Counts",
            Width = 72,
            ReadOnly = false
        });

        // The shared sampling columns go right after Name and Counts, so their position depends on
        // this call order; the valve column inside them exists only when N2207 or N3608
        // interaction is enabled.
        CreateMidPublicCol(dvg);
        // Adds four more columns only for the Minute module type. For example, a Minute module
        // with N2207 enabled ends with 12 columns (2 here, 5 shared, 4 nitrogen, 1 time), while a
        // non-Minute module with neither valve option ends with 7.
        CreateN6500Col(dvg);

        DataGridViewTextBoxColumn sampleStart = new DataGridViewTextBoxColumn()//样品开始时间
        {
            HeaderText = PubLangSer.Lang(Langs.InTime),
            DataPropertyName = "InTime",
            Name = "InTime",
            Width = 72,
            ReadOnly = true 
        };

        // The format string only affects display when the bound InTime value is a DateTime; a
        // value bound as text is shown unchanged.
        sampleStart.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
        dvg.Columns.Add(sampleStart);



        // Called after all columns exist; the grid is passed to HelperWin.DoubleBuffered with
        // true.
        HelperWin.DoubleBuffered(dvg, true);
        // Handling DataError keeps the grid from showing its default error dialog when a cell
        // value cannot be formatted or parsed, for example a stored value missing from a combo
        // column's list; the empty handler simply drops such errors.
        dvg.DataError += Dvg_DataError;
    }
    /// <summary>
    /// 生成任务列表
    /// </summary>
    /// <param name="dvg"></param>
    public static void CreateExperRecordCol(DataGridView dvg)
    {
        // Columns are added by hand, so the display order is exactly the order of the Add calls
        // below, and the N6500 columns land between Remarks and the injection-time column.
        dvg.AutoGenerateColumns = false;
        //样品名称
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.SampleName),
            DataPropertyName = "SampleName",
            Name = "SampleName",
            Width = 160,
            DefaultCellStyle = CellStyle,
            ReadOnly = false
        });


        // Inserts the sampling volume, flow, mode, optional valve and method columns right after
        // the sample name.
        CreateMidPublicCol(dvg);
        // The state column is bound but hidden, so its value still travels with the row while the
        // user never sees it; DataGridViewToCSV also skips it because it exports visible columns
        // only.
        DataGridViewComboBoxColumn cmbState = new DataGridViewComboBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.State),
            DataPropertyName = "State",
            Name = "State",
            DefaultCellStyle = CellStyle,
            ReadOnly = false,
            Visible = false,
        };
        cmbState.FlatStyle = FlatStyle.Popup;
        cmbState.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        // An empty or null State cell is shown as the text Free instead of a blank.
        cmbState.DefaultCellStyle.NullValue = ("Free");
        // The list of allowed states is keyed by the current module name, so each module type can
        // offer its own state set.
        HelperWin.BindingSource2(cmbState, HelperDAL.ModuleName + "StateType");
        dvg.Columns.Add(cmbState);

        // The description column is read-only in the grid; its text can only change through the
        // bound data.
        dvg.Columns.Add(new DataGridViewTextBoxColumn()//描述
        {
            HeaderText = PubLangSer.Lang(Langs.Describe),
            DataPropertyName = "Discrible",
            Name = "Discrible",
            DefaultCellStyle = CellStyle,
            ReadOnly = true
        });
        // Remarks has no width set, so it keeps the grid's default column width.
        dvg.Columns.Add(new DataGridViewTextBoxColumn()//备注
        {
            HeaderText = PubLangSer.Lang(Langs.Remarks),
            DataPropertyName = "Remarks",
            Name = "Remarks",
            ReadOnly = false
        });

        // Created here but added only after CreateN6500Col runs, which is why the injection-time
        // column follows the nitrogen columns rather than Remarks.
        DataGridViewTextBoxColumn sampleStart = new DataGridViewTextBoxColumn()//样品开始时间
        {
            HeaderText = PubLangSer.Lang(Langs.InjectionTime),
            DataPropertyName = "InjectionTime",
            Name = "InjectionTime",
            Width = 150,
            ReadOnly = true,
        };
        // Adds the IsDouble, OnTimeInt, On30MinInt and Internal columns when the module type is
        // Minute, and nothing otherwise.
        CreateN6500Col(dvg);
        // Shows a DateTime injection time as year-month-day and 24-hour time down to the second.
        sampleStart.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
        dvg.Columns.Add(sampleStart);

        // AnalysisName stays editable and uses the shared centred style.
        dvg.Columns.Add(new DataGridViewTextBoxColumn()//分析名称
        {
            HeaderText = PubLangSer.Lang(Langs.AnalysisName),
            DataPropertyName = "AnalysisName",
            Name = "AnalysisName",
            DefaultCellStyle = CellStyle,
            ReadOnly = false,
            Width = 96
        });

        // A second time column bound to InTime, placed last; it is read-only and uses the same
        // date-time format as the injection time.
        DataGridViewTextBoxColumn endTime = new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.InTime),
            DataPropertyName = "InTime",
            Name = "InTime",
            Width = 150,
            ReadOnly = true 
        };
        endTime.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
        dvg.Columns.Add(endTime);






        // Done only after every column has been added, as in the other builders.
        HelperWin.DoubleBuffered(dvg, true);
        // Same empty handler as the other layouts, so bad cell values are dropped silently here
        // too.
        dvg.DataError += Dvg_DataError;
    }


    /// <summary>
    /// 生成通用列
    /// </summary>
    /// <param name="dvg"></param>
    private static void CreateMidPublicCol(DataGridView dvg)
    {
        // Every column here uses the shared static CellStyle, so changing that object's properties
        // recentres or restyles all of these columns at once.
        dvg.Columns.Add(new DataGridViewTextBoxColumn()//采气量
        {
            HeaderText = PubLangSer.Lang(Langs.SetVolume),
            DataPropertyName = "SetVolume",
            Name = "SetVolume",
            Width = 72,
            DefaultCellStyle = CellStyle,
            ReadOnly = false
        });

        dvg.Columns.Add(new DataGridViewTextBoxColumn()//采样流速
        {
            HeaderText = PubLangSer.Lang(Langs.SampleFlow),
            DataPropertyName = "SampleFlow",
            Name = "SampleFlow",
            Width = 56,
            DefaultCellStyle = CellStyle,
            ReadOnly = false
        });
        // The sampling-mode choices come from the SampleType list that HelperWin.BindingSource
        // loads, so a stored SampleMode that is missing from that list triggers the swallowed
        // DataError.
        DataGridViewComboBoxColumn cmbSampleMode = new DataGridViewComboBoxColumn()//采样方式
        {
            HeaderText = PubLangSer.Lang(Langs.SampleMode), //采样方式
            DataPropertyName = "SampleMode",
            Name = "SampleMode",
            DefaultCellStyle = CellStyle,
            ReadOnly = false,
            Width = 72
        };
        // Flat style with DisplayStyle Nothing hides the drop-down button until the cell is
        // edited, so the column reads like plain text.
        cmbSampleMode.FlatStyle = FlatStyle.Flat;
        cmbSampleMode.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        HelperWin.BindingSource(cmbSampleMode, "SampleType", null, "Value");
        dvg.Columns.Add(cmbSampleMode);




        // The N2207 setting takes precedence: when it is on, the N3608 branch is never checked, so
        // at most one valve-mode column is added.
        if (Obvalio.Core.SystemSetting.Default.EnableN2207Interaction)//N2207 工作模式
        {

            // Binds to N2207Valve; the header joins the translated binary-valve and mode words.
            DataGridViewComboBoxColumn cmbN2470MODE = new DataGridViewComboBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.BinaryValve) + PubLangSer.Lang(Langs.Mode),
                DataPropertyName = "N2207Valve",
                Name = "N2207Valve",
                DefaultCellStyle = CellStyle,
                ReadOnly = false,
                Width = 56
            };
            cmbN2470MODE.FlatStyle = FlatStyle.Flat;
            cmbN2470MODE.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            dvg.Columns.Add(cmbN2470MODE);


            // The valve list is loaded only when the N2207 interaction object exists; otherwise
            // the column has no items.
            if (HelperDAL.n2207Interaction != null) cmbN2470MODE.DataSource = HelperDAL.n2207Interaction.GetSequenceList(HelperDAL.ModuleName);
            // The list items are read through their Item2 property for the shown text and Item1
            // for the stored value.
            cmbN2470MODE.DisplayMember = "Item2";
            cmbN2470MODE.ValueMember = "Item1";


        }

        else
        {
            // Reached only when N2207 interaction is off.
            if (Core.SystemSetting.Default.EnableN3608Interaction)
            {
                // Binds to N3608Valve and is built like the N2207 column.
                DataGridViewComboBoxColumn cmbN2470MODE = new DataGridViewComboBoxColumn()
                {
                    HeaderText = PubLangSer.Lang(Langs.QuantitativeValve) + PubLangSer.Lang(Langs.Mode),
                    DataPropertyName = "N3608Valve",
                    Name = "N3608Valve",
                    DefaultCellStyle = CellStyle,
                    ReadOnly = false,
                    Width = 56
                };
                cmbN2470MODE.FlatStyle = FlatStyle.Flat;
                cmbN2470MODE.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                dvg.Columns.Add(cmbN2470MODE);
                // No DisplayMember or ValueMember is set, so each entry of LsInjectionValve is
                // both the shown text and the value written to N3608Valve.
                if (HelperDAL.n3608Interaction != null) cmbN2470MODE.DataSource = HelperDAL.n3608Interaction.LsInjectionValve;

            }
        }
        // Method choices come from the current module's ParamSetting list, with the Key field used
        // both as the shown text and as the stored ConfigName.
        DataGridViewComboBoxColumn procNameCol = new DataGridViewComboBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.MethodName),//方案名称
            DataPropertyName = "ConfigName",
            Name = "ConfigName",
            DefaultCellStyle = CellStyle,
            ReadOnly = false,
            Width = 72
        };
        procNameCol.FlatStyle = FlatStyle.Flat;
        procNameCol.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        HelperWin.BindingSource(procNameCol, HelperDAL.ModuleName + "ParamSetting", "Key", "Key");
        dvg.Columns.Add(procNameCol);

    }
    /// <summary>
    /// 设置微正压的团队
    /// </summary>
    /// <param name="dvg"></param>
    private static void CreateN6500Col(DataGridView dvg)
    {
        // All four nitrogen-control columns depend on this one check; other module types get none
        // of them, and any bound IsDouble or On...Int fields are then simply not shown.
        if (HelperDAL.ModuleType == ModulesType.Minute)
        {
            DataGridViewComboBoxColumn cmbIsDoubleType = new DataGridViewComboBoxColumn()//单双路开关
            {
                HeaderText = PubLangSer.Lang(Langs.Column),    //气路
                DataPropertyName = "IsDouble",
                Name = "IsDouble",
                ReadOnly = false,
                Width = 56
            };
            cmbIsDoubleType.FlatStyle = FlatStyle.Flat;
            cmbIsDoubleType.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            // The single/double gas-path options come from the N6500IsDoubleType list.
            HelperWin.BindingSource2(cmbIsDoubleType, "N6500IsDoubleType");
            dvg.Columns.Add(cmbIsDoubleType);

            // TrueValue 1 and FalseValue 0 let the check box read and write the integer field
            // OnTimeInt directly, instead of requiring a bool.
            DataGridViewCheckBoxColumn checkOpen = new DataGridViewCheckBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.Open),
                DataPropertyName = "OnTimeInt",
                Name = "OnTimeInt",
                TrueValue = 1,
                FalseValue = 0,
                Width = 56,
                ReadOnly = false
            };

            dvg.Columns.Add(checkOpen);

            // The variable is reused for a second check box bound to On30MinInt with the same 1/0
            // mapping; the first column is already in the grid, so reassigning it is harmless.
            checkOpen = new DataGridViewCheckBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.Clean30minOpen),
                DataPropertyName = "On30MinInt",
                Name = "On30MinInt",
                TrueValue = 1,
                FalseValue = 0,
                Width = 56,
                ReadOnly = false
            };

            // Next comes the read-only Internal column, which shows whether the 6500 nitrogen
            // control is built in.
            dvg.Columns.Add(checkOpen);
            //是否内置6500氮气控制
            dvg.Columns.Add(new DataGridViewTextBoxColumn()
            {
                HeaderText = PubLangSer.Lang(Langs.N6500Control),
                DataPropertyName = "Internal",
                Name = "Internal",
                DefaultCellStyle = CellStyle,
                Width = 56,
                ReadOnly = true
            });

        }
    }

    /// <summary>
    /// 创建参数列
    /// </summary>
    /// <param name="dvg"></param>
    public static void CreateParaCol(DataGridView dvg)

    {


        // The parameter grid has its own fixed layout and does not use the shared sampling or
        // N6500 columns.
        dvg.AutoGenerateColumns = false;
        //参数ID
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.ParaProperty),
            DataPropertyName = "ParaPropertyName",
            Name = "ParaPropertyName",
            Width = 100,
            DefaultCellStyle = CellStyle,
            ReadOnly = true
        });
        //参数名
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.ParameterName),
            DataPropertyName = "ParaName",
            Name = "ParaName",
            Width = 200,
            MinimumWidth = 200,
            DefaultCellStyle = CellStyle,
            ReadOnly =  false
        });
        //实际值      
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.ActualValue),
            DataPropertyName = "Value",
            Name = "ActualValue",
            Width = 200,
            DefaultCellStyle = CellStyle,
            ReadOnly = true
        });
        //读寄存器前
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = string.Format("{0}({1})", PubLangSer.Lang(Langs.Register), Langs.RTUOriginalValue),
            DataPropertyName = "Input",
            Name = "InputValue",
            Width = 200,
            DefaultCellStyle = CellStyleColor,
            ReadOnly = true
        });


        // The combo shows each item's Content and stores its Index into RTUOriginalValue; both
        // members are set before HelperWin.BindingSource2 fills the list.
        string DisplayMemberName = "Content";
        string ValueMemberName = "Index";
        DataGridViewComboBoxColumn ddlDataSource = new DataGridViewComboBoxColumn()
        {

            HeaderText = string.Format("{0}({1})", PubLangSer.Lang(Langs.Register), Langs.ModifiedValue),
            DataPropertyName = "RTUOriginalValue",
            Name = "dataSource",
            ReadOnly = false,
            Width = 150
        };
        ddlDataSource.FlatStyle = FlatStyle.Flat;
        ddlDataSource.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
        ddlDataSource.DisplayMember = DisplayMemberName;
        ddlDataSource.ValueMember = ValueMemberName;
        // This column uses the same N6500IsDoubleType list as the gas-path column of the
        // experiment grids.
        HelperWin.BindingSource2(ddlDataSource, "N6500IsDoubleType");


        dvg.Columns.Add(ddlDataSource);

        // The Read check box maps IsAutoBegin to 1 when checked and 0 when cleared.
        DataGridViewCheckBoxColumn checkOpen = new DataGridViewCheckBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.Read),
            DataPropertyName = "IsAutoBegin",
            Name = "Read",
            TrueValue = 1,
            FalseValue = 0,
            MinimumWidth = 10,
            ReadOnly = false
        };
        dvg.Columns.Add(checkOpen);

         

        // Remarks are read-only, with at least 200 pixels of width.
        dvg.Columns.Add(new DataGridViewTextBoxColumn()
        {
            HeaderText = PubLangSer.Lang(Langs.Remarks),
            DataPropertyName = "RTURemark",
            Name = "RTURemark",
            MinimumWidth = 200,
            DefaultCellStyle = CellStyle,
            ReadOnly = true
        });
        // Hiding the row headers drops the left selector column, leaving only data columns.
        dvg.RowHeadersVisible = false;


        HelperWin.DoubleBuffered(dvg, true);
        dvg.DataError += Dvg_DataError;
    }

    /// <summary>
    /// Shared by all three layouts; an empty body marks the error as seen without acting on it,
    /// which suppresses the grid's own error dialog.
    /// </summary>
    private static void Dvg_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    /// <summary>
    /// One static style object shared by every column that is given it, in every grid these
    /// builders create; mutating it affects them all.
    /// </summary>
    public static DataGridViewCellStyle CellStyle = new DataGridViewCellStyle() { Alignment = DataGridViewContentAlignment.MiddleCenter };
    /// <summary>
    /// A separate style object, with the same centring as CellStyle for now, so the register input
    /// column can be styled on its own without touching the other columns.
    /// </summary>
    public static DataGridViewCellStyle CellStyleColor = new DataGridViewCellStyle() { Alignment = DataGridViewContentAlignment.MiddleCenter };

}
/// <summary>
/// 导出6500数据
/// </summary>
public class HelperExport6500
{
    /// <summary>
    /// Joins the column names with commas into a header line, then writes each row with every value
    /// followed by a comma; a DBNull cell becomes empty text through ToString. All lines are saved
    /// through the List overload of CSVHelper.ListToCSV, which writes one line per entry.
    /// </summary>
    public static void ExportToExel_DataTable(DataTable dataTable)
    {
        List<string> csv = new List<string>();
        if (dataTable.Rows.Count < 0)
        {
            return;
        }
        //将DataTable导出
        string strRow = string.Empty;
        //写列名  
        for (int i = 0; i < dataTable.Columns.Count; i++)
        {
            if (i == dataTable.Columns.Count - 1)
            {
                strRow += dataTable.Columns[i].ColumnName;
            }
            else
            {
                strRow += dataTable.Columns[i].ColumnName + ',';
            }
        }
        // The header becomes the first entry, so it is the first line of the file.
        csv.Add(strRow);
        //写行值 
        for (int i = 0; i < dataTable.Rows.Count; i++)
        {
            string strRowvalues = string.Empty;
            for (int j = 0; j < dataTable.Columns.Count; j++)
            {

                strRowvalues = strRowvalues + dataTable.Rows[i][j].ToString() + ',';

            }
            csv.Add(strRowvalues);

        }

        // There is no try block here, so an exception while building the lines reaches the caller;
        // the write itself is guarded inside ListToCSV.
        CSVHelper.ListToCSV(csv);
    }
    /// <summary>
    /// Writes one column per public property of T, with the property names as the header. For a
    /// type with properties A and B and an item where A is 1 and B is null, the header is A,B and
    /// the row is 1,, since a null value adds only a comma. Any exception is logged, and if it
    /// happens before saving, no dialog appears.
    /// </summary>
    public static void ExportToExel_List<T>(List<T> ts)
    {
        try
        {
            List<string> csv = new List<string>();
            Type type = typeof(T);
            if (ts.Count < 0)
            {
                return;
            }
            //写列名
            string strRow = string.Empty;
            // Both the header and every row walk this same array, which keeps the values lined up
            // under their names.
            MemberInfo[] pops = type.GetProperties();
            int m = 0;
            foreach (var item in pops)
            {
                if (m == pops.Length - 1)
                {
                    strRow += item.Name;
                }
                else
                {
                    strRow += item.Name + ',';
                }
                m++;
            }
            csv.Add(strRow);
            //写行值
            for (int i = 0; i < ts.Count; i++)
            {
                string strRowValue = string.Empty;
                var propertyType = ts[i].GetType();
                for (int j = 0; j < pops.Length; j++)
                {
                    // Each property is looked up again on the item's runtime type by name, so a
                    // subclass item is read through its own property of that name; a null item
                    // throws, and the exception is logged by the catch below.
                    var valueData = propertyType.GetProperty(pops[j].Name).GetValue(ts[i]);
                    if (valueData != null)
                    {
                        strRowValue = strRowValue + valueData + ',';
                    }
                    else
                    {
                        strRowValue = strRowValue + ',';
                    }
                }
                csv.Add(strRowValue);

            }
            CSVHelper.ListToCSV(csv);
        }
        catch (Exception e)
        {
            DuiHelpers.DuiHelperLog.WriteErrorLog(e);
        }
    }

    /// <summary>
    /// Writes one row per history record. With the sample-name option and two components A and B,
    /// the header is SampleName,A,B,InjectionTime,CompletionTime, with a trailing comma, and a row
    /// looks like 'S1,1.2,3.4,injection time,time, with a trailing comma. Without the option, only
    /// the component values and the record time are written.
    /// </summary>
    public static void ExportToExel_List(List<HistoricalConData> lshis, bool isHasSampleName)
    {
        try
        {
            StringBuilder sb = new StringBuilder(512);
            int count = lshis.Count;
            //数据

            if (isHasSampleName)
            {
                sb.Append(PubLangSer.Lang(Langs.SampleName));
                sb.Append(',');
            }
            // When the language is CN the header uses each component's CN name, and for any other
            // language its EN name; the rows below walk the same component list, so the columns
            // line up in either case.
            if (Core.PubLangSer.Language == "CN")
            {
                foreach (ComponentItem item in Chromatogram.HelperComponent.Single.ComponentList)
                {
                    sb.Append(item.CN);
                    sb.Append(',');
                }
            }
            else
            {
                foreach (ComponentItem item in Chromatogram.HelperComponent.Single.ComponentList)
                {
                    sb.Append(item.EN);
                    sb.Append(',');
                }
            }
            if (isHasSampleName)
            {
                sb.Append(PubLangSer.Lang(Langs.InjectionTime));
                sb.Append(',');
            }
            sb.Append(PubLangSer.Lang(Langs.CompletionTime));
            sb.AppendLine(",");

            for (int i = 0; i < count; i++)
            {
                HistoricalConData data = lshis[i];
                var propertyType = data.GetType();
                if (isHasSampleName)
                {
                    // A single apostrophe is written before the sample name, and it becomes part
                    // of that cell's text in the file.
                    sb.Append('\'');
                    sb.Append(data.SampleName);
                    sb.Append(',');
                }
                foreach (ComponentItem item in Chromatogram.HelperComponent.Single.ComponentList)
                {
                    // item.Field must name a public property of the record; if it does not,
                    // GetProperty returns null, the call throws, and the catch logs it, so no file
                    // is saved. A null property value adds nothing before the comma.
                    sb.Append(propertyType.GetProperty(item.Field).GetValue(data));
                    sb.Append(',');
                }
                if (isHasSampleName)
                {
                    sb.Append(data.InjectionTime);
                    sb.Append(',');
                }
                // The record's Time fills the CompletionTime column.
                sb.Append(data.Time);
                sb.AppendLine(",");

            }


            // The whole text goes out in one piece through the string overload, which writes it
            // with one WriteLine.
            CSVHelper.ListToCSV(sb.ToString());
        }
        catch (Exception e)
        {
            DuiHelpers.DuiHelperLog.WriteErrorLog(e);
        }
    }


    /// <summary>
    /// Writes one row per peak, made of the peak name plus the requested fields in the given order.
    /// For example, the fields Height and AreaNet give the header name, height, net area, then an
    /// empty cell, and rows such as P1,12.5,340,,. Any exception, such as a null sample or field
    /// list, is logged and nothing is saved.
    /// </summary>
    public static void ExportToExel_List(ChromatogramComponent.Sample sample, List<string> fields)
    {
        try
        {
            StringBuilder sb = new StringBuilder(512);
            List<ChromatogramComponent.Peak> ls = sample.PeakList;
            int count = ls.Count;
            //数据


            sb.Append(PubLangSer.Lang(Langs.PeakName));
            sb.Append(',');
           
            foreach(string field in fields)
            {
                // Only five field keys are recognised; any other key still adds a comma, leaving a
                // blank column, so header and row positions stay the same.
                switch (field)
                {
                    case "Concentration":
                        sb.Append(PubLangSer.Lang(Langs.Concentration));
                        break;
                    case "Height":
                        sb.Append(PubLangSer.Lang(Langs.PeakHeight));
                        break;
                    case "AreaNet":
                        sb.Append(PubLangSer.Lang(Langs.AreaNetOfResult));
                        break;
                    case "TopTime":
                        sb.Append(PubLangSer.Lang(Langs.PeakTime));
                        break;
                    case "CalibrationFormula":
                        sb.Append(PubLangSer.Lang(Langs.CalibrationFormula));
                        break;
                }
                sb.Append(',');
            }
            sb.AppendLine(",");

            for (int i = 0; i < count; i++)
            {
                ChromatogramComponent.Peak peak = ls[i];
                string name = peak.Name;
                sb.Append(name);
                sb.Append(',');
                foreach (string field in fields)
                {
                    // This switch uses the same keys and order as the header switch, so each value
                    // lands under its translated title.
                    switch (field)
                    {
                        case "Concentration":
                            sb.Append(peak.Concentration);
                            break;
                        case "Height":
                            sb.Append(peak.Height);
                            break;
                        case "AreaNet":
                            sb.Append(peak.AreaNet);
                            break;
                        case "TopTime":
                            sb.Append(peak.TopTime);
                            break;
                        case "CalibrationFormula":
                            sb.Append(peak.CalibrationFormula);
                            break;
                    }
                    sb.Append(',');
                }
                sb.AppendLine(",");
            }


            CSVHelper.ListToCSV(sb.ToString());
        }
        catch (Exception e)
        {
            DuiHelpers.DuiHelperLog.WriteErrorLog(e);
        }
    }

    /// <summary>
    /// Builds the same header and rows as ExportToExel_List&lt;T&gt;: property names from T, values
    /// read by name from each item's runtime type, and null values left empty.
    /// </summary>
    public static void ExportToExel_Lists<T>(List<T> ts)
    {
        try
        {
            List<string> csv = new List<string>();
            Type type = typeof(T);
            if (ts.Count < 0)
            {
                return;
            }
            //写列名
            string strRow = string.Empty;
            MemberInfo[] pops = type.GetProperties();
            int m = 0;
            foreach (var item in pops)
            {
                if (m == pops.Length - 1)
                {
                    strRow += item.Name;
                }
                else
                {
                    strRow += item.Name + ',';
                }
                m++;
            }
            csv.Add(strRow);
            //写行值
            for (int i = 0; i < ts.Count; i++)
            {
                string strRowValue = string.Empty;
                var propertyType = ts[i].GetType();
                for (int j = 0; j < pops.Length; j++)
                {
                    var valueData = propertyType.GetProperty(pops[j].Name).GetValue(ts[i]);
                    if (valueData != null)
                    {
                        strRowValue = strRowValue + valueData + ',';
                    }
                    else
                    {
                        strRowValue = strRowValue + ',';
                    }
                }
                csv.Add(strRowValue);

            }
            CSVHelper.ListToCSV(csv);
        }
        catch (Exception e)
        {
            DuiHelpers.DuiHelperLog.WriteErrorLog(e);
        }
    }
}
/// <summary>
/// Each public method opens a SaveFileDialog, whose default name is the current local time as a
/// fourteen-digit year-to-second stamp, and writes only after the user confirms.
/// </summary>
public class CSVHelper
{
    /// <summary>
    /// Returns true only when the user confirms and every line is written; it returns false when
    /// the dialog is cancelled and also when writing fails, in which case the error text is shown
    /// in a message box.
    /// </summary>
    public static bool DataTableToCSV(DataTable table)
    {

        bool sign = false;
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Excel CSV File (*.csv)|*.csv";
        dlg.FileName = DateTime.Now.ToString("yyyyMMddHHmmss");
        dlg.FilterIndex = 0;
        dlg.RestoreDirectory = true;
        dlg.CreatePrompt = false;
        dlg.Title = "Save To CSV File";

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            string l = ",";
            Stream myStream = dlg.OpenFile();
            // Code page 0 asks the platform for its default encoding, so the byte encoding of the
            // file depends on the machine and runtime where it is saved.
            StreamWriter sw = new StreamWriter(myStream, System.Text.Encoding.GetEncoding(0));
            try
            {
                string str = "";
                //写列名  
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    // Every column name is followed by a comma, including the last.
                    str += table.Columns[i].ColumnName + l;
                }
                sw.WriteLine(str);
                //写行值 
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string tempStr = "";
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        // A DBNull cell turns into empty text through ToString.
                        tempStr = tempStr + table.Rows[i][j]?.ToString() + l;
                    }
                    sw.WriteLine(tempStr);
                }
                sw.Close();
                myStream.Close();
                sign = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                sw.Close();
                myStream.Close();
            }
        }
        return sign;
    }

    /// <summary>
    /// Writes each element's ToString on its own line, and a null element gives an empty line. The
    /// export helpers pass lists of already-joined strings, so each string becomes one line of the
    /// file.
    /// </summary>
    public static bool ListToCSV<T>(List<T> table)
    {
        bool sign = false;
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Excel CSV File (*.csv)|*.csv";
        dlg.FileName = DateTime.Now.ToString("yyyyMMddHHmmss");
        dlg.FilterIndex = 0;
        dlg.RestoreDirectory = true;
        dlg.CreatePrompt = false;
        dlg.Title = "Save To CSV File";

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            Stream myStream = dlg.OpenFile();
            StreamWriter sw = new StreamWriter(myStream, System.Text.Encoding.GetEncoding(0));
            try
            {
                //写值 
                for (int i = 0; i < table.Count; i++)
                {
                    string tempStr = "";
                    tempStr += table[i]?.ToString();
                    sw.WriteLine(tempStr);
                }
                sw.Close();
                myStream.Close();
                sign = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                sw.Close();
                myStream.Close();
            }
        }
        return sign;
    }

    /// <summary>
    /// Writes the given text as a single block followed by one line break; the caller must already
    /// have put line breaks between rows, as the StringBuilder exports do.
    /// </summary>
    public static bool ListToCSV(string strvalue)
    {


        bool sign = false;
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Excel CSV File (*.csv)|*.csv";
        dlg.FileName = DateTime.Now.ToString("yyyyMMddHHmmss");
        dlg.FilterIndex = 0;
        dlg.RestoreDirectory = true;
        dlg.CreatePrompt = false;
        dlg.Title = "Save To CSV File";

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            Stream myStream = dlg.OpenFile();
            StreamWriter sw = new StreamWriter(myStream, System.Text.Encoding.GetEncoding(0));
            try
            {

                sw.WriteLine(strvalue);


                sw.Close();
                myStream.Close();
                sign = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                sw.Close();
                myStream.Close();
            }
        }
        return sign;
    }

    /// <summary>
    /// Exports only visible columns, using their header text as titles, so hidden bound columns
    /// such as State are left out; values come from the cells' Value, so the column's display
    /// format is not applied. It has no return value, and a failure is only shown in a message box.
    /// </summary>
    public static void DataGridViewToCSV(DataGridView dgv)
    {

        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Excel CSV File (*.csv)|*.csv";
        dlg.FileName = DateTime.Now.ToString("yyyyMMddHHmmss");
        dlg.FilterIndex = 0;
        dlg.RestoreDirectory = true;
        // Unlike the other save dialogs, this one asks before creating a file that does not exist
        // yet.
        dlg.CreatePrompt = true;
        dlg.Title = "Save To CSV File";

        string l = ",";
        if (dlg.ShowDialog() == DialogResult.OK)
        {
            Stream myStream = dlg.OpenFile();
            StreamWriter sw = new StreamWriter(myStream, System.Text.Encoding.GetEncoding(0));
            try
            {
                string str = "";
                //写列名  
                for (int i = 0; i < dgv.Columns.Count; i++)
                {
                    if (dgv.Columns[i].Visible)
                    {
                        str += dgv.Columns[i].HeaderText + l;
                    }
                }
                sw.WriteLine(str);
                //写行值 
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    string tempStr = "";
                    for (int j = 0; j < dgv.Columns.Count; j++)
                    {
                        if (dgv.Columns[j].Visible)
                        {
                            // The visibility check matches the header loop, so each value stays
                            // under its title; a null cell value adds only the comma.
                            tempStr = tempStr + dgv.Rows[i].Cells[j].Value?.ToString() + l;
                        }
                    }
                    sw.WriteLine(tempStr);
                }
                sw.Close();
                myStream.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                sw.Close();
                myStream.Close();
            }
        }
    }



}
}
