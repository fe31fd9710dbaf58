// Stand-in for Plugin.Media: the photos and shots a person would pick or take, the tests queue through its internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Jalvelix.Tests")]
