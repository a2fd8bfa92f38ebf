using ShineBus.Model;
using System;

namespace ShineBus.Common.AllEvent
{
    /// <summary>
    /// A reply as Downloader hands it to the screens: the request it answers, with its name
    /// (the register address), flag and decoded content.
    /// </summary>
    public class SendEventArgs : EventArgs
    {
        public SenderModel Sender { get; }

        public SendEventArgs(SenderModel sender)
        {
            Sender = sender;
        }
    }

    /// <summary>
    /// The handler of a reply event; T names the kind of request the event carries.
    /// </summary>
    public delegate void SendEventHandler<T>(object sender, SendEventArgs e);
}
