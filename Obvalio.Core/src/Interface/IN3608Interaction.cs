/*
 * Declares valve control keyed by a byte ip: an Online byte map, an injection valve array, and
 * checking, setting and changing valve state.
 */
using System.Collections.Generic;

namespace Obvalio.Core.Interface
{
    public interface IN3608Interaction
    {
        Dictionary<byte, byte> Online { get; }
        int[] LsInjectionValve { get; set; }

        bool CheckValvePosition(byte ip, byte ValvePosition);
        void SetValvePosition(byte ip, byte ValvePosition);
        void ChangeOnline(byte ip, byte valve16IDState);
    }
}
