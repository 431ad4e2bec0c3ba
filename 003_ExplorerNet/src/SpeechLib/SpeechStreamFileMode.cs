/*
 * The members take implicit values 0 to 3 in declaration order, and those numbers are what COM
 * receives, so their order must not change.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace SpeechLib
{
    /// <summary>
    /// SpeechStreamFileMode values
    /// </summary>
    [TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechStreamFileMode")]
    public enum SpeechStreamFileMode
    {
        SSFMOpenForRead,
        SSFMOpenReadWrite,
        SSFMCreate,
        SSFMCreateForWrite
    }
}
