/*
 * Declares a public class with no members, state or behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.Win32;


namespace LordeNor
{
    public class SolsavikMutex
    {
        
    }
}
