/*
 * A console sample that can rebuild two training files and then filters a POP3 mailbox. Main asks
 * in turn whether to rebuild Sport.txt from scraped sports-news articles and Spam.txt from mailbox
 * bodies. FilterMail then trains MailSpamFilter on whatever those files hold and prints the
 * subjects of messages scored as spam. The server and credentials in the static fields are shared
 * by both POP3 paths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using HigLabo.Net.Mail;
using HigLabo.Net.Pop3;
using HtmlAgilityPack;
namespace SpamFilterSample
{
    class Program
    {
        /// <summary>
        /// Each setting takes its default only when the environment variable is unset, so the user
        /// name and password default to empty strings.
        /// </summary>
        static string Server = Environment.GetEnvironmentVariable("POP3_SERVER") ?? "pop.gmail.com";
        static string UserName = Environment.GetEnvironmentVariable("POP3_USER") ?? "";
        static string Password = Environment.GetEnvironmentVariable("POP3_PASSWORD") ?? "";
        static void Main(string[] args)
        {
            // Each update step asks first; the filter then runs on the data they left.
            CreateSportDataFromBbc();
            CreateSpamDataFromMailbox();
            FilterMail();
        }
        /// <summary>
        /// Reads at most the first 100 listed messages and prints the subjects the filter scores as
        /// spam; needs Spam.txt and Sport.txt in the working directory.
        /// </summary>
        private static void FilterMail()
        {
            MailMessage SpamMessage = null;
            List<MailMessage> SpamMessageList = new List<MailMessage>();
            MailSpamFilter Filter = new MailSpamFilter();
            // The thresholds leave a middle band: scores from 0.1 to 0.9 inclusive come back as
            // Unknown and are not listed.
            Filter.NormalValue = 0.1;
            Filter.SpamValue = 0.9;
            Filter.LoadData();
            // Port 995 is combined with Ssl so that the session is encrypted from the start.
            using (Pop3Client client = new Pop3Client(Server, 995, UserName, Password))
            {
                client.Ssl = true;
                client.AuthenticateMode = Pop3AuthenticateMode.Plain;
                bool IsAuthenticated = client.Authenticate();
                // If authentication fails, nothing is collected and only the empty list framing is
                // printed.
                if (IsAuthenticated)
                {
                    var MailList = client.ExecuteList();
                    for (int i = 0; i < MailList.Count && i < 100; i++)
                    {
                        // The server's MailIndex from the listing is used rather than the loop
                        // counter i.
                        SpamMessage = client.GetMessage(MailList[i].MailIndex);
                        // Only a Spam result is kept; Safe and Unknown messages are both dropped.
                        if (Filter.Test(SpamMessage.BodyText) == MailType.Spam)
                        {
                            SpamMessageList.Add(SpamMessage);
                        }
                    }
                }
            }
            Console.WriteLine("Show spam subject list");
            Console.WriteLine("-----------------------------------");
            for (int i = 0; i < SpamMessageList.Count; i++)
            {
                Console.WriteLine(SpamMessageList[i].Subject);
            }
            Console.WriteLine("-----------------------------------");
            Console.WriteLine("Exit press key");
            Console.ReadLine();
        }
        /// <summary>
        /// Overwrites Spam.txt with the bodies of up to 100 mailbox messages, each followed by a
        /// blank line, and only after the user answers exactly "y" and the login succeeds.
        /// </summary>
        private static void CreateSpamDataFromMailbox()
        {
            Console.WriteLine("Update spam data?press y");
            if (Console.ReadLine() != "y") return;
            
            MailMessage SpamMessage = null;
            // The 32 KiB initial capacity is only a starting size, and the builder grows past it
            // as bodies are appended.
            StringBuilder sb = new StringBuilder(1024 * 32);
            using (Pop3Client client = new Pop3Client(Server, 995, UserName, Password))
            {
                client.Ssl = true;
                client.AuthenticateMode = Pop3AuthenticateMode.Plain;
                bool IsAuthenticated = client.Authenticate();
                if (IsAuthenticated)
                {
                    var MailList = client.ExecuteList();
                    for (int i = 0; i < MailList.Count && i < 100; i++)
                    {
                        SpamMessage = client.GetMessage(MailList[i].MailIndex);
                        sb.AppendLine(SpamMessage.BodyText);
                        sb.AppendLine();
                    }
                }
                // A failed login leaves the existing Spam.txt as it was.
                else return;
            }

            string FilePath = "Spam.txt";
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            File.WriteAllText(FilePath, sb.ToString());
        }
        private static void CreateSportDataFromBbc()
        {
            Console.WriteLine("Update SPORT data?press y");
            if (Console.ReadLine() != "y") return;

            HigLabo.Net.HttpClient cl = new HigLabo.Net.HttpClient();
            HigLabo.Net.HttpRequestCommand cm = new HigLabo.Net.HttpRequestCommand("http://www.bbc.co.uk/sport/0/");
            cm.MethodName = HigLabo.Net.HttpMethodName.Get;
            string text = cl.GetBodyText(cm);
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(text);
            // The XPath takes anchors that carry a data-published attribute inside the headline
            // list. SelectNodes returns null when nothing matches, hence the check below.
            var aCollection = doc.DocumentNode.SelectNodes("//div[@class=\"type-a-headline-list-1\"]//li//a[@data-published]");
            List<string> urlList = new List<string>();
            if (aCollection != null)
            {
                foreach (var a in aCollection)
                {
                    urlList.Add(a.Attributes["href"].Value);
                }
            }
            StringBuilder sb = new StringBuilder(1024 * 32);
            for (int i = 0; i < urlList.Count; i++)
            {
                // Each href is treated as site-relative and prefixed with the host, so a path
                // beginning with /sport/ becomes a full article URL.
                sb.AppendLine(GetArticleText("http://www.bbc.co.uk" + urlList[i]));
            }
            string FilePath = "Sport.txt";
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            // The file is rewritten even when no headlines were found, which leaves Sport.txt
            // empty.
            File.WriteAllText(FilePath, sb.ToString());
            Console.WriteLine("Sport.txt is created at " + Environment.CurrentDirectory);
            // Waits for Enter so the message stays readable before the spam step asks its
            // question.
            Console.ReadLine();
        }
        /// <summary>
        /// Downloads one article page and returns the text of its paragraphs inside the story-body
        /// article div, one per line. A page without matching nodes yields an empty string.
        /// </summary>
        private static string GetArticleText(string url)
        {
            StringBuilder sb = new StringBuilder(8096);
            HigLabo.Net.HttpClient cl = new HigLabo.Net.HttpClient();
            HigLabo.Net.HttpRequestCommand cm = new HigLabo.Net.HttpRequestCommand(url);
            cm.MethodName = HigLabo.Net.HttpMethodName.Get;
            string text = cl.GetBodyText(cm);
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(text);
            var paragraphNodes = doc.DocumentNode.SelectNodes("//div[@class=\"story-body\"]//div[@class=\"article\"]//p");
            if (paragraphNodes != null)
            {
                foreach (HtmlAgilityPack.HtmlNode paragraph in paragraphNodes)
                {
                    // InnerText still holds HTML entities such as &amp;, so each one is decoded
                    // before being stored as training text.
                    sb.AppendLine(System.Web.HttpUtility.HtmlDecode(paragraph.InnerText));
                }
            }
            return sb.ToString();
        }
    }
}
