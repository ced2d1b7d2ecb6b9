using Domino;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace PrinoVex
{
    public partial class NSFReader: FileTextReader
    {
        /// <summary>
        /// Exports content to dxl type of string from given document object.
        /// </summary>
        /// <param name="docMailDoc"></param>
        /// <param name="p_AttachmentPath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList exportToDXLString(NotesDocument docMailDoc,string p_AttachmentPath)
        {
            // The result holds the full paths of the inline images saved under p_AttachmentPath.
            // On any failure it comes back empty or partly filled, never null.
            NotesDXLExporter dxlexp;
            string str_dxlContent = null;
            ArrayList objListOfInlineImgs = new ArrayList();
            try
            {
                dxlexp = m_LotesNotesSession.CreateDXLExporter();
                // Notes bitmaps are exported as gif elements, which is the only element name
                // iterateForInlineImg extracts. Without this, those images would not be found.
                dxlexp.ConvertNotesbitmapsToGIF = true;
                dxlexp.OutputDOCTYPE = false;
                dxlexp.ExitOnFirstFatalError = false;
                try
                {
                    str_dxlContent = dxlexp.Export(docMailDoc);

                }
                catch (Exception e)
                {
                    // handle error on export
                    // could be a qualifying error of letting one failure stop an
                    // export or just an issue with a particular DXL export of a
                    // particular note and not indicative of a global failure
                    ExceptionLogger.LogInformation("EML:: Exception in exportToDXLString at exporting mail content to string");
                    ExceptionLogger.LogInformation("EML:: Mail Note Id::" + docMailDoc.NoteID);
                    ExceptionLogger.LogError(m_ClassName, "EML:: Exception in exportToDXLString at exporting mail content to string", e);
                }
                // When Export failed, str_dxlContent is still null here, so parseXMLDoc fails to
                // load it and returns an empty list. No inline images are reported for that note.
                objListOfInlineImgs = parseXMLDoc(str_dxlContent, p_AttachmentPath);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError(m_ClassName, "EML:: Exception in exportToDXLString at exporting mail conten to dxl text", ex);
            }
            return objListOfInlineImgs;
        }//exportToDXLString

        /// <summary>
        /// Creates xml document from given dxl content.
        /// </summary>
        /// <param name="str_dxlContent"></param>
        /// <param name="p_AttachmentPath"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList parseXMLDoc(string str_dxlContent,string p_AttachmentPath)
        {
            ArrayList objListOfInlineImgs = new ArrayList();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the XML loader fetches no external DTDs or entities. This
                // matches OutputDOCTYPE being off, so the load never goes out to other files or
                // the network.
                doc.XmlResolver = null;
                doc.LoadXml(str_dxlContent);
                XmlNodeList nodeListForNote = doc.GetElementsByTagName("note");
                //select only note type node
                foreach (XmlNode node in nodeListForNote)
                {
                    // Only notes of class "document" are searched. A note without a class
                    // attribute throws, which ends the scan, and the images collected so far are
                    // returned.
                    if (node.Attributes["class"].Value == "document")//will find the mail body only
                    {
                        iterateForInlineImg(node,str_dxlContent,p_AttachmentPath,ref objListOfInlineImgs);
                    }
                }//foreach end
            }
            catch (Exception)
            {}

            return objListOfInlineImgs;
        }//parseXMLDoc

        // Iterate through all nodes to find gif type nodes for inline images extraction.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void iterateForInlineImg(XmlNode objNode, string str_dxlContent,string p_AttachmentPath,ref ArrayList objListOfInlineImgs)
        {
            string str_ImageData = null;
            bool saved = true;
            try
            {
                foreach (XmlNode childNode in objNode.ChildNodes)//iterate every child
                {
                    if (childNode.Name.ToLower() == "gif")
                    {
                        string parentNodeName = childNode.ParentNode.Name.ToLower();
                        if (parentNodeName.ToLower() == "section" || parentNodeName.ToLower() == "text" || parentNodeName.ToLower() == "target" || parentNodeName.ToLower() == "data")
                        {
                            // An element's data is its InnerText; its Value is always null.
                            if (childNode.InnerText != null && childNode.InnerText != "")
                            {
                                // The counter is an instance field and is never reset here, so
                                // file names stay unique across every document this reader
                                // handles. For example, the third image found under a text element
                                // is saved as "lotus_inline_3_text", with no extension.
                                m_InlineImgCnt++;
                                string strFile = "lotus_inline_" + m_InlineImgCnt.ToString() + "_" + parentNodeName;
                                str_ImageData = childNode.InnerText;
                                Image img = Base64ToImage(str_ImageData);
                                // Only an image that was decoded and saved is listed.
                                saved = img != null;
                                try
                                {
                                    if (img != null)
                                    {
                                        img.Save(Path.Combine(p_AttachmentPath, strFile));
                                        // The image is disposed as soon as it is written, so GDI+
                                        // handles are not held through the rest of the walk.
                                        img.Dispose();
                                        img = null;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    saved = false;
                                    ExceptionLogger.LogError(m_ClassName, "EML:: Exception saving image from given string to image object..", ex);
                                    ExceptionLogger.LogError("EML:: Error Message::", ex.Message);
                                    ExceptionLogger.LogError("EML:: Error Stack::", ex.StackTrace);
                                }
                                finally
                                {
                                    // A failed save still releases the image.
                                    if (img != null) { img.Dispose(); }
                                }

                                if (saved)
                                {
                                    objListOfInlineImgs.Add(Path.Combine(p_AttachmentPath, strFile));
                                    //add in inline img list                                        

                                }
                            }
                        }
                    }

                    // The walk is depth-first in document order, so the numbers in the file names
                    // follow the order of the images in the body.
                    if (childNode.HasChildNodes)
                        iterateForInlineImg(childNode,str_dxlContent,p_AttachmentPath,ref objListOfInlineImgs);
                }//foreach end
            }
            catch (Exception ex)
            {
                // An error inside one subtree ends the scan of the remaining siblings at this
                // level. Paths already added stay in the list.
                ExceptionLogger.LogError("EML:: Error Message::", ex.Message);
                ExceptionLogger.LogError("EML:: Error Stack::", ex.StackTrace);
            }
        }//iterateForInlineImg

        /// <summary>
        /// Converts given Base 64 String into Image object.
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Image Base64ToImage(string base64String)
        {
            Image image = null;
            try
            {
                // Convert Base64 String to byte[]
                byte[] imageBytes = System.Convert.FromBase64String(base64String);
                MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                // Convert byte[] to Image
                ms.Write(imageBytes, 0, imageBytes.Length);
                // The image is read from ms, and ms is left open on purpose. An Image made by
                // FromStream needs its stream for as long as the image lives. Passing true checks
                // the image data while loading.
                image = Image.FromStream(ms, true);
            }
            catch (Exception ex)
            {
                // Bad base64 or data that is not an image ends here, and null is returned. The
                // caller then saves nothing for that element.
                ExceptionLogger.LogError(m_ClassName, "EML:: Exception in method Base64ToImage for Image Conversion for inline image.", ex);
            }
            return image;
        }

        /// <summary>
        /// Read given key value from mail document, if there is error occurs  then return empty string.
        /// </summary>
        /// <param name="docMailDoc">Source mail document</param>
        /// <param name="key">Way to read value</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string readMailAttribute(NotesDocument docMailDoc, string key)
        {
            string strValue = null;
            try
            {
                // GetItemValue returns an array, and only its first value is used. A first value
                // that is not a string becomes "". A missing item or an empty array throws and is
                // handled below.
                strValue = (docMailDoc.GetItemValue(key) as object[])[0] as string;
                if (strValue == null)
                {
                    strValue = "";
                }
            }
            catch (Exception ex)
            {
                strValue = "";
                // A failed read of "UNID" still returns "" but is not logged.
                if (key != "UNID")
                {
                    ExceptionLogger.LogError(m_ClassName, "EML:: readMailAttribute:: Error while reading mail attribute:: ", ex);
                    ExceptionLogger.LogInformation("EML:: readMailAttribute:: Attribute Value::" + key);
                }
            }
            return strValue;
        }
    }
}
