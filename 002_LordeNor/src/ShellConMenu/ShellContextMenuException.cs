/*
 * Exception subclass with parameterless and message constructors, adding no members.
 */
namespace ShellConMenu
{
    using System;

    public class ShellContextMenuException : Exception
    {
        public ShellContextMenuException()
        {
        }

        public ShellContextMenuException(string message) : base(message)
        {
        }
    }
}
