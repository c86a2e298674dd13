using Xunit;

// Mono's WinForms keeps one toolkit state for the process: the tests that open windows must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
