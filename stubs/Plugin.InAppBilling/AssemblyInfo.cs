// Stand-in for Plugin.InAppBilling: the purchases that the store holds are recorded only by a test's own call,
// through its internals.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Jalvelix.Tests")]
