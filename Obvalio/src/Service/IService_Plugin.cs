/*
 * Plugin entry point that registers this assembly's service implementations with the IOC container
 * under their interfaces. Init does no work.
 */
using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.Interface;
using Obvalio.Services;

namespace Obvalio.Service
{
    public class IService_Plugin : IPlugin
    {
        public string PluginName => "Service";

        public string PluginVer => "1.0.0";

        /// <summary>
        /// 用于注册自己的服务
        /// </summary>
        public void RegisterService()
        {
            // The dialogue service and online device list are registered only when the container
            // exists.
            if (IOC.Default != null)
            {
                IOC.Default.Register<IOnlineDriveInfoList, Services.OnlineDriveInfoList>();
                IOC.Default.Register<ICommunicationDialogue, Service.CommunicationDialogue>();
            }
            IOC.Default.Register<ICommunication, Communication>();
            IOC.Default.Register<IIniConfig, SafetyParaIniConfig>();
        }

        public void Init()
        {

        }
    }
}
