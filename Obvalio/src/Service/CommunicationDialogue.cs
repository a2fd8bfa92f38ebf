/*
 * Collects and formats serial traffic for display across the communication modules listed in the
 * settings. Init subscribes to each module's send, receive, error and queued-command events once
 * the core service is ready. Each event is pushed onto the UI thread through the application's
 * OnUpdateUI, so both bounded lists are only changed there. Frame bytes are decoded into a hex
 * string, a command title, a two-byte trailing value and a readable field summary that analyse
 * builds from per-command rules in ControlCmdData.
 */
using DuiHelpers;
using Obvalio.Core;
using Obvalio.Core.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Net;
using Obvalio.Core.Protocol;
using System.Text;
using Obvalio.Core.DataModel;

namespace Obvalio.Service
{
    public class CommunicationDialogue : ICommunicationDialogue
    {
        /// <summary>
        /// Resolved at the end of Init; while it is null, every event handler drops its data
        /// instead of touching the lists.
        /// </summary>
        IApplication application;
        /// <summary>
        /// Runs only once the core service reports it is inited and only once per instance: Inited
        /// is set after the loop, so a repeat call cannot subscribe the handlers twice. If the
        /// service is not ready yet, nothing changes and Init can be called again later.
        /// </summary>
        public void Init()
        {

            if (Obvalio.Core.Service.IsServiceInited && !Inited)
            {
                // Module names are comma separated; a name that does not parse as a ModulesType,
                // or whose communication object is null, is skipped without error.
                var MsgPluginList = SystemSetting.Default.Modules.Split(',');

                foreach (var item in MsgPluginList)
                {
                    Obvalio.Core.DataModel.ModulesType moduletype;

                    if (Enum.TryParse<Obvalio.Core.DataModel.ModulesType>(item, out moduletype))
                    {
                        var comm = Obvalio.Core.Service.GetCommunication(moduletype);
                        if (comm != null)
                        {
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType);
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x00, "设备信息");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x01, "写序列号");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x02, "读序列号");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x03, "写设备型号");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x04, "读设备型号");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x05, "读取服务器IP");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x08, "握手成功");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x09, "读序列号");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x0A, "应答指令");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x0B, "重连握手");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x0C, "上位机退出软件");
                            comm.CommandExt.AddCommandAnnotation(comm.ModuleType, 0x0D, "请求握手");
                            comm.OnReciveDataEvent += Communication_OnReciveDataEvent;
                            comm.OnReciveErrorEvent += Communication_OnReciveErrorEvent;
                            comm.OnSendDataEvent += Communication_OnSendDataEvent;
                            comm.CommandExt.OnAddSendCommandEvent += PublicCommand_OnAddSendCommandEvent;

                        }
                    }
                }
                application = IOC.Default.GetInstance<IApplication>();
                Inited = true;
            }
        }
        /// <summary>
        /// 通信数据
        /// </summary>
        public Action<System.Tuple<string, string, string, string, string, string[], string>> OnAfterAddData { get; set; }

        /// <summary>
        /// 发送指令
        /// </summary>
        public Action<CommandInfo> OnAfterAddCommand { get; set; }

        /// <summary>
        /// Decides per received or error frame, from its byte at index 3, whether it is shown; when
        /// this is null, AddData records nothing at all.
        /// </summary>
        public Func<byte, bool> OnFilterCommand { get; set; }

        public bool Inited { get; set; } = false;



        /// <summary>
        /// Runs for each command a module queues for sending; the annotation lookup and list update
        /// happen inside the UI callback, and any exception there is logged rather than thrown.
        /// </summary>
        private void PublicCommand_OnAddSendCommandEvent(CommandInfo obj)
        {
            if (application != null)
            {
                application.OnUpdateUI(() =>
                {
                    try
                    {
                        obj.CommandAnnotation = Obvalio.Core.Service.GetCommunication(obj.ModuleType).CommandExt.GetCommandAnnotation(obj.ModuleType, obj.Command);
                        lsCommandInfo.Add(obj);
                        // Keeps the list at SysMsgShowCount entries by dropping the oldest one;
                        // with the default 100, adding the 101st command removes index 0.
                        if (lsCommandInfo.Count > SysMsgShowCount)
                        {
                            lsCommandInfo.RemoveAt(0);
                        }
                        OnAfterAddCommand?.Invoke(obj);
                        // Raises a full reset so bound views redraw after the add and trim.
                        lsCommandInfo.ResetBindings();
                    }
                    catch (Exception e)
                    {
                        DuiHelperLog.WriteErrorLog(e);
                    }
                });
            }
        }
        public BindingList<CommandInfo> lsCommandInfo { get; set; } = new BindingList<CommandInfo>();
        public bool isScroll = true;
        /// <summary>
        /// Upper bound for both lsCommandInfo and lsDebugData.
        /// </summary>
        public int SysMsgShowCount = 100;
        ///<summary>
        ///通信对话
        ///</summary>
        public ObservableCollection<System.Tuple<string, string, string, string, string, string[], string>> lsDebugData = new ObservableCollection<System.Tuple<string, string, string, string, string, string[], string>>();

        /// <summary>
        /// The three handlers differ only in the direction tag passed on: "S" for sent, "R" for
        /// received, "E" for error; time is formatted to hundredths of a second.
        /// </summary>
        void Communication_OnSendDataEvent(ICommunication communication, IPEndPoint ip, DateTime dt, byte[] data)
        {
            AddData(communication, "S", ip.ToString(), dt.ToString("HH:mm:ss.ff"), data);
        }

        void Communication_OnReciveDataEvent(ICommunication communication, IPEndPoint ip, DateTime dt, byte[] data)
        {
            AddData(communication, "R", ip.ToString(), dt.ToString("HH:mm:ss.ff"), data);
        }

        void Communication_OnReciveErrorEvent(ICommunication communication, IPEndPoint ip, DateTime dt, byte[] data, string msg)
        {
            AddData(communication, "E", ip.ToString(), dt.ToString("HH:mm:ss.ff"), data, msg);
        }

        /// <summary>
        /// Frames shorter than 6 bytes are ignored because the trailing-field extraction below
        /// reads six bytes from the end.
        /// </summary>
        void AddData(ICommunication communication, string d, string ip, string dt, byte[] data, string errormsg = null)
        {
            if (data == null || data.Length < 6)
            {
                return;
            }
            if (OnFilterCommand != null)
            {
                // Sent frames bypass the filter; received and error frames are shown only when the
                // filter accepts their byte at index 3, which is also the key used for the
                // annotation lookup.
                if (d == "S" || OnFilterCommand.Invoke(data[3]))
                {
                    var cmdtitle = communication.CommandExt.GetCommandAnnotation(communication.ModuleType, data[3]);

                    string Moduletype = communication.ModuleType.ToString();

                    string cmdstr = analyse(Moduletype, data);

                    string hexstr = BitConverter.ToString(data);

                    // BitConverter gives "XX-XX-..." with three characters per byte, so index 9 is
                    // byte 3. For an 8-byte frame the hex string has 23 characters; 23 - 17 = 6 is
                    // the start of byte 2, i.e. length - 6, and 5 characters cover bytes length-6
                    // and length-5. The third field reads those same two bytes as a big-endian
                    // number, e.g. 0x01,0x2C gives 300.
                    string[] ds = new string[] { hexstr.Substring(9, 2) + " (" + cmdtitle + ")", hexstr.Substring(hexstr.Length - 17, 5), $"{data[data.Length - 6] * 256 + data[data.Length - 5]}" };

                    if (application != null)
                    {
                        // The tuple holds module, direction, endpoint, time, hex string, the three
                        // fields above and the analyse summary, in that order.
                        application.OnUpdateUI(() =>
                        {
                            var debugData = new Tuple<string, string, string, string, string, string[], string>(Moduletype, d, ip, dt, hexstr, ds, cmdstr);

                            lsDebugData.Add(debugData);
                            if (lsDebugData.Count > SysMsgShowCount)
                            {
                                lsDebugData.RemoveAt(0);
                            }
                            OnAfterAddData?.Invoke(debugData);
                        });
                    }
                }
            }
        }

        //解析
        public string analyse(string proName, byte[] cmdDatas)
        {
            // Returns an empty string when fewer than 4 bytes are given or no rules exist for this
            // module and command; otherwise each rule appends "Name :value, ", leaving a trailing
            // comma.
            string strToUI = "";

            if (cmdDatas == null || cmdDatas.Length < 4)
            {
                return strToUI;
            }

            // Rules are looked up by module name and the decimal command byte, e.g. a module "A"
            // with byte 0x05 uses key "A_5".
            var dt = ControlCmdData.GetDataType($"{proName}_{cmdDatas[3]}");
            var dirDataSouce = ControlCmdData.cmdAnalyse.DataSourceDs;
            if (dt != null && dt.CmdLs != null)
            {
                int count = dt.CmdLs.Count;
                for (int i = 0; i < count; i++)
                {
                    CmdAnalyseData analyseinfo = dt.CmdLs[i];
                    // Sequence counts from the command byte, so Sequence 1 reads index 4; offsets
                    // outside the frame skip the rule.
                    int des = 3 + analyseinfo.Sequence;
                    if (des < 0 || des >= cmdDatas.Length)
                    {
                        continue;
                    }
                    string tmpdatasource = analyseinfo.DataSouceName;

                    List<DataSourceItem> datasource = null;

                    var tmp = string.Format("{0}", cmdDatas[des]);

                    // When the rule names a known data source (other than the excluded name), a
                    // byte matching an item's Index is shown as that item's Content; otherwise the
                    // raw byte is shown in decimal. Only the Decimal case uses this text.
                    if (dirDataSouce.ContainsKey(tmpdatasource) && tmpdatasource != "空")
                    {
                        datasource = dirDataSouce[tmpdatasource];

                        if ((datasource.Find(o => o.Index == cmdDatas[des]) != null))
                        {
                            tmp = datasource.Find(o => o.Index == cmdDatas[des]).Content;
                        }
                    }
                    switch (analyseinfo.Analysetype)
                    {
                        case AnalyseType.Decimal:
                            strToUI += analyseinfo.Name + " :" + tmp + ", ";
                            break;

                        case AnalyseType.Double:
                            if (des + 1 < cmdDatas.Length)
                            {
                                // Two bytes big-endian scaled by Multiple, e.g. 0x00,0xFA with
                                // Multiple 0.1 gives 25; the rule is skipped if the second byte
                                // lies past the end.
                                strToUI += $"{analyseinfo.Name} :{(cmdDatas[des] * 256 + cmdDatas[des + 1]) * analyseinfo.Multiple}, ";
                            }
                            break;

                        case AnalyseType.Float:
                            if (des + 4 <= cmdDatas.Length)
                            {
                                // Needs four bytes from the offset; Translated is passed to the
                                // converter, and the scaled result is rounded to 4 decimal places.
                                strToUI += $"{analyseinfo.Name} :{Math.Round(DuiHelperConvert.ByteToFloat(cmdDatas, des, analyseinfo.Translated) * analyseinfo.Multiple, 4)}, ";
                            }
                            break;
                    }
                }
            }

            return strToUI;
        }

        public void Clear()
        {
            lsCommandInfo.Clear();
        }

        /// <summary>
        /// Removes up to 50 of the oldest commands, stopping early when the list empties.
        /// </summary>
        public void ClearFirst50()
        {
            for (int i = 0; i < 50; i++)
            {
                if (lsCommandInfo.Count > 0) lsCommandInfo.RemoveAt(0);
            }
        }


        /// <summary>
        /// 复制 选中
        /// </summary>
        /// <param name="command"></param>
        public void CopyCommand(CommandInfo command)
        {
            if (command != null)
            {
            }
        }

        /// <summary>
        /// 复制 全部
        /// </summary>
        public void CopyCommandAll()
        {
            if (lsCommandInfo.Count > 0)
            {
                StringBuilder sb_tmp = new StringBuilder(500);
                foreach (var item in lsCommandInfo)
                {
                    sb_tmp.AppendLine(item.CommandString);
                }
            }
        }

        public void ClearDialogue()
        {
            lsDebugData.Clear();
        }

        public void ClearDialogue50()
        {
            for (int i = 0; i < 50; i++)
            {
                // Up to 50 oldest entries are removed, but the last remaining entry is never
                // removed by this method.
                if (lsDebugData.Count - 1 <= 0) continue;
                lsDebugData.RemoveAt(0);
            }
        }


        /// <summary>
        /// 复制 选中
        /// </summary>
        /// <param name="command"></param>
        public void CopyDialogue(string command)
        {
            if (command != null)
            {
            }
        }

        /// <summary>
        /// 复制 全部
        /// </summary>
        public void CopyDialogueAll()
        {
            if (lsDebugData.Count > 0)
            {
                StringBuilder sb_tmp = new StringBuilder(500);
                foreach (var item in lsDebugData)
                {
                    sb_tmp.AppendLine(item.Item4);
                }
            }
        }
    }
}
