using Xunit;

// The game and the engine stand-in are full of statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
