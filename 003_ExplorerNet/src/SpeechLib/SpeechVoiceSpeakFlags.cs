using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// SpeechVoiceSpeakFlags values (sapi.idl) for ISpeechVoice.Speak. The values are passed to COM
    /// as they are.
    /// </summary>
    [TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechVoiceSpeakFlags")]
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0,
        SVSFIsXML = 8,
        SVSFIsNotXML = 16
    }
}
