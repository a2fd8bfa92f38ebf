using Obvalio.Core.DataModel;
using System;
using System.Collections.Generic;

namespace Obvalio.Core
{
    /// <summary>
    /// State the parts share while the program runs: its folder, the settings store, the
    /// communication of each instrument module and the device last heard on it, the logged-in user.
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// The program's folder, without a trailing separator; callers append @"\Config\..." etc.
        /// </summary>
        public static string ProgramDir { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        public static IIniConfig SettingConfig { get; set; }

        public static bool IsServiceInited { get; set; }

        /// <summary>
        /// The logged-in DataModel.User, or null.
        /// </summary>
        public static object LoginUser { get; set; }

        public static Dictionary<ModulesType, OnlineDriveInfo> DicOnlineDriveInfo { get; set; } = new Dictionary<ModulesType, OnlineDriveInfo>();

        /// <summary>
        /// The started communication of each module; GetCommunication reads it.
        /// </summary>
        public static Dictionary<ModulesType, ICommunication> DicCommunication { get; } = new Dictionary<ModulesType, ICommunication>();

        /// <summary>
        /// Null when no communication is started for the module.
        /// </summary>
        public static ICommunication GetCommunication(ModulesType moduleType)
        {
            lock (DicCommunication)
            {
                DicCommunication.TryGetValue(moduleType, out ICommunication communication);
                return communication;
            }
        }
    }
}
