/*
 * Static store shared across the program. It holds lists and dictionaries of parameter, device and
 * view-model entries, callback delegates that other classes assign and invoke, register base
 * numbers, serial settings and a recording flag. Address is the only setter that pushes its change
 * to subscribers, through OnChangeAddr. ProgramDir is worked out on first read and then cached for
 * the rest of the run.
 */
using System;
using System.Collections.Generic;
using ShineBus.UI;
using System.ComponentModel;
using DuiHelpers;
namespace ShineBus.Model
{
    /// <summary>
    /// 通用帮助类
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// Each getter returns a fixed constant, and nothing here can change them at run time.
        /// </summary>
        public static class ParallelCount
        {
            public static int First
            {
                get
                {
                    return 4041;
                }
            }
            public static int Sec
            {
                get
                {
                    return 4149;
                }
            }
            public static int Third
            {
                get
                {
                    return 4257;
                }
            }
            public static int Fourth
            {
                get
                {
                    return 3198;
                }
            }
        }
        #region 静态属性和方法
        public static List<ParaInfo> ls_ParaInfo = new List<ParaInfo>();
        /// <summary>
        /// Each key maps to one tuple that bundles a BDC, its view model and its control. The BM
        /// dictionary below follows the same shape.
        /// </summary>
        public static Dictionary<string, Tuple<BDC, VM_PMModelcs,UC_PMPara>> DicPMlst = new Dictionary<string, Tuple<BDC, VM_PMModelcs,UC_PMPara>>();
        public static Dictionary<string, Tuple<BDC, VM_BMModel,UC_BMPara>> DicBMlst = new Dictionary<string, Tuple<BDC, VM_BMModel,UC_BMPara>>();
        public static List<BDC> lstRTUModel = new List<BDC>();
        public static Dictionary<string, UC_BDCPara> dicBdc=new Dictionary<string, UC_BDCPara>();
        public static Dictionary<int, string> PMcountdic=new Dictionary<int, string>();
        public static Dictionary<string, string> dicWaveID = new Dictionary<string, string>();
       
        public static Action<string, BindingList<string>> OnCalculateAction { set; get; }
        public static Action<string, int> OnCeateBM;
        public static Action<Tuple<string, int, string>> OnAfterChangeConfig;
        public static Func<Dictionary<string, string>> OnGetWaveID;
        public static Action<int> OnchangeMultipleDeviceId;
        /// <summary>
        /// 密码
        /// </summary>
        public static string ProgramPassWord = "False";
        /// <summary>
        /// 参数设置所有模块集合
        /// </summary>
        public static List<ModelSetting> ParamSettingLst = new List<ModelSetting>();


        /// <summary>
        /// The default is "1", which the config dialog shows until something assigns Address.
        /// </summary>
        private static string addr = "1";
        public static string Address
        {
            get
            {
                return addr;
            }
            set
            {
                addr = value;
                // Raised on every assignment, even when the value is unchanged. Because of the
                // null-conditional call, no subscriber is required. Subscribers receive the new
                // value.
                OnChangeAddr?.Invoke(addr);
            }
        }
        public static Action<string> OnChangeAddr;
        /// <summary>
        /// These four base numbers have plain setters, so changing them notifies nobody, unlike
        /// Address.
        /// </summary>
        private static int bMSystem = 5400;

        public static int BMSystem
        {
            get { return bMSystem; }
            set { bMSystem = value; }
        }
        private static int bMInterior = 5080;

        public static int BMInterior
        {
            get { return bMInterior; }
            set { bMInterior = value; }
        }
        private static int pMInterior = 4008;

        public static int PMInterior
        {
            get { return pMInterior; }
            set { pMInterior = value; }
        }

        private static int pMSystem = 5000;

        public static int PMSystem
        {
            get { return pMSystem; }
            set { pMSystem = value; }
        }

        #endregion

        #region 路径属性和方法
     
        private static string _ProgramDir = null;
        /// <summary>
        /// 当前程序目录
        /// </summary>
        public static string ProgramDir
        {
            get
            {
                if (_ProgramDir == null)
                {
                    // Replace removes every "\Bin" and is case-sensitive, so "C:\App\Bin" gives
                    // "C:\App". The result is cached, so later changes to the current directory
                    // are ignored.
                    _ProgramDir = System.Environment.CurrentDirectory.Replace("\\Bin","");
                }
                return _ProgramDir;
            }
        }

        #endregion

        #region 普通方法
        public static string thisCommbobox = "";
        public static int BoudRate = 9600;
        public static string KeyUI = "";
        public static bool IsRecord = false;
        /// <summary>
        /// 切换com口
        /// </summary>
        public static Action<List<string>> onChangeComLst;
        #endregion
    }
}
