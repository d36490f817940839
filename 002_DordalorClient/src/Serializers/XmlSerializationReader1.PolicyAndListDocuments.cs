/*
 * Turns XML documents into client REST objects. Each public ReadNNN method first checks that the
 * root element has the expected local name and namespace. It then builds a typed array of items,
 * fills a string wrapper, or hands the element to a private per-type reader. The array readers
 * share one shape: a nil root gives null, an empty root gives an empty array, and otherwise items
 * are collected in a growing buffer that is trimmed to the count read. The FileVersion and User
 * readers each build one object, report stray attributes and children to the base class's
 * unknown-node handling, and take each known child at most once through a flag array, with Roles
 * in User as the one child that has no flag.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
namespace Dordalor.Client.Serializers {
    public partial class XmlSerializationReader1 : System.Xml.Serialization.XmlSerializationReader {

        /// <summary>
        /// Reads a whole ArrayOfEvent document into an Event[]. It returns null when the first
        /// content node is not an element (after reporting it) or when the root carries xsi:nil. It
        /// returns a zero-length array for &lt;ArrayOfEvent/&gt;, and it throws when the root
        /// element has any other name or namespace.
        /// </summary>
        public object Read110_ArrayOfEvent() {            object retVal = null;
            // MoveToContent skips the XML declaration, whitespace, comments and processing
            // instructions, so the checks below look at the first real node.
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // The names are compared by reference, not by text. This only matches when both
                // strings are the atomized instances from the reader's name table, so a new string
                // with the same characters would not match.
                if (((object) Reader.LocalName == (object)id21_ArrayOfEvent) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    // ReadNull returns true and consumes the element when it has xsi:nil="true".
                    // It is tested before IsEmptyElement because a nil root is usually also
                    // self-closing and would otherwise come back as an empty array instead of
                    // null.
                    if (!ReadNull()) {
                        // Growable buffer plus a separate count; the buffer may be longer than the
                        // number of items actually stored, so only the count is authoritative.
                        Dordalor.Client.Rest.Event[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        // A self-closing root has no children and no end tag, so Skip takes the
                        // place of the ReadStartElement/ReadEndElement pair and the buffer stays
                        // null.
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            // Snapshot of the base ReaderCount, handed to CheckReaderCount each
                            // iteration so the base class can tell whether the loop is still
                            // moving the reader forward.
                            int readerCount11 = base.ReaderCount;
                            // The loop ends on the root's end tag or on None when the input runs
                            // out before it.
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    if (((object) Reader.LocalName == (object)id22_Event) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        // EnsureArrayIndex returns the buffer unchanged while the
                                        // index fits, allocates a 32-slot array when the buffer is
                                        // null, and otherwise doubles and copies it. Three Event
                                        // children therefore use slots 0 to 2 of one 32-slot
                                        // buffer.
                                        a_7_0_0 = ((Dordalor.Client.Rest.Event[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Event))));
                                        // The count is advanced in the same statement that stores
                                        // the item, so after the loop it equals the number of
                                        // recognised Event children.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read27_Event(true, true);
                                    }
                                    else {
                                        // A child element with another name or namespace goes to
                                        // UnknownNode and is not stored, so the count does not
                                        // change for it.
                                        base.UnknownNode(null, @":Event");
                                    }
                                }
                                else {
                                    // Non-element content such as stray text between items is also
                                    // reported rather than stored.
                                    base.UnknownNode(null, @":Event");
                                }
                                // MoveToContent skips whitespace and comments between items, so
                                // the next loop test sees an element or the end tag.
                                Reader.MoveToContent();
                                // If an item reader failed to consume its node, this check lets
                                // the base class stop a loop that would otherwise spin on the same
                                // node.
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            // Consumes </ArrayOfEvent>, leaving the reader after the root.
                            ReadEndElement();
                        }
                        // With isNullable false, ShrinkArray turns a null buffer (the empty-root
                        // case) into a zero-length array. Otherwise it returns a copy trimmed to
                        // the count, or the buffer itself when it is exactly full.
                        retVal = ((Dordalor.Client.Rest.Event[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Event), false)));
                    }
                    else {
                        // Nil branch: ShrinkArray with a null buffer and isNullable true yields
                        // null, which keeps xsi:nil distinct from an empty list.
                        Dordalor.Client.Rest.Event[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        retVal = ((Dordalor.Client.Rest.Event[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Event), true)));
                    }
                }
                else {
                    // The root element has the wrong name or namespace; nothing partial is
                    // returned.
                    throw CreateUnknownNodeException();
                }
            }
            else {
                // No element was found, for example input that holds only whitespace. The node is
                // reported and the method returns null.
                UnknownNode(null, @":ArrayOfEvent");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfLink document into a Link[], with the same null, empty and wrong-root
        /// outcomes as the Event array reader.
        /// </summary>
        public object Read111_ArrayOfLink() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id23_ArrayOfLink) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    // A nil root skips item collection entirely and falls to the else branch
                    // below, which yields null.
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.Link[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only elements named Link in the shared namespace become
                                    // items; anything else is reported and dropped.
                                    if (((object) Reader.LocalName == (object)id24_Link) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        // Worked growth: for 33 Link children, indexes 0 to 31 fit
                                        // the first 32-slot buffer. At index 32 the buffer doubles
                                        // to 64, and ShrinkArray later cuts it back to 33.
                                        a_7_0_0 = ((Dordalor.Client.Rest.Link[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Link))));
                                        // Each item is read by Read39_Link with both its nullable
                                        // and type-check flags set.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read39_Link(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":Link");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":Link");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // Trims the buffer to the counted Link items; a self-closing root gives an
                        // empty Link[].
                        retVal = ((Dordalor.Client.Rest.Link[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Link), false)));
                    }
                    else {
                        Dordalor.Client.Rest.Link[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        // Nil ArrayOfLink root: the result is null rather than an empty array.
                        retVal = ((Dordalor.Client.Rest.Link[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Link), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfLink");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfClientUnhandledError document into a ClientUnhandledError[] using the
        /// same buffer-and-count collection.
        /// </summary>
        public object Read112_ArrayOfClientUnhandledError() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id25_ArrayOfClientUnhandledError) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.ClientUnhandledError[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        // <ArrayOfClientUnhandledError/> ends here with a null buffer, which the
                        // trim step below turns into an empty array.
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // The item name is compared against the ClientUnhandledError
                                    // name; the root and item names differ, so a nested
                                    // ArrayOfClientUnhandledError would be treated as unknown.
                                    if (((object) Reader.LocalName == (object)id26_ClientUnhandledError) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        a_7_0_0 = ((Dordalor.Client.Rest.ClientUnhandledError[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.ClientUnhandledError))));
                                        // Read40_ClientUnhandledError consumes the whole item
                                        // element, including its end tag, before control returns
                                        // here.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read40_ClientUnhandledError(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":ClientUnhandledError");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":ClientUnhandledError");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // A zero count with a non-null buffer cannot happen here, because the
                        // buffer is only created just before a store.
                        retVal = ((Dordalor.Client.Rest.ClientUnhandledError[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.ClientUnhandledError), false)));
                    }
                    else {
                        Dordalor.Client.Rest.ClientUnhandledError[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        retVal = ((Dordalor.Client.Rest.ClientUnhandledError[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.ClientUnhandledError), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfClientUnhandledError");
            }
            return retVal;
        }

        /// <summary>
        /// Reads a single Policy document. The root name is checked here, and the nil and xsi:type
        /// handling is left to Read81_Policy. A non-element start returns null.
        /// </summary>
        public object Read113_Policy() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id27_Policy) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    // Both flags true: the root may be nil and may carry an xsi:type that the
                    // element reader checks.
                    retVal = Read81_Policy(true, true);
                }
                else {
                    // A root that is an element but not Policy throws, so a document of another
                    // type is never half-read as a Policy.
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":Policy");
            }
            return retVal;
        }

        /// <summary>
        /// Reads a single RemoteWipeEndpointConfirmation document by checking the root name and
        /// delegating to Read82_RemoteWipeEndpointConfirmation.
        /// </summary>
        public object Read114_RemoteWipeEndpointConfirmation() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id28_RemoteWipeEndpointConfirmation) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    // The result is whatever the element reader returns, stored as object.
                    retVal = Read82_RemoteWipeEndpointConfirmation(true, true);
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                // Reported and left null when the document has no element to read.
                UnknownNode(null, @":RemoteWipeEndpointConfirmation");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfGroup document into a Group[]. A nil root gives null, a self-closing
        /// root gives an empty array, and other root names throw.
        /// </summary>
        public object Read115_ArrayOfGroup() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id29_ArrayOfGroup) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.Group[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only Group children in the shared namespace are collected,
                                    // in document order.
                                    if (((object) Reader.LocalName == (object)id30_Group) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        a_7_0_0 = ((Dordalor.Client.Rest.Group[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Group))));
                                        // Each Group item is built by Read36_Group, which reads
                                        // that child to its end before the loop continues.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read36_Group(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":Group");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":Group");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // Result length equals the number of Group children that matched, not the
                        // buffer length.
                        retVal = ((Dordalor.Client.Rest.Group[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Group), false)));
                    }
                    else {
                        Dordalor.Client.Rest.Group[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        // The nil case passes a null buffer and zero count with isNullable true,
                        // giving null.
                        retVal = ((Dordalor.Client.Rest.Group[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Group), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfGroup");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfQuota document into a Quota[] using the shared array pattern.
        /// </summary>
        public object Read116_ArrayOfQuota() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id31_ArrayOfQuota) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.Quota[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Items must be named Quota in the shared namespace; other
                                    // children are reported without stopping the loop.
                                    if (((object) Reader.LocalName == (object)id32_Quota) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        a_7_0_0 = ((Dordalor.Client.Rest.Quota[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Quota))));
                                        // Read85_Quota builds each item, and the count moves past
                                        // the slot it fills.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read85_Quota(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":Quota");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":Quota");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // For two Quota children the 32-slot buffer is trimmed to a two-element
                        // array.
                        retVal = ((Dordalor.Client.Rest.Quota[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Quota), false)));
                    }
                    else {
                        Dordalor.Client.Rest.Quota[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        retVal = ((Dordalor.Client.Rest.Quota[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.Quota), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfQuota");
            }
            return retVal;
        }

        /// <summary>
        /// Reads a single PII document by checking its root name and delegating to Read87_PII.
        /// </summary>
        public object Read117_PII() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id33_PII) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    // Nil and type checks for the PII element happen inside the element reader
                    // because both flags are true.
                    retVal = Read87_PII(true, true);
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":PII");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfString document into an ArrayOfStringWrapper filled through Add. A nil
        /// or empty root gives an empty wrapper rather than null, unlike the array readers.
        /// </summary>
        public object Read118_ArrayOfString() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id34_ArrayOfString) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        // retVal is always null at this point, so a fresh wrapper is always
                        // created; the test only mirrors the shape of a reader that can fill an
                        // existing object.
                        if ((retVal == null)) {
                            retVal = new Dordalor.Client.Rest.ArrayOfStringWrapper();
                        }
                        // Typed alias of the same wrapper, so each Add lands in the object that is
                        // returned.
                        Dordalor.Client.Rest.ArrayOfStringWrapper a_0_0 = ((Dordalor.Client.Rest.ArrayOfStringWrapper)(retVal));
                        // <ArrayOfString/> leaves the wrapper empty and consumes the root.
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations13_incremented11 = 0;
                            int readerCount14 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only children named string in the shared namespace become
                                    // entries.
                                    if (((object) Reader.LocalName == (object)id35_string) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        // A nil string child is consumed by ReadNull and added as
                                        // a null entry, so the entry count still matches the
                                        // number of string children.
                                        if (ReadNull()) {
                                            a_0_0.Add(((string)(null)));
                                        }
                                        else {
                                            // ReadElementString returns the element's text and
                                            // moves past its end tag. It throws when the element
                                            // contains child elements, and an empty <string/>
                                            // gives an empty string.
                                            a_0_0.Add(Reader.ReadElementString());
                                        }
                                    }
                                    else {
                                        base.UnknownNode(null, @":string");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":string");
                                }
                                Reader.MoveToContent();
                                // Guards the loop against a node that is never consumed.
                                CheckReaderCount(ref whileIterations13_incremented11, ref readerCount14);
                            }
                            ReadEndElement();
                        }
                    }
                    else {
                        // A nil ArrayOfString root still yields an empty wrapper, so callers
                        // receive no null here.
                        if ((retVal == null)) {
                            retVal = new Dordalor.Client.Rest.ArrayOfStringWrapper();
                        }
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfString");
            }
            return retVal;
        }

        /// <summary>
        /// Reads a single EventServer document through Read88_EventServer once the root name has
        /// matched.
        /// </summary>
        public object Read119_EventServer() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id36_EventServer) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    retVal = Read88_EventServer(true, true);
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                // No element at the start: reported, and null is returned.
                UnknownNode(null, @":EventServer");
            }
            return retVal;
        }

        /// <summary>
        /// Reads a single UserSuggestResult document through Read89_UserSuggestResult.
        /// </summary>
        public object Read120_UserSuggestResult() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // The name compared here is the same one that the ArrayOfUserSuggestResult reader
                // uses for its items.
                if (((object) Reader.LocalName == (object)id37_UserSuggestResult) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    retVal = Read89_UserSuggestResult(true, true);
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":UserSuggestResult");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfUserSuggestResult document into a UserSuggestResult[], using the same
        /// element reader as the single-result method for each item.
        /// </summary>
        public object Read121_ArrayOfUserSuggestResult() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id38_ArrayOfUserSuggestResult) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.UserSuggestResult[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // The item name is UserSuggestResult, the same name the
                                    // single-document reader accepts as a root.
                                    if (((object) Reader.LocalName == (object)id37_UserSuggestResult) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        a_7_0_0 = ((Dordalor.Client.Rest.UserSuggestResult[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.UserSuggestResult))));
                                        // Each item is parsed exactly as a standalone
                                        // UserSuggestResult document would be.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read89_UserSuggestResult(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":UserSuggestResult");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":UserSuggestResult");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // The trimmed result; an empty root gives a zero-length array.
                        retVal = ((Dordalor.Client.Rest.UserSuggestResult[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.UserSuggestResult), false)));
                    }
                    else {
                        Dordalor.Client.Rest.UserSuggestResult[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        retVal = ((Dordalor.Client.Rest.UserSuggestResult[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.UserSuggestResult), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfUserSuggestResult");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfGroupSearchFilter document into a GroupSearchFilter[].
        /// </summary>
        public object Read122_ArrayOfGroupSearchFilter() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id39_ArrayOfGroupSearchFilter) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.GroupSearchFilter[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only GroupSearchFilter children in the shared namespace are
                                    // kept; they are stored in the order they appear.
                                    if (((object) Reader.LocalName == (object)id40_GroupSearchFilter) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        a_7_0_0 = ((Dordalor.Client.Rest.GroupSearchFilter[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.GroupSearchFilter))));
                                        // Read92_GroupSearchFilter reads one filter element to its
                                        // end.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read92_GroupSearchFilter(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":GroupSearchFilter");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":GroupSearchFilter");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // The trim step also gives a zero-length array for an empty root, so
                        // callers can iterate without a null check unless the root was nil.
                        retVal = ((Dordalor.Client.Rest.GroupSearchFilter[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.GroupSearchFilter), false)));
                    }
                    else {
                        Dordalor.Client.Rest.GroupSearchFilter[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        retVal = ((Dordalor.Client.Rest.GroupSearchFilter[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.GroupSearchFilter), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfGroupSearchFilter");
            }
            return retVal;
        }

        /// <summary>
        /// Reads a single GroupSearchResult document by name check and delegation to
        /// Read95_GroupSearchResult.
        /// </summary>
        public object Read123_GroupSearchResult() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id41_GroupSearchResult) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    retVal = Read95_GroupSearchResult(true, true);
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":GroupSearchResult");
            }
            return retVal;
        }

        /// <summary>
        /// Reads an ArrayOfFileVersion document into a FileVersion[], using Read96_FileVersion
        /// below for each item.
        /// </summary>
        public object Read124_ArrayOfFileVersion() {            object retVal = null;
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((object) Reader.LocalName == (object)id42_ArrayOfFileVersion) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                    if (!ReadNull()) {
                        Dordalor.Client.Rest.FileVersion[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        if (Reader.IsEmptyElement) {
                            Reader.Skip();
                        } else {
                            Reader.ReadStartElement();
                            Reader.MoveToContent();
                            int whileIterations10_incremented8 = 0;
                            int readerCount11 = base.ReaderCount;
                            while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                    // Only FileVersion children in the shared namespace become
                                    // items.
                                    if (((object) Reader.LocalName == (object)id43_FileVersion) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                        a_7_0_0 = ((Dordalor.Client.Rest.FileVersion[])(EnsureArrayIndex(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.FileVersion))));
                                        // The item reader is called with both flags set, so a nil
                                        // FileVersion child is stored as a null entry and still
                                        // counts.
                                        a_7_0_0[a_7_0_1_incremented6++] = Read96_FileVersion(true, true);
                                    }
                                    else {
                                        base.UnknownNode(null, @":FileVersion");
                                    }
                                }
                                else {
                                    base.UnknownNode(null, @":FileVersion");
                                }
                                Reader.MoveToContent();
                                CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                            }
                            ReadEndElement();
                        }
                        // Trims to the number of FileVersion children read; a nil root instead
                        // gives null in the branch below.
                        retVal = ((Dordalor.Client.Rest.FileVersion[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.FileVersion), false)));
                    }
                    else {
                        Dordalor.Client.Rest.FileVersion[] a_7_0_0 = null;
                        int a_7_0_1_incremented6 = 0;
                        retVal = ((Dordalor.Client.Rest.FileVersion[])(ShrinkArray(a_7_0_0, a_7_0_1_incremented6, typeof(Dordalor.Client.Rest.FileVersion), true)));
                    }
                }
                else {
                    throw CreateUnknownNodeException();
                }
            }
            else {
                UnknownNode(null, @":ArrayOfFileVersion");
            }
            return retVal;
        }

        /// <summary>
        /// Builds one FileVersion from the current element. The xsi:type is checked first, then
        /// xsi:nil when isNullable is set. Non-xmlns attributes are reported, and then each known
        /// child is read at most once into its member. A self-closing element returns an object
        /// with constructor defaults, and a second copy of any child is treated as unknown.
        /// </summary>
        private Dordalor.Client.Rest.FileVersion Read96_FileVersion(bool isNullable, bool checkType) {
            // The type is read before ReadNull because ReadNull consumes a nil element, and after
            // that its attributes can no longer be read.
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            // The empty body means acceptance: a missing xsi:type, or one naming FileVersion in
            // the shared namespace, passes. Any other type throws below.
            if (((object) xsiType == null) || (((object) xsiType.Name == (object)id43_FileVersion) && ((object) xsiType.Namespace == (object)id2_Item))) {
            }
            else
                throw base.CreateUnknownTypeException(xsiType);
            }
            // A nil element returns null only after the type check, so a nil element with a
            // foreign xsi:type still throws.
            if (isNull) return null;
            Dordalor.Client.Rest.FileVersion o1_0;
            o1_0 = new Dordalor.Client.Rest.FileVersion();
            // One flag per member, indexed in the same order as the else-if chain below (0
            // SyncpointId through 8 DateAddedUtc). A flag is set once its member has been read.
            bool[] s319_799 = new bool[9];
            // Walks the element's attributes. Namespace declarations are ignored and every other
            // attribute is reported, because FileVersion takes all its data from child elements.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object) o1_0);
                }
            }
            // Returns from the attribute position to the element itself, so IsEmptyElement and
            // ReadStartElement apply to the element.
            Reader.MoveToElement();
            // <FileVersion/> has nothing more to read; the object keeps its constructor defaults
            // and there is no end tag to consume.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o1_0;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations14_9 = 0;
            int readerCount15_9 = base.ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // The flag test makes a repeated SyncpointId fall through to the unknown-node
                    // branch instead of overwriting the first value.
                    if (!s319_799[0]
 && ((object) Reader.LocalName == (object)id44_SyncpointId
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // XmlConvert.ToInt64 throws on text that is not a whole number, for
                        // example "12a" or an empty element, and the exception ends the read.
                        o1_0.@SyncpointId = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        s319_799[0
] = true;
                    }
                    else if (!s319_799[1]
 && ((object) Reader.LocalName == (object)id45_Id
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Id is parsed as a 64-bit integer here, while the User reader below
                        // parses its own Id as a Guid.
                        o1_0.@Id = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        s319_799[1
] = true;
                    }
                    else if (!s319_799[2]
 && ((object) Reader.LocalName == (object)id46_UserName
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Text members are stored exactly as read, with no trimming.
                        o1_0.@UserName = Reader.ReadElementString();
                        s319_799[2
] = true;
                    }
                    else if (!s319_799[3]
 && ((object) Reader.LocalName == (object)id47_DataSourceName
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o1_0.@DataSourceName = Reader.ReadElementString();
                        s319_799[3
] = true;
                    }
                    else if (!s319_799[4]
 && ((object) Reader.LocalName == (object)id48_Action
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Action is parsed as a 32-bit integer, so a value above 2147483647 throws
                        // an overflow error.
                        o1_0.@Action = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        s319_799[4
] = true;
                    }
                    else if (!s319_799[5]
 && ((object) Reader.LocalName == (object)id49_Length
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Length uses the same 64-bit parse as SyncpointId.
                        o1_0.@Length = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        s319_799[5
] = true;
                    }
                    else if (!s319_799[6]
 && ((object) Reader.LocalName == (object)id50_RevisionAge
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // RevisionAge is kept as raw text rather than parsed into a number or
                        // time.
                        o1_0.@RevisionAge = Reader.ReadElementString();
                        s319_799[6
] = true;
                    }
                    else if (!s319_799[7]
 && ((object) Reader.LocalName == (object)id4_User
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // The nested User is read with isNullable false, so this call does not
                        // test for xsi:nil, while its xsi:type is still checked.
                        o1_0.@User = Read6_User(false, true);
                        s319_799[7
] = true;
                    }
                    else if (!s319_799[8]
 && ((object) Reader.LocalName == (object)id51_DateAddedUtc
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // DateAddedUtc is stored as the raw element text; no date parsing happens
                        // here.
                        o1_0.@DateAddedUtc = Reader.ReadElementString();
                        s319_799[8
] = true;
                    }
                    else {
                        // The list of expected names is passed along with the unknown child so the
                        // base handler can describe what was allowed.
                        UnknownNode((object) o1_0, ":SyncpointId, :Id, :UserName, :DataSourceName, :Action, :Length, :RevisionAge, :User, :DateAddedUtc");
                    }
                }
                else {
                    // Text or other non-element content directly inside FileVersion is reported
                    // and skipped in the same way.
                    UnknownNode((object) o1_0, ":SyncpointId, :Id, :UserName, :DataSourceName, :Action, :Length, :RevisionAge, :User, :DateAddedUtc");
                }
                Reader.MoveToContent();
                // Stops a loop whose body no longer advances the reader.
                CheckReaderCount(ref whileIterations14_9, ref readerCount15_9);
            }

            // Consumes </FileVersion>; the self-closing case returned earlier, so this runs only
            // after ReadStartElement.
            ReadEndElement();
            return o1_0;
        }

        /// <summary>
        /// Builds one User from the current element. It uses the same type check, nil check,
        /// attribute and once-per-child rules as the FileVersion reader, except that Roles is a
        /// nested int list with no once-only flag.
        /// </summary>
        private Dordalor.Client.Rest.User Read6_User(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            // Accepts a missing xsi:type or one naming User in the shared namespace; any other
            // type name throws.
            if (((object) xsiType == null) || (((object) xsiType.Name == (object)id4_User) && ((object) xsiType.Namespace == (object)id2_Item))) {
            }
            else
                throw base.CreateUnknownTypeException(xsiType);
            }
            if (isNull) return null;
            Dordalor.Client.Rest.User o2_0;
            o2_0 = new Dordalor.Client.Rest.User();
            // Nine flags matching the nine members in the chain below. The Roles branch does not
            // test or set its flag.
            bool[] s309_809 = new bool[9];
            while (Reader.MoveToNextAttribute()) {
                // Only namespace declarations are allowed as attributes on User; everything else
                // is reported against the object.
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object) o2_0);
                }
            }
            Reader.MoveToElement();
            // A self-closing <User/> returns a default User, and no end tag needs consuming.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o2_0;
            }

            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations15_7 = 0;
            int readerCount16_7 = base.ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!s309_809[0
] && ((object) Reader.LocalName == (object)id45_Id
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // XmlConvert.ToGuid expects Guid text; any other text throws a
                        // FormatException and aborts the read.
                        o2_0.@Id = System.Xml.XmlConvert.ToGuid(Reader.ReadElementString());
                        s309_809[0
] = true;
                    }
                    else if (!s309_809[1
] && ((object) Reader.LocalName == (object)id52_EmailAddress
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // The string members from here through Password are taken as the element's
                        // raw text.
                        o2_0.@EmailAddress = Reader.ReadElementString();
                        s309_809[1
] = true;
                    }
                    else if (!s309_809[2
] && ((object) Reader.LocalName == (object)id53_FirstName
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o2_0.@FirstName = Reader.ReadElementString();
                        s309_809[2
] = true;
                    }
                    else if (!s309_809[3
] && ((object) Reader.LocalName == (object)id54_LastName
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o2_0.@LastName = Reader.ReadElementString();
                        s309_809[3
] = true;
                    }
                    else if (!s309_809[4
] && ((object) Reader.LocalName == (object)id55_Password
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        o2_0.@Password = Reader.ReadElementString();
                        s309_809[4
] = true;
                    }
                    else if (!s309_809[5
] && ((object) Reader.LocalName == (object)id56_Disabled
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Disabled is read through the nullable Boolean reader, so it can hold a
                        // value or be left without one.
                        o2_0.@Disabled = Read3_NullableOfBoolean(true);
                        s309_809[5
] = true;
                    }
                    else if (!s309_809[6
] && ((object) Reader.LocalName == (object)id7_Company
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Company is read with isNullable false, matching how FileVersion reads
                        // its User.
                        o2_0.@Company = Read4_Company(false, true);
                        s309_809[6
] = true;
                    }
                    else if (((object) Reader.LocalName == (object)id57_Roles
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // Roles has no flag check, so each <Roles> child is read and the last one
                        // replaces the earlier array. A nil Roles is consumed here and leaves
                        // Roles as the constructor set it.
                        if (!ReadNull()) {
                            // Local buffer and count for the role numbers, kept separate from the
                            // object until the list is complete.
                            int[] a_0_0 = null;
                            int a_0_1_incremented7 = 0;
                            // <Roles/> skips straight to the trim step with a null buffer.
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            } else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations10_incremented8 = 0;
                                int readerCount11 = base.ReaderCount;
                                while ((Reader.NodeType != System.Xml.XmlNodeType.EndElement) && (Reader.NodeType != System.Xml.XmlNodeType.None)) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Each role must be an int element in the shared
                                        // namespace; other children are reported and skipped.
                                        if (((object) Reader.LocalName == (object)id58_int) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                                            a_0_0 = ((int[])(EnsureArrayIndex(a_0_0, a_0_1_incremented7, typeof(int))));
                                            // Each role value is parsed as a 32-bit integer;
                                            // non-numeric text throws.
                                            a_0_0[a_0_1_incremented7++] = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                                        }
                                        else {
                                            base.UnknownNode(null, @":int");
                                        }
                                    }
                                    else {
                                        base.UnknownNode(null, @":int");
                                    }
                                    Reader.MoveToContent();
                                    // Loop guard for the inner Roles list, with its own counters
                                    // separate from the outer User loop.
                                    CheckReaderCount(ref whileIterations10_incremented8, ref readerCount11);
                                }
                                ReadEndElement();
                            }
                            // With isNullable false, an empty <Roles/> assigns a zero-length int[]
                            // rather than null; three int children assign a three-element array.
                            o2_0.@Roles = ((int[])(ShrinkArray(a_0_0, a_0_1_incremented7, typeof(int), false)));
                        }
                    }
                    else if (!s309_809[8
] && ((object) Reader.LocalName == (object)id59_AccountType
) && ((object) Reader.NamespaceURI == (object)id2_Item)) {
                        // The element text is handed to Read5_AccountType, which maps it to the
                        // AccountType value.
                        o2_0.@AccountType = Read5_AccountType(Reader.ReadElementString());
                        s309_809[8
] = true;
                    }
                    else {
                        // The expected-name list passed with an unrecognised child also covers a
                        // second copy of any flagged member.
                        UnknownNode((object) o2_0, ":Id, :EmailAddress, :FirstName, :LastName, :Password, :Disabled, :Company, :Roles, :AccountType");
                    }
                }
                else {
                    UnknownNode((object) o2_0, ":Id, :EmailAddress, :FirstName, :LastName, :Password, :Disabled, :Company, :Roles, :AccountType");
                }
                Reader.MoveToContent();
                // Loop guard for the User children, using the counters set up before the loop.
                CheckReaderCount(ref whileIterations15_7, ref readerCount16_7);
            }

            // Consumes </User> so the caller's loop resumes at the next sibling.
            ReadEndElement();
            return o2_0;
        }
    }
}
