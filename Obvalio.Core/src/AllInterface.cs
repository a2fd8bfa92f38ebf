using Obvalio.Core.DataModel;
using Obvalio.Core.Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;

namespace Obvalio.Core
{
    /// <summary>
    /// 通信接口
    /// </summary>
    public interface ICommunication
    {        
        /// <summary>
        /// 通信控制
        /// </summary>
        Protocol.CommandExecute CommandExt { set; get; }
        /// <summary>
        /// 设备名称
        /// </summary>
        ModulesType ModuleType { get; }
        /// <summary>
        /// 本机IP
        /// </summary>
        string LocalIP { set; get; }  
        /// <summary>
        /// 本机端口
        /// </summary>
        int LocalPort { set; get; }
        /// <summary>
        /// 是否在监听
        /// </summary>
        bool IsListened { set; get; }
        /// <summary>
        /// 是否在线
        /// </summary>
        bool IsOnline { set; get; }
        /// <summary>
        /// 监听状态变化
        /// </summary>
        event Action<bool> OnListened;
        /// <summary>
        /// 监听失败 
        /// 参数 IP地址
        /// </summary>
        event Action<string> OnListenFailded;
        /// <summary>
        /// 请求接收数据事件
        /// 参数 1发送方 2远程发送方 3发送时间 4发送数据
        /// </summary> 
        event Action<ICommunication, IPEndPoint, DateTime, byte[]> OnReciveDataEvent;
        /// <summary>
        /// 发送数据出错
        /// 参数 1发送方 2远程发送方 3发送时间 4发送数据 5错误信息
        /// </summary> 
        event Action<ICommunication, IPEndPoint, DateTime, byte[], string> OnReciveErrorEvent;
        /// <summary>
        /// 已经发送数据事件
        /// 参数 1发送方 2远程发送方 3发送时间 4发送数据
        /// </summary>
        event Action<ICommunication, IPEndPoint, DateTime, byte[]> OnSendDataEvent;

        /// <summary>
        /// 开始监听
        /// </summary>
        void Start(ICommunication communication,System.Net.IPEndPoint listenpoint);
        /// <summary>
        /// 通过模块类型开始监听
        /// </summary>
        /// <param name="moduleType"></param>
        void Start(ModulesType moduleType);
        /// <summary>
        /// 停止监听
        /// </summary>
        void Stop(ICommunication communication, System.Net.IPEndPoint listenpoint);
        /// <summary>
        /// 将数据发送到窗体
        /// </summary>
        /// <param name="communication">发送方/窗体</param>
        /// <param name="remoteEP">远程设备的IP:Point</param>
        /// <param name="data"></param>
        void Send(ICommunication communication,IPEndPoint remoteEP, byte[] data);
    }


    /// <summary>
    /// 简单的消息接口
    /// </summary>
    [Description("消息接口")]
    public interface IMessage {
        /// <summary>
        /// Two overloads: text and raw bytes. Implementations handle each form separately.
        /// </summary>
        void Send(string message);
        void Send(byte[] message);    
    }


    /// <summary>
    /// 插件接口
    /// </summary>
    [Description("插件接口")]
    public interface IPlugin
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        string PluginName { get; }
        /// <summary>
        /// 插件版本
        /// </summary>
        string PluginVer { get; }
        /// <summary>
        /// 为插件注册服务
        /// </summary>
        void RegisterService();
        /// <summary>
        /// 初始化
        /// </summary>
        void Init();
    }


    /// <summary>
    /// 视图内容接口
    /// </summary>
    [Description("视图接口")]
    public interface IView
    {
        /// <summary>
        /// 视图ID
        /// </summary>
        string ViewName { get; }
        /// <summary>
        /// 视图标题
        /// </summary>
        string ViewTitle { set; get; }
        /// <summary>
        /// 视图内容
        /// </summary>
        object ViewContent { get; }
        /// <summary>
        /// 是否用户接口
        /// </summary>
        bool IsUserView { get; }
        /// <summary>
        /// 设置用户权限
        /// </summary>
        void SetUserPower();
        /// <summary>
        /// 关闭界面
        /// </summary>
        void CloseView();
    }

    /// <summary>
    /// 内存分页数据集
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IPagedList<T>
    {
        /// <summary>
        /// Read-only view of one page. HasPreviousPage and HasNextPage are derived from PageIndex,
        /// PageSize and TotalCount by the implementation.
        /// </summary>
        int IndexFrom { get; }
        int PageIndex { get; }
        int PageSize { get; }
        int TotalCount { get; }
        int TotalPages { get; }
        IList<T> Items { get; }
        bool HasPreviousPage { get; }
        bool HasNextPage { get; }
    }


    /// <summary>
    /// 配置接口
    /// </summary>

    public interface IIniConfig
    {
        /// <summary>
        /// dicParalst groups parameter models by group name. The one-argument IniRead reads without
        /// a group.
        /// </summary>
        string IniFileName { get; }//配置文件名称
        Dictionary<string, List<SafetyParaModel>> dicParalst { get; }
        string IniRead(string groupname, string key);//直接读取
        string IniRead(string key);//直接读取
        bool SaveIniFile();//保存     
        /// <summary>
        /// ishasgroupname defaults to true, meaning the file is expected to have group headers
        /// unless the caller says otherwise.
        /// </summary>
        BaseResponse LoadIniFile(string pathname,bool ishasgroupname = true);//加载
        BaseResponse ReadFile(bool ishasgroupname = true);//读取
    }

    /// <summary>
    /// Devices are keyed by an IP:Port string. Find, AddDrive and DelDrive all rely on that same
    /// key form.
    /// </summary>
    public interface IOnlineDriveInfoList
    {
        /// <summary>
        /// 设备列表集合
        /// </summary>
        ObservableCollection<OnlineDriveInfo> OnlineDevices { set; get; }
        /// <summary>
        /// Callback for a change of selected device. It may be unset, so callers should check it
        /// before invoking.
        /// </summary>
        Action<OnlineDriveInfo> ChangeSelOnlineDriveInfo { set; get; }
        /// <summary>
        /// 查找匹配数据
        /// </summary>
        /// <param name="key">IP：Port</param>
        /// <returns></returns>
        OnlineDriveInfo Find(string key);
        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="ipep"></param>
        /// <returns></returns>
        OnlineDriveInfo AddDrive(IPEndPoint ipep);
        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="key"></param>
        void DelDrive(string key);
        /// <summary>
        /// 清空
        /// </summary>
        void Clear();
    }

}
