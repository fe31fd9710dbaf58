// Stand-in for Xamarin.Essentials: what it did in a person's place, the tests read through its internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Jalvelix.Tests")]
