/*
 * Immutable pair that carries a status value together with the data a call produced.
 */
using System.Runtime.Versioning;

namespace Dordalor.Client.Drive
{
        public struct Result<T1, T2>
    {
        public Result(T1 status, T2 data)
        {
            Status = status;
            Data = data;
        }

        public T1 Status { get; }

        public T2 Data { get; }
    }
}
