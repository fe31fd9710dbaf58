/*
 * An exception with the three usual constructors, each passing its arguments to Exception;
 * NoInlining stops the JIT from inlining them, so each keeps its own stack frame.
 */
using System;
using System.Runtime.CompilerServices;

namespace Jalvelix.AppException
{
    public class InvalidDecimalFormatException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvalidDecimalFormatException()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvalidDecimalFormatException(string message) : base(message)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvalidDecimalFormatException(string message, Exception inner) : base(message, inner)
        {

        }
    }
}
