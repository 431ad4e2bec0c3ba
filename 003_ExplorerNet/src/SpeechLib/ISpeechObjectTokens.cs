/*
 * Declares the COM ISpeechObjectTokens collection. Count gives the number of tokens, and
 * Item(Index) returns one SpObjectToken. Item is DISPID 0 and the DefaultMember, so late-bound
 * indexing reaches it. The IEnumerable base supports foreach over the tokens.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace SpeechLib
{
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Item")]
    [Guid("9285B776-2E7B-4BC0-B53E-580EB6FA967F")]
    public interface ISpeechObjectTokens : IEnumerable
    {
        /// <summary>
        /// The Count property and its getter share DISPID 1, so late binding resolves both to the
        /// same member.
        /// </summary>
        [DispId(1)]
        int Count
        {
            [DispId(1)][MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]get; }

        //
        // 概要:
        //     The item at a specified index.
        //
        // パラメーター:
        //   Index:
        //     The index of the item.
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SpObjectToken Item([In] int Index);
    }
}
