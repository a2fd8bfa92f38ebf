using Xunit;

// The tests share the program's static state (Service, IOC, the trial clock) and time-bound serial and
// UDP exchanges, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
