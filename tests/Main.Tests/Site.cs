using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Main.Tests
{
    /// <summary>The site as start.sh serves it, on a port of its own, for all the tests.</summary>
    public sealed class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:18080/";
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public static readonly string AppData = Path.Combine(Root, "src", "App_Data");
        private readonly Process process;

        public Site()
        {
            // The public calls that the tests make themselves read the same database and mail folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", AppData);
            ProcessStartInfo start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root, UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = "18080";
            process = Process.Start(start);
            for (int i = 0; i < 300 && new Browser().Open("Login.aspx") == null; i++)
                Thread.Sleep(1000);
        }

        public void Dispose()
        {
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(20000);
        }

        private static string FindRoot(string folder)
        {
            return File.Exists(Path.Combine(folder, "start.sh")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd('/')));
        }
    }

    /// <summary>A visitor of the site: keeps its session and posts back the page it is on.</summary>
    public sealed class Browser
    {
        private readonly CookieContainer cookies = new CookieContainer();
        public string Page { get; private set; }
        public Uri Location { get; private set; }

        /// <summary>The page's text, without its markup.</summary>
        public string Text
        {
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Page, "(?s)<(script|style).*?</\\1>", ""), "<[^>]+>", " ")); }
        }

        public Browser Open(string path)
        {
            try
            {
                return Send(new Uri(new Uri(Site.Url), path), null);
            }
            catch (WebException)
            {
                return null;
            }
        }

        /// <summary>
        /// Posts the page back through a button of MainContent, as a browser does with the page's hidden and
        /// text fields, and with the fields given as "id=value".
        /// </summary>
        public Browser Click(string button, params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Page, "<input [^>]*type=\"(?:hidden|text)\"[^>]*>"))
                form[Attribute(input.Value, "name")] = Attribute(input.Value, "value");
            foreach (string field in fields.Concat(new[] { button + "=" + button }))
                form["ctl00$MainContent$" + field.Substring(0, field.IndexOf('='))] = field.Substring(field.IndexOf('=') + 1);
            return Send(Location, string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
        }

        /// <summary>The value of the list option that shows this text.</summary>
        public string Option(string text)
        {
            return Attribute(Regex.Match(Page, "<option[^>]*>" + Regex.Escape(WebUtility.HtmlEncode(text))).Value, "value");
        }

        private static string Attribute(string tag, string name)
        {
            return WebUtility.HtmlDecode(Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value);
        }

        private Browser Send(Uri url, string form)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = cookies;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] body = Encoding.UTF8.GetBytes(form);
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Page = reader.ReadToEnd();
                Location = response.ResponseUri;
            }
            return this;
        }
    }
}
