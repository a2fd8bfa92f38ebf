/*
 * Supplies the text for every member of IModbusInfo: names for the read and write operations, and
 * names for exception conditions such as an illegal function or a busy slave. Each value comes
 * from AuthorProvider.ByteFormat.U6Q0tD9qS, called with a fixed integer argument. The class holds
 * no state, so every read of a property makes a fresh call and caches nothing. Constructing an
 * instance first runs AppSetup.TrialGuard.CheckTrialExpiry, so that check always happens before
 * any property can be read.
 */
using System;
using System.Runtime.CompilerServices;

namespace Converter.Modbus
{
    /// <summary>
    /// Callers that depend on IModbusInfo get these strings through the interface, so an instance
    /// of this class can be swapped with any other implementation without changing calling code.
    /// </summary>
    public class Chinese : IModbusInfo
    {
        public string ReadCoil
        {
            // NoInlining stops the JIT from folding this getter into its callers, so each read is
            // a real call to the getter; every other accessor here and the constructor carry the
            // same attribute.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Each getter passes its own constant, and no two are alike; they rise in
                // declaration order from 256 to 582. Changing one changes which string is
                // returned, and nothing in this class checks that the result fits the property's
                // name.
                return AuthorProvider.ByteFormat.U6Q0tD9qS(256);
            }
        }

        public string ReadInputSignal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(268);
            }
        }

        public string ReadRegister
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(282);
            }
        }

        public string ReadInputRegister
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(300);
            }
        }

        public string ReadErrorStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(318);
            }
        }

        public string SendBackCheckToSlave
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(334);
            }
        }

        public string MasterAskSlaveToReportSlaveID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(350);
            }
        }

        public string WriteCoil
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(366);
            }
        }

        public string WriteRegister
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(380);
            }
        }

        public string WriteMultiCoil
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(400);
            }
        }

        public string WriteMultiRegister
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(414);
            }
        }

        public string ResetCommLinkRoute
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(434);
            }
        }

        /// <summary>
        /// None follows the same pattern as its neighbours: it returns the call's result for 450,
        /// not a null literal.
        /// </summary>
        public string None
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(450);
            }
        }

        /// <summary>
        /// From here on, the properties cover exception conditions rather than operations; each is
        /// still a single lookup with its own constant.
        /// </summary>
        public string IllegalFunction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(460);
            }
        }

        public string AddressOverrange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(474);
            }
        }

        public string ReadLengthOverrange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(490);
            }
        }

        public string ReadWriteException
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(512);
            }
        }

        public string Acknowledgement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(524);
            }
        }

        public string SlaveIsBusy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(532);
            }
        }

        public string StoraryParityError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(546);
            }
        }

        public string NotAvailableGatewayPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(564);
            }
        }

        public string NotResponseFromGatewayStation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return AuthorProvider.ByteFormat.U6Q0tD9qS(582);
            }
        }

        /// <summary>
        /// The constructor sets no fields, because the class has none; its only work is the trial
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Chinese()
        {
            // If this call throws, the exception leaves the constructor and no instance is
            // created, so no property on this class can be reached.
            AppSetup.TrialGuard.CheckTrialExpiry();
        }
    }
}
