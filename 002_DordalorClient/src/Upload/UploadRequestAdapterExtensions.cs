using System.IO;

namespace Dordalor.Client.Upload
{
    /// <summary>
    /// These overloads turn typed values into text and hand them to the adapter's string overload
    /// of WriteFormPair. That overload writes the part and its boundary.
    /// </summary>
    public static class UploadRequestAdapterExtensions
    {
        /// <summary>
        /// Writes a form pair of <paramref name="name"/>=<paramref name="value"/> on the <paramref name="stream"/>.
        /// </summary>
        /// <param name="uploadRequestAdapter">
        /// Upload request adapter.
        /// </param>
        /// <param name="stream">
        /// Stream being written to.
        /// </param>
        /// <param name="boundary">
        /// Boundary for the request.
        /// </param>
        /// <param name="name">
        /// Name for the form value.
        /// </param>
        /// <param name="value">
        /// Value for the form value.
        /// </param>
        public static void WriteFormPair(this IUploadRequestAdapter uploadRequestAdapter, Stream stream, byte[] boundary, string name, long value)
        {
            // For example, 1024 is sent as the text "1024".
            uploadRequestAdapter.WriteFormPair(stream, boundary, name, value.ToString());
        }

        /// <summary>
        /// Writes a form pair of <paramref name="name"/>=<paramref name="value"/> on the <paramref name="stream"/>.
        /// </summary>
        /// <param name="uploadRequestAdapter">
        /// Upload request adapter.
        /// </param>
        /// <param name="stream">
        /// Stream being written to.
        /// </param>
        /// <param name="boundary">
        /// Boundary for the request.
        /// </param>
        /// <param name="name">
        /// Name for the form value.
        /// </param>
        /// <param name="value">
        /// Value for the form value.
        /// </param>
        public static void WriteFormPair(this IUploadRequestAdapter uploadRequestAdapter, Stream stream, byte[] boundary, string name, System.DateTime value)
        {
            // Uses the invariant culture rather than the current culture, so the date text sent
            // does not change with the machine's regional settings.
            uploadRequestAdapter.WriteFormPair(stream, boundary, name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
