/*
 * Implements IiOSSound on iOS. PlayAudioFile plays an mp3 from the app bundle with AVAudioPlayer.
 * The other play methods complete after a 10 ms delay.
 */
using AudioToolbox;
using AVFoundation;
using Foundation;
using System;
using System.Threading.Tasks;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;

[assembly: Xamarin.Forms.Dependency(typeof(SoundImplementation))]

namespace Jalvelix.iOS.Services
{
    public class SoundImplementation : IiOSSound
    {
        public SoundImplementation()
        {

        }

        public async void LetterTappedSound()
        {
            await Task.Delay(10);
        }

        public void PlaySound()
        {
            
        }

        public async void PlayButtonNew()
        {
            await Task.Delay(10);
        }

        public async void PlayButtonReplay()
        {
            await Task.Delay(10);
        }

        public async void PlayBagCompletionSound()
        {
            await Task.Delay(10);
        }

        public async void PlayEffect(uint code)
        {
            await Task.Delay(10);
        }

        public void PlayAudioFile(string fileName)
        {
            // fileName comes without its extension, and PathForResource returns null when the
            // bundle has no matching mp3.
            string path = NSBundle.MainBundle.PathForResource(fileName, "mp3");

            var urlPath = NSUrl.CreateFileUrl(path, null);
            // The NSError out value is discarded.
            AVAudioPlayer _player = new AVAudioPlayer(urlPath, "mp3", out _);
            _player.FinishedPlaying += (object sender, AVStatusEventArgs e) =>
            {
                // Clearing the captured variable when playback ends drops this method's reference
                // to the player.
                _player = null;
            };

            _player.Play();
        }
    }
}
