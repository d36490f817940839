using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using OpenXMLWrapper;
using Xunit;

namespace Dordalor.Tests.OpenXml
{
    public class OpenXmlWrapperTests
    {
        [Fact]
        public void APropertyInjectedIntoADocumentIsReadBack()
        {
            var document = new MemoryStream();
            // Disposing the package writes it into the MemoryStream, which stays open for the
            // calls below.
            using (var word = WordprocessingDocument.Create(document, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                word.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("hello")))));
            }
            var wrapper = new InterfaceImplementation();
            string err;

            // Each call gets a fresh IStream over the same MemoryStream, so the second inject sees
            // the first's write and replaces the value.
            Assert.Equal(0, wrapper.inject(new MemoryIStream(document), "Classification", "secret", 1, out err));
            Assert.Equal("", err);
            Assert.Equal(0, wrapper.inject(new MemoryIStream(document), "Classification", "public", 1, out err));

            // checkPropVal gives 0 when the value matches, 2 when it differs, 1 when the property
            // is absent.
            Assert.Equal(0, wrapper.checkPropVal(new MemoryIStream(document), "Classification", "public", 1));
            Assert.Equal(2, wrapper.checkPropVal(new MemoryIStream(document), "Classification", "secret", 1));
            Assert.Equal(1, wrapper.checkPropVal(new MemoryIStream(document), "Owner", "public", 1));
        }

        // The COM side of the test: an IStream over a MemoryStream, as a COM caller would hand in.
        private class MemoryIStream : IStream
        {
            private readonly MemoryStream stream;

            /// <summary>
            /// Rewinds on construction, so every wrapper reads the document from its start.
            /// </summary>
            public MemoryIStream(MemoryStream stream)
            {
                this.stream = stream;
                stream.Position = 0;
            }

            public void Read(byte[] pv, int cb, IntPtr pcbRead)
            {
                int read = stream.Read(pv, 0, cb);
                // The count pointer may be null, and is written only when given.
                if (pcbRead != IntPtr.Zero) Marshal.WriteInt32(pcbRead, read);
            }

            public void Write(byte[] pv, int cb, IntPtr pcbWritten)
            {
                stream.Write(pv, 0, cb);
                if (pcbWritten != IntPtr.Zero) Marshal.WriteInt32(pcbWritten, cb);
            }

            public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
            {
                // The COM seek origins 0, 1 and 2 line up with SeekOrigin Begin, Current and End,
                // so the cast keeps them.
                long position = stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
                if (plibNewPosition != IntPtr.Zero) Marshal.WriteInt64(plibNewPosition, position);
            }

            public void SetSize(long libNewSize) { stream.SetLength(libNewSize); }

            public void Stat(out STATSTG pstatstg, int grfStatFlag) { pstatstg = new STATSTG { cbSize = stream.Length, type = 2 }; }

            /// <summary>
            /// Writes go straight to the MemoryStream, so there is nothing to commit.
            /// </summary>
            public void Commit(int grfCommitFlags) { }

            /// <summary>
            /// These throw if called, so any use of them fails the test.
            /// </summary>
            public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
            public void Revert() { throw new NotSupportedException(); }
            public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
            public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
            public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
        }
    }
}
