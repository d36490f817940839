// Lets the test project reach the sync-status window's internal view model and its options.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Dordalor.Tests")]
