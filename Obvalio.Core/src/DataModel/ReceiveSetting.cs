/*
 * Holds the editable settings for a receive setup as plain properties with preset defaults. Each
 * property carries a UIHelp attribute that places it in the Langs.ReceiveSet group, with its own
 * label key and a textbox control. The setters store values as given with no checks, so any
 * validation or conversion falls to whatever reads them.
 */
using Obvalio.Core.Base;
using System;

namespace Obvalio.Core.DataModel
{
    public class ReceiveSetting
    {
        private string serviceIP = "192.168.89.120";
        [UIHelp(Langs.ReceiveSet, Langs.ServiceIP, CtrlType.Textbox)]
        public string ServiceIP 
        {
            get { return serviceIP; }
            set { serviceIP = value; }
        }

        /// <summary>
        /// Kept as int, so a textbox entry must convert to a number before it can be set; no range
        /// is enforced here.
        /// </summary>
        private int serviceport = 5000;
        [UIHelp(Langs.ReceiveSet, Langs.ServicePort, CtrlType.Textbox)]
        public int ServicePort
        { 
            get { return serviceport; }
            set { serviceport = value; }
        }

        /// <summary>
        /// CN, Flag, MN, PW and ST are strings, so leading zeros and non-digit text survive exactly
        /// as typed.
        /// </summary>
        private string cn = "2011";
        [UIHelp(Langs.ReceiveSet,Langs.CNname, CtrlType.Textbox)]
        public string CN
        {
            get { return cn; }
            set { cn = value; }
        }

        private string flag = "4";
        [UIHelp(Langs.ReceiveSet, Langs.Flag, CtrlType.Textbox)]
        public string Flag
        {
            get { return flag; }
            set { flag = value; }
        }

        private string mn = "010000A8900016F000169DC0";
        [UIHelp(Langs.ReceiveSet, Langs.MN, CtrlType.Textbox)]
        public string MN
        {
            get { return mn; }
            set { mn = value; }
        }

        private string pw = "123456";
        [UIHelp(Langs.ReceiveSet, Langs.PW, CtrlType.Textbox)]
        public string PW
        {
            get { return pw; }
            set { pw = value; }
        }

        private string st = "22";
        [UIHelp(Langs.ReceiveSet, Langs.ST, CtrlType.Textbox)]
        public string ST
        {
            get { return st; }
            set { st = value; }
        }

        private int id = 0;
        [UIHelp(Langs.ReceiveSet, Langs.deciveID, CtrlType.Textbox)]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Evaluated once per instance when the object is created, giving 17 digits from year down
        /// to milliseconds; it does not refresh on later reads.
        /// </summary>
        private string qn = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        [UIHelp(Langs.ReceiveSet, Langs.QN, CtrlType.Textbox)]
        public string QN
        {
            get { return qn; }
            set { qn = value; }
        }

        /// <summary>
        /// Held as text rather than DateTime, so its format is not checked here.
        /// </summary>
        private string startDate = "2020-08-29 14:01:01";
        [UIHelp(Langs.ReceiveSet, Langs.StartDate, CtrlType.Textbox)]
        public string StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        private int intervalTime = 5;
        [UIHelp(Langs.ReceiveSet, Langs.IntervalTime, CtrlType.Textbox)]
        public int IntervalTime
        {
            get { return intervalTime; }
            set { intervalTime = value; }
        }

        /// <summary>
        /// Auto-property with the same grouping; its default applies at construction like the
        /// fields above.
        /// </summary>
        [UIHelp(Langs.ReceiveSet, Langs.DisplayUnit, CtrlType.Textbox)]
        public string DisplayUnit { get; set; } = "ppb";
    }
}
