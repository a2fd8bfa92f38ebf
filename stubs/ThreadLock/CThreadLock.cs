// Stand-in for the outside ThreadLock library that ModbusComm's CModbusRTU takes its lock from.
// Only the members it calls: Lock waits for the lock, Unlock frees it whoever holds it (so a
// forced unlock works), IsLocked tells whether it is held.
using System.Threading;

namespace ThreadLock
{
    public class CThreadLock
    {
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public bool IsLocked
        {
            get { return semaphore.CurrentCount == 0; }
        }

        public void Lock()
        {
            semaphore.Wait();
        }

        public void Unlock()
        {
            lock (semaphore)
            {
                if (semaphore.CurrentCount == 0)
                {
                    semaphore.Release();
                }
            }
        }
    }
}
