// The tests share static state (the records, the language table, the engine), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
