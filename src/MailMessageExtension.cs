/*
 * Writes a System.Net.Mail.MailMessage as raw MIME text into a stream the caller supplies. It
 * creates the framework's non-public MailWriter through reflection and hands it to the message's
 * non-public Send method.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Reflection;

namespace outlook2jira
{
    public static class MailMessageExtension
    {
        public static void ToEMLStream(this MailMessage message, Stream stream)
        {
            Assembly assembly = typeof(SmtpClient).Assembly;
            Type mailWriterType = assembly.GetType("System.Net.Mail.MailWriter");
            ConstructorInfo mailWriterConstructor = mailWriterType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(Stream), typeof(bool) }, null);
            object mailWriter = mailWriterConstructor.Invoke(new object[] { stream, true });
            MethodInfo sendMethod = typeof(MailMessage).GetMethod("Send", BindingFlags.NonPublic | BindingFlags.Instance);
            // Send writes the whole message through the writer, and the writer is closed only
            // after that. Callers in this program rewind the stream to position 0 before they read
            // it.
            sendMethod.Invoke(message, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { mailWriter, true, true }, null);
            MethodInfo closeMethod = mailWriterType.GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic);
            closeMethod.Invoke(mailWriter, BindingFlags.NonPublic | BindingFlags.Instance, null, new Object[] { }, null);
        }
    }
}
