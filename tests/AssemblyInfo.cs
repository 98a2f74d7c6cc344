using Xunit;

// The settings store, like Android's shared preferences, is one per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
