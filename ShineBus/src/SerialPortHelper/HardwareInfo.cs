using System;
using System.Collections.Generic;
using System.Management;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// 用来获取串口的管理类
    /// </summary>
    public static class HardwareInfo
    {
        /// <summary>
        /// 获取硬件信息
        /// </summary>
        /// <param name="hardType">硬件类型</param>
        /// <param name="propKey">属性名称</param>
        /// <returns></returns>
        public static string[] GetHardwareInfo(HardwareEnum hardType, string propKey)
        {
            // Collects the value of propKey from every instance of the WMI class named by
            // hardType. Only values containing "COM" are kept, so the result lists serial ports
            // only.
            var strs = new List<string>();
            try
            {
                using (var searcher = new ManagementObjectSearcher("select * from " + hardType))
                {
                    var hardInfos = searcher.Get();
                    foreach (var share in hardInfos)
                    {
                        // A missing property throws here, and the throw only skips that one
                        // instance.
                        try
                        {
                            // Instances without a value for this property are skipped.
                            if (share.Properties[propKey].Value == null) continue;

                            if (share.Properties[propKey].Value.ToString().Contains("COM"))
                                strs.Add(share.Properties[propKey].Value.ToString());
                        }
                        catch
                        {
                        }
                    }
                    searcher.Dispose();
                }
                // On any WMI failure, such as an invalid class name or access being denied, the
                // caller gets an empty array instead of an exception.
                return strs.ToArray();
            }
            catch
            {
                return new string[0];
            }
            finally
            {
                strs = null;
            }
        }
    }
}
