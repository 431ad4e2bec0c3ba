using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// SAPI's voice object. "new SpVoice()" creates the COM class SpVoiceClass names, and the object
    /// is used through ISpeechVoice.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    [CoClass(typeof(SpVoiceClass))]
    public interface SpVoice : ISpeechVoice
    {
    }

    [ComImport]
    [Guid("96749377-3391-11D2-9EE3-00C04F797396")]
    internal class SpVoiceClass
    {
    }
}
