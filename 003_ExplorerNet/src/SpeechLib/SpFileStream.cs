using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// SAPI's file stream object. "new SpFileStream()" creates the COM class SpFileStreamClass
    /// names, and the object is used through ISpeechFileStream.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("AF67F125-AB39-4E93-B4A2-CC2E66E182A7")]
    [CoClass(typeof(SpFileStreamClass))]
    public interface SpFileStream : ISpeechFileStream
    {
    }

    [ComImport]
    [Guid("947812B3-2AE1-4644-BA86-9E90DED7EC91")]
    internal class SpFileStreamClass
    {
    }
}
