/*
 * Plays, pauses and stops an audio file, reports completion through OnPlayCompleted, and returns
 * the audio's raw bytes.
 */
using System;

namespace SyvaNix.Services
{
    public interface IAudioPlayer
    {
        string AudioFileName { get; set; }

        string AudioFilePath { get; }

        event EventHandler<bool> OnPlayCompleted;

        void PlayAudio();

        void StopAudio();

        void PauseAudio();

        byte[] GetAudioData();
    }
}
