/*
 * Declares sound playback calls: fixed named effects, an effect chosen by a numeric code, and an
 * audio file chosen by name. Every member returns void, so callers get no completion or failure
 * result.
 */
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts;

public interface IiOSSound
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void PlaySound();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void LetterTappedSound();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void PlayEffect(uint code);

    [MethodImpl(MethodImplOptions.NoInlining)]
    void PlayButtonNew();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void PlayButtonReplay();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void PlayBagCompletionSound();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void PlayAudioFile(string fileName);
}
