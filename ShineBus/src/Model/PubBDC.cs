/*
 * Holds the program's shared registries and the message model used when sending data. PubBDC is a
 * static class, so its callbacks, dictionaries, RTU list and selected key are one process-wide set
 * that any code can read or replace. SenderModel records a single send: its target, function code,
 * length, state, sent content and reply. Every setter stores the value and then raises
 * PropertyChanged under the property's own name, so bound views refresh as each field changes.
 */
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ShineBus.Model
{
    /// <summary>
    /// All members are static fields, so they live for the whole process. Adding under an existing
    /// key with Dictionary.Add throws, while assigning through the indexer replaces the entry.
    /// </summary>
    public static class PubBDC
    {
        /// <summary>
        /// 创建BM完成后回调
        /// </summary>
        public static Action<string, int> OnCeateBM;
        /// <summary>
        /// 更改PM配置后回调
        /// </summary>
        public static Action<Tuple<string, int, string>> OnAfterChangeConfig;
        /// <summary>
        /// 记录所有PM的Dic
        /// </summary>
        public static Dictionary<string, Tuple<BDC, VM_PMModelcs, UC_PMPara>> DicPMlst = new Dictionary<string, Tuple<BDC, VM_PMModelcs, UC_PMPara>>();
        /// <summary>
        /// Same shape as DicPMlst, but each entry pairs a BDC with a BM view-model and a BM
        /// parameter panel instead of the PM ones.
        /// </summary>
        public static Dictionary<string, Tuple<BDC, VM_BMModel2, UC_BMPara>> DicBMlst = new Dictionary<string, Tuple<BDC, VM_BMModel2, UC_BMPara>>();

        /// <summary>
        /// Maps a string key to its BDC parameter panel and is kept apart from the PM and BM tuples
        /// above.
        /// </summary>
        public static Dictionary<string, UC_BDCPara> dicBdc = new Dictionary<string, UC_BDCPara>();
        /// <summary>
        /// The only registry here keyed by int rather than string.
        /// </summary>
        public static Dictionary<int, String> PMcountdic = new Dictionary<int, string>();
        //每个RTU一个BDC
        /// <summary>
        /// 所有RTU的列表
        /// </summary>
        public static List<BDC> lstRTUModel = new List<BDC>();

        /// <summary>
        /// 当前选中RTU 的SysID
        /// </summary>
        public static string KeyUI ="";

        
    }
    /// <summary>
    /// 发送消息的模型
    /// </summary>
    public class SenderModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached. With no subscribers a
        /// change is simply stored and nobody is told.
        /// </summary>
        void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Defaults for a new message: name "None", zeros for the numeric fields and empty strings
        /// elsewhere, so a fresh SenderModel never exposes null text.
        /// </summary>
        String name = "None";
        short addr = 0;
        byte function=0;
        short length=0;
        String flag = "";
        /// <summary>
        /// A new message starts in the 未发送 member of the SenderState enum until something assigns
        /// State.
        /// </summary>
        WinHelper.SenderState state = WinHelper.SenderState.未发送;
        String content="";
        String _return = "";
         
        

     

        

        /// <summary>
        /// 项目名称,
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// Int16 is the same type as the short backing field, so no conversion happens in the
        /// getter or the setter.
        /// </summary>
        public Int16 Addr
        {
            get => addr;
            set
            {
                addr = value;
                this.RaisePropertyChanged("Addr");
            }
        }
        /// <summary>
        /// 功能码
        /// </summary>
        public byte Function
        {
            get => function;
            set
            {
                function = value;
                this.RaisePropertyChanged("Function");
            }
        }
        /// <summary>
        /// Modbus长度
        /// </summary>
        public Int16 Length
        {
            get => length;
            set
            {
                length = value;
                this.RaisePropertyChanged("Length");
            }
        }
        /// <summary>
        /// Flag判断是发送发/接收放
        /// </summary>
        public String Flag
        {
            get => flag;
            set
            {
                flag = value;
                this.RaisePropertyChanged("Flag");
            }
        }

        /// <summary>
        /// Like the other setters, this raises PropertyChanged even when the new state equals the
        /// old one.
        /// </summary>
        public WinHelper.SenderState State
        {
            get => state;
            set
            {
                state = value;
                this.RaisePropertyChanged("State");
            }
        }
       /// <summary>
       /// 发送的内容
       /// </summary>
        public string Content
        {
            get => content;
            set
            {
                content = value;
                this.RaisePropertyChanged("Content");
            }
        }
        /// <summary>
        /// 收到的发送的ACK内容
        /// </summary>
        public string Return
        {
            get => _return;
            set
            {
                _return = value;
                this.RaisePropertyChanged("Return");
            }
        }
        /// <summary>
        /// The raw bytes of a reply that is not a register value (the update's 0x17 answers).
        /// </summary>
        public byte[] ByteContent
        {
            // The setter stores the array reference it is given, so the array is not copied. Later
            // changes made through the caller's array show up here without raising
            // PropertyChanged.
            get => byteContent;
            set
            {
                byteContent = value;
                this.RaisePropertyChanged("ByteContent");
            }
        }
        /// <summary>
        /// Unlike the other fields it has no initializer, so ByteContent is null until it is first
        /// set.
        /// </summary>
        byte[] byteContent;
    }
}
