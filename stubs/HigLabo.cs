// Stand-in for the HigLabo library, which no registry here serves: its POP3 client hands the
// protocol, TLS and MIME on to MailKit, its HTTP client to System.Net.Http.
using System;
using System.Collections.Generic;
using System.Net.Http;
using MailKit.Security;
namespace HigLabo.Net
{
    public enum HttpMethodName { Get }
    public class HttpRequestCommand
    {
        public string Url;
        public HttpMethodName MethodName;
        public HttpRequestCommand(string url) { Url = url; }
    }
    public class HttpClient
    {
        public string GetBodyText(HttpRequestCommand command)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                var request = new HttpRequestMessage(new HttpMethod(command.MethodName.ToString().ToUpperInvariant()), command.Url);
                return client.Send(request).Content.ReadAsStringAsync().Result;
            }
        }
    }
}
namespace HigLabo.Net.Mail
{
    public class MailMessage
    {
        public string Subject;
        public string BodyText;
    }
}
namespace HigLabo.Net.Pop3
{
    public enum Pop3AuthenticateMode { Plain }
    public class ListLine
    {
        public int MailIndex;
    }
    public class Pop3Client : IDisposable
    {
        private MailKit.Net.Pop3.Pop3Client _Client = new MailKit.Net.Pop3.Pop3Client();
        private string _Server, _UserName, _Password;
        private int _Port;
        public bool Ssl;
        public Pop3AuthenticateMode AuthenticateMode;
        public Pop3Client(string server, int port, string userName, string password)
        {
            _Server = server; _Port = port; _UserName = userName; _Password = password;
        }
        /// <summary>Connects and logs in with USER/PASS; false when the server refuses the login.</summary>
        public bool Authenticate()
        {
            _Client.Connect(_Server, _Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            _Client.AuthenticationMechanisms.Clear();
            try { _Client.Authenticate(_UserName, _Password); }
            catch (AuthenticationException) { return false; }
            return true;
        }
        /// <summary>One entry per message, with its POP3 message number (from 1).</summary>
        public List<ListLine> ExecuteList()
        {
            var list = new List<ListLine>();
            for (int i = 1; i <= _Client.Count; i++) list.Add(new ListLine { MailIndex = i });
            return list;
        }
        public HigLabo.Net.Mail.MailMessage GetMessage(int mailIndex)
        {
            var m = _Client.GetMessage(mailIndex - 1);
            return new HigLabo.Net.Mail.MailMessage { Subject = m.Subject, BodyText = m.TextBody };
        }
        public void Dispose()
        {
            if (_Client.IsConnected) _Client.Disconnect(true);
            _Client.Dispose();
        }
    }
}
