// The player loop, the scenes and the back-end stand-ins are static state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
