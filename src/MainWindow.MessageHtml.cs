/*
 * Builds a per-message HTML page by copying an HTML template from the temp folder over sourceFile
 * and filling its marked regions from two views of the same email: an Aspose MailMessage for
 * attachments and recipients, and a MapiMessage for MAPI attachments, body, subject and delivery
 * time. Attachments are first saved into a folder under outputFilePath and listed as table cells
 * placed before the template's body tag. The body, Cc block, From, To, subject and three time
 * fields are then written in that order, each in its own try block, so one missing marker skips
 * only that part. The finished text is written back to sourceFile as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Mapi;
using System.Text;
using IO = System.IO;
using System.Runtime;
using Microsoft.Win32;
using NReco.PdfGenerator;
using MailBee;
using MailBee.Mime;
using MailBee.ImapMail;
using System.Data;
using System.Linq;
using Chilkat;
using Aspose.Words;

namespace MSGConverter
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        //Save file with attachment
        private void ConvertMessageToHtml(Aspose.Email.MailMessage mailMessage, MapiMessage message, string sourceFile, string outputFilePath)
        {
            // Only failures outside the inner try blocks reach the outer catch, which rethrows
            // them: copying or reading the template and the final write. Everything else is
            // swallowed or logged.
            try
            {
                // strTempPath must already hold a PDF_Header.html template. Copying with overwrite
                // set replaces any earlier output at sourceFile, so each call starts from a clean
                // template.
                string SourcePath = strTempPath + "\\" + "PDF_Header.html";
                IO.File.Copy(SourcePath, sourceFile, true);

                // The whole template is edited as one string and written back only at the end, so
                // every IndexOf below sees the edits made by the steps before it.
                byte[] fileBytes = IO.File.ReadAllBytes(sourceFile);
                string fileContent = Encoding.UTF8.GetString(fileBytes);
                try
                {
                    string sAttachmentTable = string.Empty;
                    // Despite the .html suffix, this path is used as a folder, and every saved
                    // attachment goes inside it.
                    string DestPath = outputFilePath + "\\" + "PDF_Attachment.html";

                    // The folder and the table opener are created only when either collection has
                    // attachments, matching the closing check further down, so a message with none
                    // gets no folder and no table.
                    if (mailMessage.Attachments.Count > 0 || message.Attachments.Count > 0)
                    {
                        if (!IO.Directory.Exists(DestPath))
                        {
                            Directory.CreateDirectory(DestPath);
                        }

                        try
                        {
                            sAttachmentTable = "<table role=\"presentation\" cellpadding=\"0\" cellspacing=\"0\" style=\"background-color: #f5f5f5;\" width=\"100%\">" + "\n";
                        }
                        catch
                        {
                        }

                    }

                    //For Saving Mapi Attachment.
                    MapiAttachmentCollection mapiAttachmentCollection = message.Attachments;
                    // A MAPI attachment is saved only when the HTML body text contains its
                    // DisplayName. Attachments that the body never mentions are skipped here.
                    for (int i = 0; i < mapiAttachmentCollection.Count; i++)
                    {
                        MapiAttachment mapiAttachment = mapiAttachmentCollection[i];

                        if (message.BodyHtml.Contains(mapiAttachment.DisplayName))  //mapi attachment
                        {
                            try
                            {
                                string ContentId = string.Empty;
                                try
                                {
                                    // The content id is read from the non-wide tag if present,
                                    // else from the wide one. Any error leaves it empty, and then
                                    // no attContentId span is written for this attachment.
                                    if (mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) || mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID_W))
                                    {
                                        ContentId = mapiAttachment.Properties.ContainsKey(MapiPropertyTag.PR_ATTACH_CONTENT_ID) ? mapiAttachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID].GetString() : mapiAttachment.Properties[MapiPropertyTag.PR_ATTACH_CONTENT_ID_W].GetString();
                                    }
                                }
                                catch
                                {
                                }
                                // The name falls back from LongFileName to DisplayName to
                                // FileName. If all are null it stays empty.
                                string attachmentName = string.Empty;
                                if (mapiAttachment.LongFileName != null)
                                    attachmentName = mapiAttachment.LongFileName;
                                else if (mapiAttachment.DisplayName != null)
                                    attachmentName = mapiAttachment.DisplayName;
                                else if (mapiAttachment.FileName != null)
                                    attachmentName = mapiAttachment.FileName;
                                // Path.GetFileName drops any directory part of the stored name, so
                                // a name like "docs\a.pdf" is saved as DestPath\a.pdf and cannot
                                // escape the folder. Two attachments with the same file name share
                                // one path.
                                string sAttachFile = DestPath + "\\" + IO.Path.GetFileName(attachmentName);
                                mapiAttachment.Save(sAttachFile);

                                // A cell is produced only if the save actually left a file. Its
                                // size comes from the file on disk, not from the attachment
                                // object.
                                if (IO.File.Exists(sAttachFile))
                                {
                                    long filesize = new FileInfo(sAttachFile).Length;

                                    string AttTable = "<td style=\"border-radius:7px; width:215px; height: 35px; margin-bottom:8px;\"" + ">";

                                    // When the MAPI Extension is null, the text after the last dot
                                    // is used instead. "report.final.pdf" gives "pdf", and a name
                                    // without a dot gives an empty extension.
                                    string extension = string.Empty;
                                    if (mapiAttachment.Extension != null)
                                    {
                                        extension = mapiAttachment.Extension;
                                    }
                                    else
                                    {
                                        int dotPos = attachmentName.LastIndexOf(".");
                                        if (dotPos != -1)
                                        {
                                            extension = attachmentName.Substring(dotPos + 1);
                                        }
                                    }

                                    AttTable = AttTable + "<span class=\"att-size-strong\" style=\"font-size: 14px; color: #4D90F0; cursor: pointer; font-size: 14px; summary:outlookAtch;\" title=" + "\"" + extension + "\"" + ">";

                                    // The "###" format has no required digits, so 1536 bytes gives
                                    // "1536" and a zero-byte file gives an empty title.
                                    string val_filesize = filesize.ToString("###");
                                    AttTable = AttTable + "&nbsp;  <span  class=\"att-size\"  style=\"color:#AEB1BA; font-size: 12px;\" title=" + "\"" + val_filesize + "\"" + ">";

                                    if (ContentId.Length > 0)
                                        AttTable = AttTable + "<span class=\"attContentId\" style=\"display:none\" title=" + "\"" + ContentId + "\"" + ">";

                                    AttTable = AttTable + "<span class=\"attMime\" style=\"display:none\" title=" + "\"" + mapiAttachment.MimeTag + "\"" + ">";
                                    AttTable = AttTable + "<span class=\"attName\" style=\"display:none\" title=" + "\"" + attachmentName + "\"" + ">";

                                    string displayAttachmentName = string.Empty;
                                    // Cuts the output root typed in outputPathTextBox plus one
                                    // separator from the front of the saved path. With root C:\Out
                                    // and file C:\Out\m\PDF_Attachment.html\a.pdf this leaves
                                    // m\PDF_Attachment.html\a.pdf. Each backslash is then doubled.
                                    // If the path is shorter than the root, Remove throws, and the
                                    // catch below logs it and skips the cell.
                                    displayAttachmentName = sAttachFile.Remove(0, outputPathTextBox.Text.Length + 1);
                                    displayAttachmentName = displayAttachmentName.Replace("\\", "\\\\");
                                    AttTable = AttTable + "<span class=\"attF\" style=\"display:none\" title=" + "\"" + displayAttachmentName + "\"" + "></span></td>";

                                    sAttachmentTable += AttTable;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure here is logged against sourceFile and the loop moves
                                // on, so one bad attachment does not stop the others.
                                LogFailure(sourceFile, ex);
                            }
                        }
                    }

                    // Every attachment in the Aspose collection is saved and listed, with no check
                    // against the body. An attachment present in both collections can be written
                    // twice to the same path.
                    foreach (Aspose.Email.Attachment attachment in mailMessage.Attachments)   //non-mapi attachment
                    {
                        try
                        {
                            string sAttachFile = DestPath + "\\" + IO.Path.GetFileName(attachment.Name);
                            attachment.Save(sAttachFile);

                            if (IO.File.Exists(sAttachFile))
                            {
                                long filesize = new FileInfo(sAttachFile).Length;
                                string AttTable = "<td style=\"border-radius:7px; width:215px; height: 35px; margin-bottom:8px;\"" + ">";

                                string extension = string.Empty;
                                // The extension always comes from the name here, e.g. "a.tar.gz"
                                // gives "gz".
                                int dotPos = attachment.Name.LastIndexOf(".");
                                if (dotPos != -1)
                                {
                                    extension = attachment.Name.Substring(dotPos + 1);
                                }

                                AttTable = AttTable + "<span class=\"att-size-strong\" style=\"font-size: 14px; color: #4D90F0; cursor: pointer; font-size: 14px; summary:outlookAtch;\" title=" + "\"" + extension + "\"" + ">";
                                string val_filesize = filesize.ToString("###");
                                AttTable = AttTable + "&nbsp;  <span  class=\"att-size\"  style=\"color:#AEB1BA; font-size: 12px;\" title=" + "\"" + val_filesize + "\"" + ">";

                                // The MIME value comes from the attachment's ContentType media
                                // type. No content id span is written for these attachments.
                                AttTable = AttTable + "<span class=\"attMime\" style=\"display:none\" title=" + "\"" + attachment.ContentType.MediaType.ToString() + "\"" + ">";
                                AttTable = AttTable + "<span class=\"attName\" style=\"display:none\" title=" + "\"" + attachment.Name + "\"" + ">";

                                string displayAttachmentName = string.Empty;
                                // Same root trimming and backslash doubling as for MAPI
                                // attachments, with the same thrown and logged case when the path
                                // is shorter than the root.
                                displayAttachmentName = sAttachFile.Remove(0, outputPathTextBox.Text.Length + 1);
                                displayAttachmentName = displayAttachmentName.Replace("\\", "\\\\");
                                AttTable = AttTable + "<span class=\"attF\" style=\"display:none\" title=" + "\"" + displayAttachmentName + "\"" + "></span></td>";

                                sAttachmentTable += AttTable;
                            }

                        }
                        catch (Exception ex)
                        {
                            LogFailure(sourceFile, ex);
                        }
                    }

                    // The table is closed and inserted only under the same condition that opened
                    // it. It goes directly before "<body >", so the plain-text body replacement
                    // below, which starts at that tag, leaves the table in place.
                    if (mailMessage.Attachments.Count > 0 || message.Attachments.Count > 0)
                    {
                        sAttachmentTable += "</table>";
                        // If the template lacks this exact tag, IndexOf returns -1 and Insert
                        // throws. The empty catch then drops the table, but the saved files stay
                        // in the folder.
                        string headerTag = "<body >";

                        int pos = fileContent.IndexOf(headerTag, 0);
                        fileContent = fileContent.Insert(pos, sAttachmentTable);
                    }
                }
                catch
                {
                }


                try
                {
                    string bodyContentStart = string.Empty;
                    string bodyContentEnd = string.Empty;
                    // HTML bodies replace the region from the content div marker through the end
                    // comment. Plain-text bodies replace everything from "<body >" through
                    // "</body>".
                    if (message.BodyType == BodyContentType.Html)
                    {
                        bodyContentStart = "<div id=\"content\"";
                        bodyContentEnd = "<!--DO NOT DELETE OR INSERT CONTENT AFTER THIS LINE.created for CEMMapiConverter-->";
                    }
                    else
                    {
                        bodyContentStart = "<body >";
                        bodyContentEnd = "</body>";
                    }

                    int bodyStartIndex = fileContent.IndexOf(bodyContentStart, 0);
                    // The end marker is searched from the start marker onward, and its length is
                    // added so the marker itself is removed too. If the start marker is missing,
                    // IndexOf with start index -1 throws and the body stays as it was in the
                    // template.
                    int bodyEndIndex = fileContent.IndexOf(bodyContentEnd, bodyStartIndex);
                    bodyEndIndex = bodyEndIndex + bodyContentEnd.Length;

                    fileContent = fileContent.Remove(bodyStartIndex, (bodyEndIndex - bodyStartIndex));


                    string bodySection = string.Empty;
                    string bodyContent = string.Empty;

                    // BodyType decides both the markers and the source text: BodyHtml for HTML,
                    // Body otherwise. Plain text is inserted as it is, without HTML encoding.
                    if (message.BodyType == BodyContentType.Html)
                        bodyContent = message.BodyHtml;
                    else
                        bodyContent = message.Body;

                    // Each brace is doubled, so "a{b}" is stored as "a{{b}}" in the written page.
                    bodyContent = bodyContent.Replace("{", "{{");
                    bodyContent = bodyContent.Replace("}", "}}");

                    // The same start and end markers are written back around the new content, so
                    // the structure around the body is kept.
                    bodySection = bodyContentStart + "\n" + bodyContent + bodyContentEnd;

                    fileContent = fileContent.Insert(bodyStartIndex, bodySection);
                }
                catch
                {

                }


                // For inserting Cc Emails
                try
                {
                    // The Cc block exists only when there is at least one Cc recipient. It is
                    // inserted whole, so with no Cc the template gets nothing here.
                    string string_ccAddr = string.Empty;
                    if (mailMessage.CC.Count > 0)
                        string_ccAddr = "\n<div style=\"COLOR: rgb(0,102,204);FONT-SIZE:14px;font-family:SF UI Text,HelveticaNeue,Arial,sans-serif;\"><strong>Cc:&nbsp;</strong> \n";

                    //for each reciepient within CC recrods...
                    for (int n = 0; n < mailMessage.CC.Count; n++)
                    {
                        // Add and Save Cc email address
                        string strDisplayName = System.Net.WebUtility.HtmlEncode(mailMessage.CC[n].User);
                        // Name and address are HTML-encoded before being placed in attributes. The
                        // address goes into href and the name into the title of the inner span.
                        string strEmailId = System.Net.WebUtility.HtmlEncode(mailMessage.CC[n].Address);

                        string_ccAddr += "&nbsp;<span class=\"displayEmail\">";
                        string_ccAddr += "<a class=\"displayEmailLink\" href = " + "\"" + strEmailId + "\"" + ">";
                        string_ccAddr += "<span class=\"displayEmailName\" style=\"color:#0066CC;\" title=" + "\"" + strDisplayName + "\"" + ">";
                        string_ccAddr += "</a></span>";
                    }

                    //Add the closing </div>
                    if (mailMessage.CC.Count > 0)
                        string_ccAddr += "</div>";

                    // The block is inserted directly before the first div with this exact style
                    // string. If none is found, Insert at -1 throws and the Cc block is dropped.
                    if (mailMessage.CC.Count > 0 && string_ccAddr.Length > 0)
                    {
                        string ccHeaderTableMarker = "<div role=\"none\" style=\"CLEAR: both;marign:0px;padding:15px 15px 20px;\">";
                        int ccpos = fileContent.IndexOf(ccHeaderTableMarker, 0);
                        fileContent = fileContent.Insert(ccpos, string_ccAddr);
                    }
                }
                catch
                {
                }

                // For inserting From Emails
                try
                {
                    // Replaces everything from the from_mail start marker through its end marker,
                    // then rebuilds it with both markers kept. The markers stay in the output, and
                    // an empty From list leaves only the two markers.
                    int fromStartTag = fileContent.IndexOf("<!--- from_mail---->", 0);
                    int fromEndTag = fileContent.IndexOf("<!---from_mail end---->", fromStartTag);
                    fromEndTag = fromEndTag + "<!---from_mail end---->".Length;

                    fileContent = fileContent.Remove(fromStartTag, fromEndTag - fromStartTag);
                    string strFromEmail = "<!--- from_mail---->";
                    //for each reciepient within FROM recrods...
                    for (int n = 0; n < mailMessage.From.Count; n++)
                    {
                        // From, To and Cc recipients are read from mailMessage, while subject and
                        // times are read from the MapiMessage.
                        string strDisplayName = System.Net.WebUtility.HtmlEncode(mailMessage.From[n].User);
                        string strEmailId = System.Net.WebUtility.HtmlEncode(mailMessage.From[n].Address);

                        strFromEmail += "&nbsp;<span class=\"displayEmail\">";
                        strFromEmail += "<a class=\"displayEmailLink\" href = " + "\"" + strEmailId + "\"" + ">";
                        strFromEmail += "<span class=\"displayEmailName\" style=\"color:#0066CC;\" title=" + "\"" + strDisplayName + "\"" + ">";
                        strFromEmail += "</a></span>";

                    }

                    strFromEmail += "<!---from_mail end---->";

                    fileContent = fileContent.Insert(fromStartTag, strFromEmail);

                }
                catch
                {
                }

                // For inserting TO Emails
                try
                {

                    // The To region is rebuilt the same way as From: cut between the markers,
                    // markers re-emitted, one encoded span per recipient.
                    string startTag = "<!--- to_mail---->";
                    string endTag = "<!---to_mail end---->";

                    int toStartTag = fileContent.IndexOf(startTag, 0);
                    int toEndTag = fileContent.IndexOf(endTag, toStartTag);
                    toEndTag = toEndTag + endTag.Length;

                    fileContent = fileContent.Remove(toStartTag, toEndTag - toStartTag);


                    string strToEmail = "<!--- to_mail---->";

                    for (int n = 0; n < mailMessage.To.Count; n++)
                    {
                        string strDisplayName = System.Net.WebUtility.HtmlEncode(mailMessage.To[n].User);
                        string strEmailId = System.Net.WebUtility.HtmlEncode(mailMessage.To[n].Address);

                        strToEmail += "&nbsp;<span class=\"displayEmail\">";
                        strToEmail += "<a class=\"displayEmailLink\" href = " + "\"" + strEmailId + "\"" + ">";
                        strToEmail += "<span class=\"displayEmailName\" style=\"color:#0066CC;\" title=" + "\"" + strDisplayName + "\"" + ">";
                        strToEmail += "</a></span>";

                    }

                    strToEmail += endTag;

                    fileContent = fileContent.Insert(toStartTag, strToEmail);
                }
                catch
                {
                }

                //For inserting Subject and its value
                try
                {

                    // The subject is HTML-encoded and written after a non-breaking space between
                    // its markers.
                    string startTag = "<!--- subject-->";
                    string endTag = "<!--- subject end-->";

                    int subjectStartTag = fileContent.IndexOf(startTag, 0);
                    int subjectEndTag = fileContent.IndexOf(endTag, subjectStartTag);
                    subjectEndTag = subjectEndTag + endTag.Length;

                    fileContent = fileContent.Remove(subjectStartTag, subjectEndTag - subjectStartTag);


                    string strSubject = string.Empty;

                    strSubject = startTag + "&nbsp;" + System.Net.WebUtility.HtmlEncode(message.Subject) + endTag;

                    fileContent = fileContent.Insert(subjectStartTag, strSubject);
                }
                catch
                {
                }

                //Insert Date of the e-mail sending
                try
                {
                    // The date fields are joined without zero padding, so a time of 9:05:07 shows
                    // as "9:5:7". The date part ends with a dot and then a space before the time.
                    string startTag = "<!--- email_date-->";
                    string endTag = "<!---email_date end-->";
                    int dateStartTag = fileContent.IndexOf(startTag, 0);
                    int dateEndTag = fileContent.IndexOf(endTag, dateStartTag);
                    dateEndTag = dateEndTag + endTag.Length;
                    fileContent = fileContent.Remove(dateStartTag, dateEndTag - dateStartTag);

                    string strDate = message.DeliveryTime.Year.ToString() + "." + message.DeliveryTime.Month.ToString() + "." + message.DeliveryTime.Day.ToString() + ". " + message.DeliveryTime.Hour.ToString() + ":" + message.DeliveryTime.Minute.ToString() + ":" + message.DeliveryTime.Second.ToString();

                    string strEmailDate = string.Empty;
                    strEmailDate = startTag + "&nbsp;" + strDate + endTag;

                    fileContent = fileContent.Insert(dateStartTag, strEmailDate);
                }
                catch
                {
                }


                #region Html body

                // The time region receives exactly the same year-to-second string as the date
                // region, built again from DeliveryTime.
                try
                {
                    string startTag = "<!--- time-->";
                    string endTag = "<!--- time_end-->";

                    int timeStartTag = fileContent.IndexOf(startTag, 0);
                    int timeEndTag = fileContent.IndexOf(endTag, timeStartTag);
                    timeEndTag = timeEndTag + endTag.Length;

                    fileContent = fileContent.Remove(timeStartTag, timeEndTag - timeStartTag);

                    string strDate = string.Empty;

                    strDate = message.DeliveryTime.Year.ToString() + "." + message.DeliveryTime.Month.ToString() + "." + message.DeliveryTime.Day.ToString() + ". " + message.DeliveryTime.Hour.ToString() + ":" + message.DeliveryTime.Minute.ToString() + ":" + message.DeliveryTime.Second.ToString();
                    string strEmailTime = startTag + "&nbsp;" + strDate + endTag;
                    fileContent = fileContent.Insert(timeStartTag, strEmailTime);
                }
                catch
                {
                }
                // The delivery_time region is filled the same way, so all three time regions show
                // one identical value.
                try
                {
                    string startTag = "<!--- delivery_time-->";
                    string endTag = "<!--- delivery_time_end-->";

                    int deliveryStartTag = fileContent.IndexOf(startTag, 0);
                    int deliveryEndTag = fileContent.IndexOf(endTag, deliveryStartTag);
                    deliveryEndTag = deliveryEndTag + endTag.Length;

                    fileContent = fileContent.Remove(deliveryStartTag, deliveryEndTag - deliveryStartTag);

                    string strDate = message.DeliveryTime.Year.ToString() + "." + message.DeliveryTime.Month.ToString() + "." + message.DeliveryTime.Day.ToString() + ". " + message.DeliveryTime.Hour.ToString() + ":" + message.DeliveryTime.Minute.ToString() + ":" + message.DeliveryTime.Second.ToString();
                    string strDeliveryTime = string.Empty;
                    strDeliveryTime = startTag + "&nbsp;" + strDate + endTag;
                    fileContent = fileContent.Insert(deliveryStartTag, strDeliveryTime);
                }
                catch
                {
                }
                // Only HTML bodies change this region. Its old contents are replaced by an opening
                // div with class "content" between the markers, and plain-text messages keep the
                // template's content here.
                if (message.BodyType == BodyContentType.Html)
                {
                    try
                    {
                        string startTag = "<!--- start_body-->";
                        string endTag = "<!--- end_body-->";

                        int bodyStartTag = fileContent.IndexOf(startTag, 0);
                        int bodyEndTag = fileContent.IndexOf(endTag, bodyStartTag);
                        bodyEndTag = bodyEndTag + endTag.Length;

                        fileContent = fileContent.Remove(bodyStartTag, bodyEndTag - bodyStartTag);

                        string strContentDiv = startTag + "<div style=\"padding:0;margin:0px;\" class=\"content\">" + endTag;

                        fileContent = fileContent.Insert(bodyStartTag, strContentDiv);
                    }
                    catch
                    {

                    }
                }
                #endregion

                // Save content for paging
                IO.File.WriteAllBytes(sourceFile, Encoding.UTF8.GetBytes(fileContent));

            }
            catch
            {
                // Rethrowing keeps the original stack, so the caller sees template I/O errors,
                // while section-level errors above have already been swallowed.
                throw;
            }
        }
    }
}
