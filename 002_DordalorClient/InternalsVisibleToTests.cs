// Lets the test project reach the data store's internal connection and schema builder.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Dordalor.Tests")]
