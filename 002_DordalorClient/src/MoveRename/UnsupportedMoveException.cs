/*
 * Declares an exception type for moves with the usual set of constructors, including the protected
 * one that runtime serialization uses to rebuild an instance.
 */
using System;
using System.Runtime.Serialization;
using Dordalor.Client.Drive;

namespace Dordalor.Client.MoveRename
{
    public class UnsupportedMoveException : Exception
    {
        public UnsupportedMoveException()
        {
        }

        public UnsupportedMoveException(string message)
            : base(message)
        {
        }

        public UnsupportedMoveException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the base Exception state during deserialization.
        /// </summary>
        protected UnsupportedMoveException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
