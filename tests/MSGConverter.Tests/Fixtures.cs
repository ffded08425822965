/*
 * Builds throwaway folders under the system temp path and writes test data into them with MsgKit:
 * .msg messages with To and Cc recipients, plain and HTML bodies, and an optional text attachment,
 * plus contact items. MessageTree calls Message three times to lay out the Inbox and Sent tree
 * that most tests convert. Each NewFolder call gives a root of its own, so separate tests and loop
 * passes never share input or output files.
 */
using System;
using System.IO;

namespace MSGConverter.Tests
{
    // Makes the .msg files the tests convert: a source folder with two sub folders of messages
    // (attachments, an empty subject, a "From " line in a body) and a contact item.
    static class Fixtures
    {
        public static string NewFolder()
        {
            // The name takes the first 8 hex digits of a new GUID, giving a fresh folder such as
            // "msgconv-" followed by 8 hex digits on each call.
            string path = Path.Combine(Path.GetTempPath(), "msgconv-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(path);
            return path;
        }

        // <root>/in/Inbox: two messages, one with an attachment; <root>/in/Sent: one message with
        // an empty subject. Returns <root>/in.
        public static string MessageTree()
        {
            // Every message sits under "in", so output paths relative to the output folder start
            // with "in/", e.g. "in/Inbox/first.eml".
            string source = Path.Combine(NewFolder(), "in");
            Message(Path.Combine(source, "Inbox"), "first.msg", "Quarterly report", "alice@example.org", new DateTime(2021, 3, 4, 5, 6, 7), "see the attached figures", true);
            Message(Path.Combine(source, "Inbox"), "second.msg", "Lunch", "bob@example.org", new DateTime(2022, 7, 1, 12, 0, 0), "From now on we meet at noon", false);
            Message(Path.Combine(source, "Sent"), "third.msg", "", "carol@example.org", new DateTime(2023, 1, 2, 3, 4, 5), "no subject here", true);
            return source;
        }

        public static void Message(string folder, string name, string subject, string from, DateTime sent, string body, bool attachment)
        {
            Directory.CreateDirectory(folder);
            using (var email = new MsgKit.Email(new MsgKit.Sender(from, from.Split('@')[0]), subject))
            {
                email.Recipients.AddTo("dave@example.org", "Dave");
                email.Recipients.AddCc("erin@example.org", "Erin");
                email.BodyText = body;
                // The body is wrapped in a <p>, which the HTML test looks for after the header
                // table.
                email.BodyHtml = "<html><body><p>" + body + "</p></body></html>";
                email.SentOn = sent;
                if (attachment)
                {
                    // The attachment file gets a GUID name starting "figures-" (tests match only
                    // that prefix) and holds "1,2,3", which the EML test reads back.
                    string file = Path.Combine(Path.GetTempPath(), "figures-" + Guid.NewGuid().ToString("N") + ".txt");
                    File.WriteAllText(file, "1,2,3");
                    email.Attachments.Add(file);
                }
                email.Save(Path.Combine(folder, name));
            }
        }

        public static void Contact(string folder, string name, string given, string surname, string address)
        {
            Directory.CreateDirectory(folder);
            // The sender is empty and the subject is the full name, e.g. "Ann Lee".
            using (var contact = new MsgKit.Contact(new MsgKit.Sender("", ""), given + " " + surname))
            {
                contact.GivenName = given;
                contact.SurName = surname;
                contact.Email1 = new MsgKit.Address(address, given + " " + surname, MsgKit.Enums.AddressType.Smtp);
                contact.Save(Path.Combine(folder, name));
            }
        }
    }
}
