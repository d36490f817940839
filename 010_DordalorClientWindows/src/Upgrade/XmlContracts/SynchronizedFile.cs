/*
 * Per-file record holding the file name, UTC write time, length and hash taken when hashed, and a
 * scan status kept in a volatile field.
 */
namespace Dordalor.Client.Windows.Upgrade.XmlContracts
{
    using System;

    public class SynchronizedFile
    {
        public string Filename;
        public DateTime LastWriteTimeUtc;
        public volatile ScanStatus ScanStatus;
        public long LengthWhenHashed;
        public byte[] Hash;
    }
}
