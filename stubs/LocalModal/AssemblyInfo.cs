// Stand-in for the memo modal: the memos a person would record, the tests queue through its internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Jalvelix.Tests")]
