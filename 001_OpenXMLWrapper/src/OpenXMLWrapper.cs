/*
 * Exposes to COM a few operations that write or read one custom document property in Word, Excel
 * or PowerPoint Open XML packages, plus a check that a file on disk opens as such a package. Each
 * public method takes an integer app code (1 word processing, 2 spreadsheet, 3 presentation) that
 * picks which SDK document type to open. inject and checkPropVal work on a caller-supplied COM
 * IStream wrapped as a .NET Stream. They hand the package's custom properties part to a private
 * helper that does the search or rewrite. validateDocument copies a file into memory first.
 * Results come back as integer status codes, except in checkPropVal, which lets exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Runtime.InteropServices.ComTypes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.VariantTypes;
using System.IO;

namespace OpenXMLWrapper
{
    // Defines an externally visible (externally visible = visible from COM) interface
    // whose members match the public members of the
    // managed class that we want to expose.
    [GuidAttribute("96b9eae1-f377-4ff5-a26c-aa1afba228a9")]
    public interface IEMCOpenXMLWrap
    {
        /// <summary>
        /// Returns -1 with the exception text in err when opening or editing fails, and 0
        /// otherwise, including for an app code outside 1 to 3.
        /// </summary>
        int inject(IStream strm, string propName, string propValue, int app, out string err);
        /// <summary>
        /// Returns 0 when the named property holds propValue, 2 when it holds other text, 1 when it
        /// is absent, and 3 for an app code outside 1 to 3.
        /// </summary>
        int checkPropVal(IStream strm, string propName, string propValue, int app);
        int test();
        /// <summary>
        /// Returns -1 with labelled error text when the file cannot be opened as the chosen package
        /// type, and 0 otherwise, including when the file does not exist.
        /// </summary>
        int validateDocument(string docPath, int app, out string err);

    }

    // Implements the externally visible interface.
    [ClassInterface(ClassInterfaceType.None)]
    [GuidAttribute("02b50bd2-56a3-44ee-a331-941ff0aeccfd")]
    [ProgId("OpenXMLWrapper.IEMCOpenXMLWrap")]
    public class InterfaceImplementation : IEMCOpenXMLWrap
    {
        /// <summary>
        /// Replaces or adds a text property: the first existing property with the same name is
        /// removed, a new one carrying the value as a wide string is appended, and every property
        /// is then renumbered. If the part has no Properties root nothing is written, and the
        /// result is 0 in every case.
        /// </summary>
        private int injectImp(CustomFilePropertiesPart customProps, string propName, string propValue)
        {
            int nextPropertyId = 2;

            Properties properties = customProps.Properties;

            if (null != properties)
            {
                foreach (DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty prop in properties)
                {
                    // Only the first match is removed, so with two same-named entries the second
                    // stays and the new one is added beside it.
                    if (prop.Name.Value == propName)
                    {
                        prop.Remove();
                        // Stops right after the removal so the loop does not keep walking a child
                        // list it has just changed.
                        break;
                    }
                }

                CustomDocumentProperty customProp = new CustomDocumentProperty();

                customProp.Name = new StringValue(propName);
                customProp.VTLPWSTR = new VTLPWSTR(propValue);
                customProp.FormatId = new StringValue("{d5cdd505-2e9c-101b-9397-08002b2cf9ae}");

                // The new property goes to the end, so a replaced property moves from its old
                // place to last.
                properties.AppendChild(customProp);

                // Ids are reassigned from 2 in document order so they stay consecutive after the
                // removal; with properties A, B and the new C they become 2, 3 and 4.
                nextPropertyId = 2;
                foreach (CustomDocumentProperty prop in properties)
                {
                    prop.PropertyId = new Int32Value(nextPropertyId++);
                }
                // Writes the edited property tree back to its part before the caller closes the
                // package.
                properties.Save();
            }

            return 0;
        }
         /// <summary>
         /// Copies the whole file into a MemoryStream and opens that copy. The file handle is
         /// therefore closed before the SDK parses the package, and the file itself is only ever
         /// read.
         /// </summary>
         public int validateDocument(string docPath, int app, out string err)
        {
            err = "";
            Stream docStrm = new MemoryStream();

            if (File.Exists(docPath))
            {
                try
                {
                    // Read-only access with read sharing lets other readers keep the file open at
                    // the same time.
                    docStrm = File.Open(docPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                catch (Exception ex)
                {
                    err = "File Open Exception: ";
                    err = err + ex.ToString();
                    return -1;
                }

                Stream sm = new MemoryStream();
                int count;
                // The buffer is sized to the whole file so one Read normally fills it, and the
                // loop runs until Read returns 0. For an empty file the buffer has length 0, the
                // first Read returns 0 and the copy stays empty.
                byte[] bytes = new byte[docStrm.Length];

                // Read from the input stream.
                while ((count = docStrm.Read(bytes, 0, bytes.Length)) != 0)
                {
                    // Write count bytes to the output stream.
                    sm.Write(bytes, 0, count);
                }
                docStrm.Flush();
                docStrm.Close();

                // The label is set before opening, so on success err still holds it and only the
                // return value shows the outcome.
                if (1 == app)
                {
                    err = "word: ";
                    try
                    {
                        // Opening the copy and closing it at once only tests whether it parses as
                        // a package; any change would land in the MemoryStream, not the file.
                        WordprocessingDocument wordDocument = WordprocessingDocument.Open(sm, true);

                        wordDocument.Close();
                    }
                    catch (System.Runtime.InteropServices.COMException cex)
                    {
                        err = err + cex.ToString();
                        return -1;
                    }
                    catch (Exception ex)
                    {
                        err = err + ex.ToString();
                        return -1;
                    }

                }
                else if (2 == app)
                {
                    err = "Excel: ";
                    try
                    {
                        SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(sm, true);

                        spreadsheetDocument.Close();
                    }
                    catch (System.Runtime.InteropServices.COMException cex)
                    {
                        err = err + cex.ToString();
                        return -1;
                    }
                    catch (Exception ex)
                    {
                        err = err + ex.ToString();
                        return -1;
                    }
                }
                else if (3 == app)
                {
                    err = "Presentation: ";
                    try
                    {
                        PresentationDocument presentationDocument = PresentationDocument.Open(sm, true);

                        presentationDocument.Close();
                    }
                    catch (System.Runtime.InteropServices.COMException cex)
                    {
                        err = err + cex.ToString();
                        return -1;
                    }
                    catch (Exception ex)
                    {
                        err = err + ex.ToString();
                        return -1;
                    }
                }
                // An app code outside 1 to 3 reaches here without any package check and still
                // returns 0.
                sm.Flush();
                sm.Close();
            }
            return 0;
        }
        /// <summary>
        /// Finds the first property named propName and compares its text. The result starts at 1
        /// (not found) and becomes 0 on equal text or 2 otherwise; a null Properties root also
        /// yields 1.
        /// </summary>
        private int checkPropValImp(CustomFilePropertiesPart customProps, string propName, string propValue)
        {
            int ret = 1;

            Properties properties = customProps.Properties;

            if (null != properties)
            {
                foreach (DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty prop in properties)
                {
                    if (prop.Name.Value == propName)
                    {
                        // The comparison is an exact, case-sensitive ordinal match on the stored
                        // wide-string text.
                        if (prop.VTLPWSTR.Text == propValue)
                        {
                            ret = 0;
                        }
                        else
                        {
                            ret = 2;
                        }
                        break;
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Opens the package over the caller's stream in editable mode and creates an empty custom
        /// properties part when none exists. It then delegates to injectImp and closes the package
        /// so the edit is written back through the stream.
        /// </summary>
        public int inject(IStream strm, string propName, string propValue, int app, out string err)
        {
            Stream sm = new ComStream(strm);
            err = "";

            if (1 == app)
            {
                try
                {
                    WordprocessingDocument wordDocument = WordprocessingDocument.Open(sm, true);

                    CustomFilePropertiesPart customProps = wordDocument.CustomFilePropertiesPart;

                    if (null == customProps)
                    {
                        // A new part needs an empty Properties root; without it injectImp would
                        // find no root and write nothing.
                        customProps = wordDocument.AddCustomFilePropertiesPart();
                        customProps.Properties = new Properties();
                    }

                    injectImp(customProps, propName, propValue);

                    // Closing an editable package saves it to the stream; the edit is only
                    // persisted here.
                    wordDocument.Close();
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    err = cex.ToString();
                    return -1;
                }
                catch (Exception ex)
                {
                    err = ex.ToString();
                    return -1;
                }

            }
            else if (2 == app)
            {
                try
                {
                    SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(sm, true);

                    CustomFilePropertiesPart customProps = spreadsheetDocument.CustomFilePropertiesPart;

                    if (null == customProps)
                    {
                        customProps = spreadsheetDocument.AddCustomFilePropertiesPart();
                        customProps.Properties = new Properties();
                    }

                    injectImp(customProps, propName, propValue);

                    spreadsheetDocument.Close();
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    err = cex.ToString();
                    return -1;
                }
                catch (Exception ex)
                {
                    err = ex.ToString();
                    return -1;
                }
            }
            else if (3 == app)
            {
                try
                {
                    PresentationDocument presentationDocument = PresentationDocument.Open(sm, true);

                    CustomFilePropertiesPart customProps = presentationDocument.CustomFilePropertiesPart;

                    if (null == customProps)
                    {
                        customProps = presentationDocument.AddCustomFilePropertiesPart();
                        customProps.Properties = new Properties();
                    }
                    injectImp(customProps, propName, propValue);

                    presentationDocument.Close();
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    err = cex.ToString();
                    return -1;
                }
                catch (Exception ex)
                {
                    err = ex.ToString();
                    return -1;
                }
            }

            // Reached on success or with an unknown app code; every exception path has already
            // returned -1.
            sm.Close();
            return 0;
        }

        /// <summary>
        /// Opens the package editable although it only reads, and like inject it adds an empty
        /// custom properties part when none exists, so a missing part is reported as 1. It has no
        /// try block, so open or parse failures reach the COM caller as exceptions.
        /// </summary>
        public int checkPropVal(IStream strm, string propName, string propValue, int app)
        {
            // 3 survives only when app is not 1, 2 or 3.
            int ret = 3;
            Stream sm = new ComStream(strm);

            if (1 == app)
            {
                WordprocessingDocument wordDocument = WordprocessingDocument.Open(sm, true);

                CustomFilePropertiesPart customProps = wordDocument.CustomFilePropertiesPart;

                if (null == customProps)
                {
                    customProps = wordDocument.AddCustomFilePropertiesPart();
                    customProps.Properties = new Properties();
                }

                ret = checkPropValImp(customProps, propName, propValue);
                wordDocument.Close();
            }
            else if (2 == app)
            {
                SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(sm, true);

                CustomFilePropertiesPart customProps = spreadsheetDocument.CustomFilePropertiesPart;

                if (null == customProps)
                {
                    customProps = spreadsheetDocument.AddCustomFilePropertiesPart();
                    customProps.Properties = new Properties();
                }

                ret = checkPropValImp(customProps, propName, propValue);
                spreadsheetDocument.Close();
            }
            else if (3 == app)
            {
                PresentationDocument presentationDocument = PresentationDocument.Open(sm, true);

                CustomFilePropertiesPart customProps = presentationDocument.CustomFilePropertiesPart;
 
                if (null == customProps)
                {
                    customProps = presentationDocument.AddCustomFilePropertiesPart();
                    customProps.Properties = new Properties();
                }

                ret = checkPropValImp(customProps, propName, propValue);
                presentationDocument.Close();
            }

            sm.Close();
            return ret;
        }

        /// <summary>
        /// Returns 1 once a CustomDocumentProperty can be created; if construction throws, the
        /// exception reaches the caller.
        /// </summary>
        public int test()
        {
            CustomDocumentProperty tstProp = new CustomDocumentProperty();

            return 1;
        }
    }
}
