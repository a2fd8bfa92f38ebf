/*
 * Keeps the observable list of devices that have sent frames, each keyed by its endpoint's
 * ToString text. Find scans the list under _sync. Adds, removals and clears go through
 * IApplication.OnUpdateUI, so the bound collection changes on the UI thread, and they also take
 * _sync so a scan on another thread does not see a half-made change. AddDrive searches again
 * inside the UI callback, so two quick frames from one endpoint add one entry.
 */
using DuiHelpers.MVVM;
using Obvalio.Core;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading;
using Obvalio.Core.Interface;

namespace Obvalio.Services
{
    public class OnlineDriveInfoList : ViewModelBase, IOnlineDriveInfoList
    {
        private ObservableCollection<OnlineDriveInfo> _OnlineDevices = new ObservableCollection<OnlineDriveInfo>();

        private readonly object _sync = new object();

        public ObservableCollection<OnlineDriveInfo> OnlineDevices
        {
            get { return _OnlineDevices; }
            // Replacing the collection is not locked; code holding the old instance keeps using
            // it.
            set { _OnlineDevices = value; base.RaisePropertyChanged("OnlineDevices"); }
        }

        /// <summary>
        /// 查找,根据关键字进行查找,并且返回设备
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public OnlineDriveInfo Find(string key)
        {
            // Scans the whole list under the lock, so with duplicate keys the last match is
            // returned; the result is null when nothing matches.
            OnlineDriveInfo OnlineDriveInfo = null;
            lock (_sync)
            {
                int count = OnlineDevices.Count;
                for (int i = 0; i < count; i++)
                {
                    OnlineDriveInfo ol = OnlineDevices[i];
                    if (ol != null && ol.Key.Equals(key))
                    {
                        OnlineDriveInfo = ol;
                    }
                }
            }
            return OnlineDriveInfo;
        }


        /// <summary>
        /// 用于在通讯中自动上线时,对应的设备应该被选择的方法
        /// </summary>
        public Action<OnlineDriveInfo> ChangeSelOnlineDriveInfo { get; set; }

        private Timer CheckOnlineTimer = null;

        private void CheckOnline(Object state)
        {
        }

        IApplication application = null;

        //在线设备的添加方法
        public OnlineDriveInfo AddDrive(IPEndPoint ipep)
        {
            if (CheckOnlineTimer == null)
            {
                // Timer(callback) starts disabled, so CheckOnline runs only after Change is called
                // on it.
                CheckOnlineTimer = new Timer(CheckOnline);
            }
            string key = ipep.ToString();
            OnlineDriveInfo OnlineDriveInfo = Find(key);
            if (OnlineDriveInfo == null)
            {
                // This local hides the application field and is looked up again on each call for
                // an unknown endpoint.
                IApplication application = DuiHelpers.IOC.Default.GetInstance<IApplication>();
                if (application != null)
                {
                    application.OnUpdateUI(delegate
                    {
                        //省去一次find跑到前面的代码行为处理过程中又有一次找到，所以在UI线程中再找一次
                        OnlineDriveInfo = Find(key);
                        if (OnlineDriveInfo == null)
                        {
                            OnlineDriveInfo = new OnlineDriveInfo()
                            {
                                Key = key,
                                iPEndPoint = ipep,
                            };
                            lock (_sync)
                            {
                                OnlineDevices.Add(OnlineDriveInfo);
                            }
                            // A new entry starts online with LastTime set to now, giving it 5 s
                            // before the receive loop's idle scan marks it offline.
                            OnlineDriveInfo.IsOnline = true;
                            OnlineDriveInfo.LastTime = DateTime.Now;
                        }
                        // Runs for the entry found or created inside the callback.
                        ChangeSelOnlineDriveInfo?.Invoke(OnlineDriveInfo);
                    });
                }
            }

            // For an endpoint not yet listed, the caller gets what the captured variable holds
            // when OnUpdateUI returns; that is the new entry only if the callback has already run.
            return OnlineDriveInfo;
        }

        //在线设备删除方法
        public void DelDrive(string key)
        {
            OnlineDriveInfo OnlineDriveInfo = Find(key);
            if (OnlineDriveInfo != null)
            {
                // Cached in the field after the first lookup; nothing is removed when no
                // IApplication is registered.
                if (application == null)
                    application = DuiHelpers.IOC.Default.GetInstance<IApplication>();
                if (application != null)
                {
                    application.OnUpdateUI(delegate
                    {
                        lock (_sync)
                        {
                            OnlineDevices.Remove(OnlineDriveInfo);
                        }
                    });
                }
            }
        }

        //清除所有在线设备	
        public void Clear()
        {
            // The clear happens when OnUpdateUI runs the delegate, not necessarily before this
            // method returns.
            if (application == null)
                application = DuiHelpers.IOC.Default.GetInstance<IApplication>();
            if (application != null)
            {
                application.OnUpdateUI(delegate
                {
                    lock (_sync)
                    {
                        OnlineDevices.Clear();
                    }
                });
            }
        }
    }
}
