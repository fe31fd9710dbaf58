// Stand-in for Plugin.Media (not served here): the media plugin of the device. What a person picks or takes is
// what a test or a run queued beforehand; with nothing queued, the person cancels.
using System.Collections.Generic;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        // The photos a person picks, one set a pick, and the files the camera takes, one a shot.
        internal static readonly Queue<IList<string>> Picks = new Queue<IList<string>>();
        internal static readonly Queue<string> Shots = new Queue<string>();

        public static IMedia Current { get; } = new MediaImplementation();
    }
}
