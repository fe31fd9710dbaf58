// Stand-in for Xamarin.Forms: a person's taps and answers, which the tests give, go through its internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Jalvelix.Tests")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Xamarin.iOS")]
