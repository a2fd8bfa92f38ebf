/*
 * Keeps chromatogram peak-detection, baseline and display settings as process-wide static fields
 * and persists them to a configuration file through .NET custom serialization. Instances hold no
 * state of their own: GetObjectData copies the current static values into the SerializationInfo,
 * and the deserialization constructor copies stored values back into the statics. Saving therefore
 * builds a throwaway instance and hands it to the file serializer, while loading restores the
 * settings as a side effect of deserializing that instance. Both file methods report success with
 * an empty string and failure with a localized message followed by the exception text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Runtime.Serialization;


namespace ChromatogramComponent
{
    /// <summary>
    /// With ISerializable, the formatter uses GetObjectData and the (SerializationInfo,
    /// StreamingContext) constructor instead of copying fields, so every setting that should
    /// persist must be added to both, under the same key.
    /// </summary>
    [Serializable]
    public class GlobalParam : ISerializable
    {
        #region 变量定义
        #region 静态变量
        /// <summary>
        /// 峰识别区域(单位：秒，50毫秒)
        /// </summary>
        public static decimal PeakIdentifyWidth = 0.05M;
        /// <summary>
        /// 峰识别开始时间(3秒)
        /// </summary>
        public static decimal PeakStartTime = 3M;
        /// <summary>
        /// 峰识别最小面积(面积无单位)
        /// </summary>
        public static decimal PeakMinArea = 5000;
        /// <summary>
        /// 峰识别最小宽度(2秒)
        /// </summary>
        public static decimal PeakMinWidth = 2M;
        /// <summary>
        /// 峰顶识别偏移类型
        /// </summary>
        public static EmTopIdentifyOffsetType TopIdentifyOffsetType = EmTopIdentifyOffsetType.HalfWidth;
        /// <summary>
        /// 峰顶识别偏移大小(2秒)
        /// </summary>
        public static decimal TopIdentifyOffset = 2M;
        /// <summary>
        /// y坐标最小取值范围
        /// </summary>
        public static decimal YMinRange = 5;
        /// <summary>
        /// 坐标轴y的单位(mV)
        /// </summary>
        public static string AxisYUnit = "mV";
        /// <summary>
        /// 滤波系数(1)
        /// </summary>
        public static int FilterLen = 1;
        /// <summary>
        /// 峰垂直合并(true)
        /// </summary>
        public static bool PeakVerticalMerge = true;
        /// <summary>
        /// 信号从0开始(false)
        /// </summary>
        public static bool SignalFromZero = false;
        /// <summary>
        /// 试验时信号从0开始(false)
        /// </summary>
        public static bool SignalFromZeroWhenTesting = false;

        /// <summary>
        /// 强制峰底时间列表
        /// </summary>
        public static List<decimal> PeakBottomPositionList = new List<decimal>();
        #endregion 静态变量

        #region 基线类型
        /// <summary>
        /// 基线判断时间(30秒)
        /// </summary>
        internal static decimal BaselineJudgeTime = 30;
        /// <summary>
        /// 基线噪声(100微伏)
        /// </summary>
        internal static decimal BaselineNoise = 100;
        /// <summary>
        /// 基线漂移(6000微伏，6毫伏，6x10E-3V，0.006V)
        /// </summary>
        internal static decimal BaselineDrift = 6000;
        #endregion 基线类型

        #region 定容公式
        /// <summary>
        /// 理论塔板数公式
        /// </summary>
        internal static int PlateNumFormula = 0;
        /// <summary>
        /// 分离度公式
        /// </summary>
        internal static int ResolutionFormula = 0;
        #endregion 定容公式

        #region 根据标定出峰
        /// <summary>
        /// 根据标定出峰（true）
        /// </summary>
        public static bool IdentifyPeakByCalibration = true;
        #endregion 根据标定出峰
        #endregion 变量定义

        /// <summary>
        /// 构造函数
        /// </summary>
        internal GlobalParam()
        {

        }

        #region 序列化和反序列化
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each key written here is read back by name in the deserialization constructor;
            // renaming a key on one side only makes that value fail to load.
            info.AddValue("PeakIdentifyWidth", PeakIdentifyWidth);
            info.AddValue("PeakStartTime", PeakStartTime);
            info.AddValue("PeakMinArea", PeakMinArea);
            info.AddValue("PeakMinWidth", PeakMinWidth);
            info.AddValue("TopIdentifyOffsetType", TopIdentifyOffsetType);
            info.AddValue("TopIdentifyOffset", TopIdentifyOffset);
            info.AddValue("YMinRange", YMinRange);
            info.AddValue("FilterLen", FilterLen);
            info.AddValue("AxisYUnit", AxisYUnit);
            info.AddValue("BaselineJudgeTime", BaselineJudgeTime);
            info.AddValue("BaselineNoise", BaselineNoise);
            info.AddValue("BaselineDrift", BaselineDrift);
            info.AddValue("PlateNumFormula", PlateNumFormula);
            info.AddValue("ResolutionFormula", ResolutionFormula);            
            info.AddValue("PeakVerticalMerge",PeakVerticalMerge);
            info.AddValue("SignalFromZero",SignalFromZero);
            info.AddValue("SignalFromZeroWhenTesting",SignalFromZeroWhenTesting);
            // The list is stored as one object value, so its element type must stay decimal for
            // the cast used when reading it back.
            info.AddValue("PeakBottomPositionList",PeakBottomPositionList);
            info.AddValue("IdentifyPeakByCalibration",IdentifyPeakByCalibration);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        internal GlobalParam(SerializationInfo info, StreamingContext context)
        {
            // All reads share one try block, so the first missing or mistyped key aborts the rest:
            // fields read before it take the stored values and fields after it keep their current
            // values. For example, a file without "PeakVerticalMerge" still restores the numeric
            // and formula settings but leaves PeakVerticalMerge, both signal flags, the
            // bottom-position list and IdentifyPeakByCalibration unchanged. A key added at the end
            // of this sequence only affects itself when absent.
            try
            {
               
                PeakStartTime = info.GetDecimal("PeakStartTime");
                PeakMinArea = info.GetDecimal("PeakMinArea");
                PeakMinWidth = info.GetDecimal("PeakMinWidth");
                // The enum was written as an object, so it is read with GetValue and its type
                // rather than a typed getter.
                TopIdentifyOffsetType = (EmTopIdentifyOffsetType)info.GetValue("TopIdentifyOffsetType", typeof(EmTopIdentifyOffsetType));
                TopIdentifyOffset = info.GetDecimal("TopIdentifyOffset");
                YMinRange = info.GetDecimal("YMinRange");
                BaselineJudgeTime = info.GetDecimal("BaselineJudgeTime");
                BaselineNoise = info.GetDecimal("BaselineNoise");
                BaselineDrift = info.GetDecimal("BaselineDrift");
                FilterLen = info.GetInt32("FilterLen");
                PeakIdentifyWidth = info.GetDecimal("PeakIdentifyWidth");
                AxisYUnit = info.GetString("AxisYUnit");
                PlateNumFormula = info.GetInt32("PlateNumFormula");               
                ResolutionFormula = info.GetInt32("ResolutionFormula");
                PeakVerticalMerge = info.GetBoolean("PeakVerticalMerge");
                SignalFromZero = info.GetBoolean("SignalFromZero");
                SignalFromZeroWhenTesting = info.GetBoolean("SignalFromZeroWhenTesting");
                // Assigning the deserialized list replaces the static reference, so code that kept
                // the previous list object does not see the restored positions.
                PeakBottomPositionList = (List<decimal>)info.GetValue("PeakBottomPositionList", typeof(List<decimal>));
                IdentifyPeakByCalibration = info.GetBoolean("IdentifyPeakByCalibration");
            }
            catch
            { }//捕获所有异常
        }
        #endregion 序列化和反序列化


        #region 文件处理
        /// <summary>
        /// 加载参数文件
        /// </summary>
        /// <returns>string：string.Empty表示成功，其他表示失败</returns>
        public static string LoadGlobalParamFile()
        {
            try
            {
                //加载参数文件
                string configFile = Common.ConfigDir + "ChromatogramConfig.ini";   //配置文件名
                // When the file deserializes to a GlobalParam, its constructor has already written
                // the stored values into the static fields, so the loaded object adds nothing
                // further.
                object value = FileSerializer.LoadObject(configFile);
                if (value != null)
                {                    
                    GlobalParam globalParam = value as GlobalParam;
                }
                return "";
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type and stack trace, not only the message;
                // any nonempty return is the caller's failure signal.
                return UILanguage.GetCommonString("配置文件加载失败") + " " + ex.ToString();
            }
        }

        /// <summary>
        /// 保存参数文件
        /// </summary>
        /// <returns>string：string.Empty表示成功，其他表示失败</returns>
        public static string SaveGlobalParamFile()
        {
            try
            {
                //保存参数文件
                string configFile = Common.ConfigDir + "ChromatogramConfig.ini";   //配置文件名
                // A fresh instance is enough because GetObjectData reads only static fields, so it
                // captures whatever values are current when the serializer calls it.
                GlobalParam globalParam = new GlobalParam();
                FileSerializer.SaveObjectAsync(globalParam, configFile);  //保存到文件                    
                return "";
            }
            catch (Exception ex)
            {
                return UILanguage.GetCommonString("配置文件保存失败") + " " + ex.ToString();
            }
        }
        #endregion 文件处理
    }
}
