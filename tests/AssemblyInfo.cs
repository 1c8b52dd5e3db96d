using Xunit;

// The tests share one database file and the program's singletons, and drive Windows Forms on one
// display: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
