/*
 * Records audio to a named file and raises OnStartRecordingEvent with a bool flag.
 */
using System;

namespace SyvaNix.Services
{
    public interface IAudioRecorder
    {
        string AudioFileName { get; set; }

        string AudioFilePath { get; }

        event EventHandler<bool> OnStartRecordingEvent;

        void StartRecord();

        void StopRecord();
    }
}
