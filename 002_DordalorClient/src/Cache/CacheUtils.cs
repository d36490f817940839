/*
 * Persists any object as compressed JSON and reads it back. SerializeToFileAsync turns the object
 * into JSON bytes in memory with Json.NET, passes them through the supplied IDataCompressor and
 * writes the result to the file; DeserializeFileAsync reverses those steps. A file only
 * round-trips when the compressor used to read it has a Decompress that undoes the Compress used
 * to write it.
 */
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Dordalor.Client.Cache
{
    public static class CacheUtils
    {
        public static async Task SerializeToFileAsync<T>(T obj, string filePath, IDataCompressor dataCompressor)
        {
            using (var jsonStream = new MemoryStream())
            {
                // The writer is disposed before ToArray is read so that its buffered text is
                // flushed into jsonStream; ToArray still works after the writer has closed the
                // MemoryStream.
                using (var jsonWriter = new StreamWriter(jsonStream))
                {
                    var serializer = new JsonSerializer();
                    serializer.Serialize(jsonWriter, obj);
                }

                var jsonData = jsonStream.ToArray();
                var compressedData = dataCompressor.Compress(jsonData);

                // Create truncates an existing file, so a shorter payload leaves no stale trailing bytes
                // from an older, longer file.
                using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize: 4096, useAsync: true))
                {
                    await fileStream.WriteAsync(compressedData, 0, compressedData.Length);
                }
            }
        }

        public static async Task<T> DeserializeFileAsync<T>(string filePath, IDataCompressor dataCompressor)
        {
            byte[] compressedData;
            // OpenOrCreate means a missing file is created empty, so a zero-length array is what
            // reaches Decompress.
            using (var fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, bufferSize: 4096, useAsync: true))
            {
                compressedData = new byte[fileStream.Length];
                await fileStream.ReadAsync(compressedData, 0, (int)fileStream.Length);
            }

            var jsonData = dataCompressor.Decompress(compressedData);

            using (var resultStream = new MemoryStream(jsonData))
            {
                using (var reader = new StreamReader(resultStream))
                {
                    var json = await reader.ReadToEndAsync();
                    return JsonConvert.DeserializeObject<T>(json);
                }
            }
        }
    }
}
