#pragma warning disable 1591

namespace Dordalor.Client.Windows.Upgrade.XmlContracts {
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;
    using System.Xml;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    public class XmlSerializationWriter1 : System.Xml.Serialization.XmlSerializationWriter {
        
        public void Write7_Configuration(object o) {
            this.WriteStartDocument();
            if ((o == null)) {
                this.WriteNullTagLiteral(@"Configuration", @"");
                return;
            }
            TopLevelElement();
            this.Write3_Configuration(@"Configuration", @"", ((global::Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration)o), true, false);
        }
        
        public void Write8_SynchronizedDirectory(object o) {
            this.WriteStartDocument();
            if ((o == null)) {
                this.WriteNullTagLiteral(@"SynchronizedDirectory", @"");
                return;
            }
            TopLevelElement();
            this.Write6_SynchronizedDirectory(@"SynchronizedDirectory", @"", ((global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory)o), true, false);
        }
        
        private void Write6_SynchronizedDirectory(string n, string ns, global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) this.WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType) {
                System.Type t = o.GetType();
                if ((t == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedDirectory))) {
                }
                else {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, o, false, null);
            if (needType) this.WriteXsiType(@"SynchronizedDirectory", @"");
            this.WriteElementString(@"VirtualPath", @"", ((string)o.@VirtualPath));
            global::System.Collections.Generic.List<string> a = ((global::System.Collections.Generic.List<string>)o.@Directories);
            if ((a != null)) {
                this.WriteStartElement(@"Directories", @"", null, false);
                int ia = 0;
                for (int ca = ((global::System.Collections.ICollection)a).Count; (ia < ca); ia++) {
                    this.WriteNullableStringLiteral(@"string", @"", ((string)a[ia]));
                }
                this.WriteEndElement();
            }
            global::System.Collections.Generic.List<global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile> b = ((global::System.Collections.Generic.List<global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile>)o.@Files);
            if ((b != null)) {
                this.WriteStartElement(@"Files", @"", null, false);
                int ib = 0;
                for (int cb = ((global::System.Collections.ICollection)b).Count; (ib < cb); ib++) {
                    this.Write5_SynchronizedFile(@"SynchronizedFile", @"", ((global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile)b[ib]), true, false);
                }
                this.WriteEndElement();
            }
            this.WriteEndElement(o);
        }
        
        private void Write5_SynchronizedFile(string n, string ns, global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) this.WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType) {
                System.Type t = o.GetType();
                if ((t == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.SynchronizedFile))) {
                }
                else {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, o, false, null);
            if (needType) this.WriteXsiType(@"SynchronizedFile", @"");
            this.WriteElementString(@"Filename", @"", ((string)o.@Filename));
            this.WriteElementStringRaw(@"LastWriteTimeUtc", @"", System.Xml.Serialization.XmlSerializationWriter.FromDateTime(((global::System.DateTime)o.@LastWriteTimeUtc)));
            this.WriteElementString(@"ScanStatus", @"", this.Write4_ScanStatus(((global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus)o.@ScanStatus)));
            this.WriteElementStringRaw(@"LengthWhenHashed", @"", System.Xml.XmlConvert.ToString(((long)o.@LengthWhenHashed)));
            this.WriteElementStringRaw(@"Hash", @"", System.Xml.Serialization.XmlSerializationWriter.FromByteArrayBase64(((byte[])o.@Hash)));
            this.WriteEndElement(o);
        }
        
        private string Write4_ScanStatus(global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus v) {
            string s = null;
            switch (v) {
                case global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus.None: s = @"None"; break;
                case global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus.Scanned: s = @"Scanned"; break;
                case global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus.Uploaded: s = @"Uploaded"; break;
                case global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus.OutOfDate: s = @"OutOfDate"; break;
                case global::Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus.Conflicted: s = @"Conflicted"; break;
                default: s = System.Xml.Serialization.XmlSerializationWriter.FromEnum(((long)(v)), new string[] {
                            @"None",
                            @"Scanned",
                            @"Uploaded",
                            @"OutOfDate",
                            @"Conflicted"}, new long[] {
                            0L,
                            1L,
                            2L,
                            4L,
                            8L}, @"Dordalor.Client.Windows.Upgrade.XmlContracts.ScanStatus");
                    break;
            }
            return s;
        }
        
        private void Write3_Configuration(string n, string ns, global::Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) this.WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType) {
                System.Type t = o.GetType();
                if ((t == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.Configuration))) {
                }
                else {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, o, false, null);
            if (needType) this.WriteXsiType(@"Configuration", @"");
            global::System.Collections.Generic.List<string> a = ((global::System.Collections.Generic.List<string>)o.@ExcludedFiles);
            if ((a != null)) {
                this.WriteStartElement(@"ExcludedFiles", @"", null, false);
                int ia = 0;
                for (int ca = ((global::System.Collections.ICollection)a).Count; (ia < ca); ia++) {
                    this.WriteNullableStringLiteral(@"string", @"", ((string)a[ia]));
                }
                this.WriteEndElement();
            }
            global::System.Collections.Generic.List<global::Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder> b = ((global::System.Collections.Generic.List<global::Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder>)o.@ExcludedFolders);
            if ((b != null)) {
                this.WriteStartElement(@"ExcludedFolders", @"", null, false);
                int ib = 0;
                for (int cb = ((global::System.Collections.ICollection)b).Count; (ib < cb); ib++) {
                    this.Write2_ExcludedFolder(@"ExcludedFolder", @"", ((global::Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder)b[ib]), true, false);
                }
                this.WriteEndElement();
            }
            this.WriteEndElement(o);
        }
        
        private void Write2_ExcludedFolder(string n, string ns, global::Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) this.WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType) {
                System.Type t = o.GetType();
                if ((t == typeof(global::Dordalor.Client.Windows.Upgrade.XmlContracts.ExcludedFolder))) {
                }
                else {
                    throw this.CreateUnknownTypeException(o);
                }
            }
            this.WriteStartElement(n, ns, o, false, null);
            if (needType) this.WriteXsiType(@"ExcludedFolder", @"");
            this.WriteElementStringRaw(@"VirtualFolderId", @"", System.Xml.XmlConvert.ToString(((int)o.@VirtualFolderId)));
            this.WriteElementString(@"RelativePath", @"", ((string)o.@RelativePath));
            this.WriteEndElement(o);
        }
        
        protected override void InitCallbacks() {
        }
    }
}

#pragma warning restore 1591
