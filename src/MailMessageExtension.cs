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
            Type registryType = assembly.GetType("System.Net.Mail.MailWriter");
            ConstructorInfo x;
            x = registryType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(Stream), typeof(bool) }, null);
            object registry = x.Invoke(new object[] { stream, true });
            MethodInfo y;
            y = typeof(MailMessage).GetMethod("Send", BindingFlags.NonPublic | BindingFlags.Instance);
            y.Invoke(message, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { registry, true, true }, null);
            MethodInfo cmethod;
            cmethod = registryType.GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic);
            cmethod.Invoke(registry, BindingFlags.NonPublic | BindingFlags.Instance, null, new Object[] { }, null);
        }
    }
}
