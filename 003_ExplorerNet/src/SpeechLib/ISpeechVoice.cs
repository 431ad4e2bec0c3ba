using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// SAPI's voice (sapi.idl). Dual interface called by vtable slot: the members up to
    /// WaitUntilDone are declared in their IDL order. Where the IDL puts a property's put before its
    /// get, the pair is declared as two methods, because a C# property always puts get first.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    public interface ISpeechVoice
    {
        [DispId(1)]
        object Status { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// The voice that speaks (propget / propputref).
        /// </summary>
        [DispId(2)]
        SpObjectToken Voice { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(3)]
        SpObjectToken AudioOutput { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        /// <summary>
        /// Where the speech goes instead of the audio device; null returns it to the device.
        /// </summary>
        [DispId(4)]
        ISpeechBaseStream AudioOutputStream { [return: MarshalAs(UnmanagedType.Interface)] get; [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(5)]
        int Rate { get; [param: In] set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        [DispId(6)]
        int Volume { get; [param: In] set; }

        [DispId(7)]
        void SetAllowAudioOutputFormatChangesOnNextSet([In] bool Allow);

        [DispId(7)]
        bool GetAllowAudioOutputFormatChangesOnNextSet();

        [DispId(8)]
        int EventInterests { get; [param: In] set; }

        [DispId(9)]
        void SetPriority([In] int Priority);

        [DispId(9)]
        int GetPriority();

        [DispId(10)]
        void SetAlertBoundary([In] int Boundary);

        [DispId(10)]
        int GetAlertBoundary();

        [DispId(11)]
        void SetSynchronousSpeakTimeout([In] int msTimeout);

        [DispId(11)]
        int GetSynchronousSpeakTimeout();

        /// <summary>
        /// Speaks the text; without SVSFlagsAsync it returns when the text has been spoken. Returns
        /// the stream number.
        /// </summary>
        [DispId(12)]
        int Speak([In][MarshalAs(UnmanagedType.BStr)] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

        [DispId(13)]
        int SpeakStream([In][MarshalAs(UnmanagedType.Interface)] ISpeechBaseStream Stream, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

        [DispId(14)]
        void Pause();

        [DispId(15)]
        void Resume();

        [DispId(16)]
        int Skip([In][MarshalAs(UnmanagedType.BStr)] string Type, [In] int NumItems);

        /// <summary>
        /// The installed voices that have the required attributes; empty strings return them all.
        /// </summary>
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpeechObjectTokens GetVoices([In][MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In][MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");

        [DispId(18)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpeechObjectTokens GetAudioOutputs([In][MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In][MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");

        /// <summary>
        /// Waits until the voice has finished speaking or the timeout (ms, -1 for none) has passed;
        /// true when it has finished.
        /// </summary>
        [DispId(19)]
        bool WaitUntilDone([In] int msTimeout);
    }
}
