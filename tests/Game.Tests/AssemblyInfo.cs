using Xunit;

// The game and the engine stand-in keep global state (the engine loop, the module manager, PlayerPrefs), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
