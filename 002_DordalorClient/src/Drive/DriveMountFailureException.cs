/*
 * Represents a failed drive mount as an exception that carries the affected SyncPath, a ResultEnum
 * category and a Quiet flag. Equality compares the path, the category and the message, so two
 * failures of the same kind on the same path with the same text are equal. Quiet is not used by
 * equality or the hash.
 */
using System;
using Dordalor.Client.Cache;

namespace Dordalor.Client.Drive
{
    public class DriveMountFailureException : Exception
    {
        public enum ResultEnum
        {
            UnexpectedError,
            PathConflict,
            InstallationProblem,
            WrongDriverVersion,
            KernelExtensionBlocked
        }

        public DriveMountFailureException(
            string message,
            SyncPath syncPath,
            ResultEnum result,
            bool quiet = false) : base(message)
        {
            SyncPath = syncPath;
            Result = result;
            Quiet = quiet;
        }

        public SyncPath SyncPath { get; }
        public ResultEnum Result { get; }
        public bool Quiet { get; }

        public override bool Equals(object obj)
        {
            DriveMountFailureException dmfe = obj as DriveMountFailureException;

            return dmfe != null &&
                   SyncPath == dmfe.SyncPath &&
                   Result == dmfe.Result &&
                   Message == dmfe.Message;
        }

        public override int GetHashCode()
        {
            // The three combined values are the same ones Equals compares.
            return Result.GetHashCode() | SyncPath.GetHashCode() | Message.GetHashCode();
        }
    }
}
