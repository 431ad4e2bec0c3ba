using System.Runtime.InteropServices;

namespace SpeechLib
{
    /// <summary>
    /// A SAPI object token (a voice here), as ISpeechObjectTokens.Item returns it; used through
    /// ISpeechObjectToken.
    /// </summary>
    [ComImport]
    [TypeIdentifier]
    [Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
    public interface SpObjectToken : ISpeechObjectToken
    {
    }
}
