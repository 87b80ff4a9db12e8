// The engine stand-in is one process-wide world that each test leaves as it ends: all the tests are one collection,
// so they run in one order, the same on every run.
[assembly: Xunit.CollectionBehavior(Xunit.CollectionBehavior.CollectionPerAssembly)]
