/*
 * Declares dilution control: start, start by sequence id returning bool, stop, list sequences for
 * a model, and select one.
 */
using System;
using System.Collections.Generic;

namespace Obvalio.Core.Interface
{

    public interface IN2207Interaction
    {
        void StartDilution();
        bool StartDilution(int sequenceid);
        void StopDilution();
        List<Tuple<int, string>> GetSequenceList(string modelName);
        void SelDilutionSequence(int sequenceid);
    }
}
