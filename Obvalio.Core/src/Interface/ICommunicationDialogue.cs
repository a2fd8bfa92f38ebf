/*
 * Declares a communication dialogue: Init, callbacks after data or a command is added, a byte
 * filter for commands, and a bindable CommandInfo list.
 */
using Obvalio.Core.Protocol;
using System;
using System.ComponentModel;

namespace Obvalio.Core.Interface
{
       public interface ICommunicationDialogue
    {
        void Init();
        Action<Tuple<string, string, string, string, string, string[], string>> OnAfterAddData { get; set; }
        Action<CommandInfo> OnAfterAddCommand { get; set; }
        Func<byte, bool> OnFilterCommand { get; set; }
        BindingList<CommandInfo> lsCommandInfo { get; set; }
    }
}
