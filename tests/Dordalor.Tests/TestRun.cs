// The tests share Mono's registry (the user's settings key) and the process's environment: one test class runs at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
