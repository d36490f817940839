namespace Dordalor.Client.MoveRename
{
    using System;
    using System.Runtime.Serialization;

    using JetBrains.Annotations;

    /// <summary>
    ///     Exception thrown when move is attempted inside read-only sync point
    /// </summary>
    public class MoveInReadOnlySyncPointException : Exception
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public MoveInReadOnlySyncPointException()
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public MoveInReadOnlySyncPointException([NotNull] string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public MoveInReadOnlySyncPointException(
            [NotNull] string message, [NotNull] Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        protected MoveInReadOnlySyncPointException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
