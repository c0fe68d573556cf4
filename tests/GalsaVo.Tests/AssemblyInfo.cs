using Xunit;

// The tests share the app's static state (the storage folder, the Forms platform), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
