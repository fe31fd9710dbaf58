// Stand-in for the iOS host: what it did in a person's place (the controllers it presented, the files it was
// handed), and what a person would pick, the tests read and queue through its internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Jalvelix.Tests")]
