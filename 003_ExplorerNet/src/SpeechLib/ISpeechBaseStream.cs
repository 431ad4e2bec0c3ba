using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// Base interface of SAPI's automation streams (sapi.idl). It is only handed to
    /// ISpeechVoice.AudioOutputStream, so no member is declared.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("6450336F-7D49-4CED-8097-49D6DEE37294")]
    public interface ISpeechBaseStream
    {
    }
}
