/*
 * Exception type thrown for animation-related errors, with the three standard constructors: none,
 * a message, or a message with an inner exception.
 */
using System;

namespace DRARITEC.Unity.AnimationUtils
{
    public class AnimationException : Exception
    {
        public AnimationException()
        {
        }

        public AnimationException(string message)
            : base(message)
        {
        }

        public AnimationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
