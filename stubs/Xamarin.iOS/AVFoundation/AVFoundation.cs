// Stand-in for Xamarin.iOS' AVFoundation and AudioToolbox (the iOS host, not served here): a player that
// plays nothing and is finished at once.
using System;
using Foundation;

namespace AVFoundation
{
    public class AVStatusEventArgs : EventArgs
    {
        public AVStatusEventArgs(bool status)
        {
        }
    }

    public class AVAudioPlayer : NSObject
    {
        public AVAudioPlayer(NSUrl url, string fileTypeHint, out NSError outError)
        {
            outError = null;
        }

        public event EventHandler<AVStatusEventArgs> FinishedPlaying;

        public bool Play()
        {
            FinishedPlaying?.Invoke(this, new AVStatusEventArgs(true));
            return true;
        }
    }
}

namespace AudioToolbox
{
    static class AudioServices
    {
    }
}
