/*
 * Carries an ETag together with a Start position and a ChunkSize, both of them long values.
 */
namespace Dordalor.Client.Upload
{
  public interface IUploadQueryResult
  {
    string ETag { get; }
    long Start { get; }
    long ChunkSize { get; }
  }
}
