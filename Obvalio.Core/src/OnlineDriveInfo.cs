/*
 * Holds the data for one board on the network: who it is (key and endpoint), whether it is alive
 * (online flag, last time heard, handshake), what it reported about itself (version, model, serial
 * number and addresses), and the state of an upgrade being sent to it. Each property has its own
 * backing field and writes through the base class's Set, so a bound view can follow each change.
 */
using DuiHelpers.MVVM;
using System;
using System.Net;

namespace Obvalio.Core
{
    /// <summary>
    /// A board heard on the network, keyed "ip:port", with what its replies told (bindable).
    /// </summary>
    public class OnlineDriveInfo : ViewModelBase
    {
        private string key;
        /// <summary>
        /// Key is a separate string from iPEndPoint, and nothing in this class keeps the two
        /// matched, so code that sets one must also set the other.
        /// </summary>
        public string Key { get { return key; } set { Set(ref key, value); } }

        private IPEndPoint _iPEndPoint;
        public IPEndPoint iPEndPoint { get { return _iPEndPoint; } set { Set(ref _iPEndPoint, value); } }

        private bool isOnline;
        public bool IsOnline { get { return isOnline; } set { Set(ref isOnline, value); } }

        private DateTime lastTime;
        /// <summary>
        /// IsOnline is not worked out from LastTime in this class; the code that hears the board
        /// has to set both.
        /// </summary>
        public DateTime LastTime { get { return lastTime; } set { Set(ref lastTime, value); } }

        private bool isHandShake;
        public bool IsHandShake { get { return isHandShake; } set { Set(ref isHandShake, value); } }

        private string ver;
        public string Ver { get { return ver; } set { Set(ref ver, value); } }

        private string model;
        public string Model { get { return model; } set { Set(ref model, value); } }

        private string datE;
        public string DatE { get { return datE; } set { Set(ref datE, value); } }

        private string sN;
        public string SN { get { return sN; } set { Set(ref sN, value); } }

        private string cardIP;
        public string CardIP { get { return cardIP; } set { Set(ref cardIP, value); } }

        private string serverIP;
        public string ServerIP { get { return serverIP; } set { Set(ref serverIP, value); } }

        /// <summary>
        /// 在线升级状态
        /// </summary>
        private IAPSatatEnum _iapSendDownState;
        public IAPSatatEnum iapSendDownState { get { return _iapSendDownState; } set { Set(ref _iapSendDownState, value); } }

        private int revPageNo;
        public int RevPageNo { get { return revPageNo; } set { Set(ref revPageNo, value); } }

        private string progress;
        public string Progress { get { return progress; } set { Set(ref progress, value); } }
    }
}
