/*
 * Lists the play styles: no source, one-shot, loop, one of several, or a sequence.
 */
namespace SoundSystem
{
    public enum WaysToPlay
    {
        WithoutAudioSource,
        OneShot,
        Loop,
        OneFromSeveral,
        Sequence
    }
}
