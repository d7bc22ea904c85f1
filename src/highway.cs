/*
 * Sends logins, link lookups and container files to a remote service, keeping the session cookies
 * in one shared cookie container so that requests after login carry the session. The login result
 * goes back to the login form through its delegate. generatelinks takes links from the shared list
 * one at a time and resolves each through the service. When the service answers with code 2 or 5,
 * it logs in again with the stored User and Pass, so login(user, pass) must run before that can
 * work. Container_Links turns a container or text file into a list of links that callers can queue
 * with addLink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using Newtonsoft.Json.Linq;
using System.IO;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace HighLoader
{
    public class highway
    {
        /// <summary>
        /// Kept after a login so that generatelinks can call the private login again when the
        /// session is lost.
        /// </summary>
        String User;
        String Pass;

        frm_login fr_login;
        frm_main fr_main;
        WebClient wc = new WebClient();
        /// <summary>
        /// Every httprequest call sends this container, so the cookie set by login goes with later
        /// requests; logout replaces it to drop the session.
        /// </summary>
        CookieContainer cookieJar = new CookieContainer();
        /// <summary>
        /// Pending links: addLink appends to the end and generatelinks takes them from the front
        /// through RemoveAndGet.
        /// </summary>
        public List<String> linkliste = new List<string>();

        bool islogged;

        public highway(frm_login login, frm_main main)
        {
            fr_login = login;
            fr_main = main;
        }

        public void logout()
        {
            // A fresh container drops the session cookies, so later requests go out without a
            // session until login runs again.
            cookieJar = new CookieContainer();
            islogged = false;
        }

        public void login(String user, String pass)
        {
            User = user;
            Pass = pass;
            login();
        }

        private void login()
        {
            // Null credentials become empty strings, and escaping keeps characters such as & or =
            // from splitting the form fields; for example, a pass of a&b is sent as a%26b.
            String post = "user=" + Uri.EscapeDataString(User ?? "") + "&pass=" + Uri.EscapeDataString(Pass ?? "");
            try
            {
                // The body is not empty, so httprequest sends a POST; a reply with "code" 0 counts
                // as success.
                JObject temp = JObject.Parse(httprequest(Properties.Settings.Default.serviceurl + "apiV2.php?login&user", post));
                if ((int)temp["code"] != 0)
                {
                    MessageBox.Show("Benutzername oder Passwort fehlerhaft.", "Fehler beim Login", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    islogged = false;
                    // Invoke runs the form's delegate on the thread that owns the login form and
                    // passes the outcome.
                    fr_login.Invoke(fr_login.login_delegate, false);
                }
                else
                {
                    islogged = true;
                    fr_login.Invoke(fr_login.login_delegate, true);
                }
            }
            catch (Exception e)
            {
                // Network errors, unreadable replies and a missing code are all reported as a
                // failed login.
                MessageBox.Show(e.Message, "Fehler beim Login", MessageBoxButtons.OK, MessageBoxIcon.Error);
                islogged = false;
                fr_login.Invoke(fr_login.login_delegate, false);
            }
        }

        /// <summary>
        /// Returns an empty object when the list is empty or the entry taken is empty. Otherwise it
        /// returns the service's JSON with "linkid" set to the link, plus an "error" entry holding
        /// the exception message if a request or parse failed.
        /// </summary>
        public JObject generatelinks()
        {
            JObject referenz = new JObject();
            String link;
            // Another thread can take the last entry between this check and the removal;
            // RemoveAndGet then returns "", which leads to the empty result.
            if (linkliste.Count != 0)
            {
                link = RemoveAndGet(linkliste, 0);
                if(link == "")
                {
                    return referenz;
                }
                try
                {
                    referenz = JObject.Parse(httprequest(Properties.Settings.Default.serviceurl + "load.php?json&link=" + Uri.EscapeDataString(link), ""));
                    // Codes 2 and 5 lead to one login and a single retry, and the retried reply is
                    // used whatever its code.
                    if (((int)referenz["code"] == 2) || ((int)referenz["code"] == 5))
                    {
                        login();
                        referenz = JObject.Parse(httprequest(Properties.Settings.Default.serviceurl + "load.php?json&link=" + Uri.EscapeDataString(link), ""));
                    }
                }
                catch (Exception e)
                {
                    referenz.Add("error", e.Message);
                }
                // Added in every non-empty case, including errors, so each result names the link
                // it came from.
                referenz.Add("linkid", link);
                return referenz;
            }
            return referenz;
        }

        /// <summary>
        /// An out-of-range index is caught and gives "", so "" stands both for nothing taken and
        /// for an empty entry.
        /// </summary>
        public string RemoveAndGet(List<string> list, int index)
        {
            string result = "";

            lock (list)
            {
                try
                {
                    result = list[index];
                    list.RemoveAt(index);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    return "";
                }
            }
            return result;
        }

        public void addLink(String link)
        {
            linkliste.Add(link);
        }

        public void addLink(List<String> link)
        {
            linkliste.AddRange(link);
        }

        /// <summary>
        /// Sends a GET when post is empty and a form POST otherwise. A failing response status
        /// makes GetResponse throw, and login and generatelinks catch that.
        /// </summary>
        private String httprequest(string url, string post = "")
        {
            System.Net.HttpWebRequest httpwebrequest = (System.Net.HttpWebRequest)WebRequest.Create(url);
            httpwebrequest.CookieContainer = cookieJar;
            httpwebrequest.UserAgent = "HIGHLoader2.0";

            if (post != "")
            {
                // The login body is already percent-escaped, so ASCII keeps every byte, and
                // ContentLength must equal that byte count.
                byte[] ByteArray = System.Text.Encoding.ASCII.GetBytes(post);
                httpwebrequest.Method = "POST";
                httpwebrequest.ContentType = "application/x-www-form-urlencoded";
                httpwebrequest.ContentLength = ByteArray.Length;
                using (Stream dataStream = httpwebrequest.GetRequestStream())
                {
                    dataStream.Write(ByteArray, 0, ByteArray.Length);
                }
            }
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)httpwebrequest.GetResponse();
            // The reader closes the response, which frees the connection for the next request.
            using (StreamReader sr = new System.IO.StreamReader(response.GetResponseStream()))
            {
                return sr.ReadToEnd();
            }
        }

        public Boolean isloggedin()
        {
            return islogged;
        }

        /// <summary>
        /// Uses the path as given if that file exists and otherwise resolves it against the startup
        /// folder. The extensions .dlc, .ccf and .rsdf are uploaded for decryption and .txt is read
        /// line by line; any other extension gives an empty list.
        /// </summary>
        public List<string> Container_Links(string Datei)
        {
            List<string> links = new List<string>();
            string pfad = null;
            if(File.Exists(Datei))
            {
                pfad = Datei;
            }
            else
            {
                pfad = Path.Combine(System.Windows.Forms.Application.StartupPath, Datei);
            }

            var decrypturl = "";
            if (Datei.ToLower().EndsWith(".dlc"))
            {
                decrypturl = Properties.Settings.Default.serviceurl + "decrypt/dlc";
            }
            else if (Datei.ToLower().EndsWith(".ccf"))
            {
                decrypturl = Properties.Settings.Default.serviceurl + "decrypt/ccf";
            }
            else if (Datei.ToLower().EndsWith(".rsdf"))
            {
                decrypturl = Properties.Settings.Default.serviceurl + "decrypt/rsdf";
            }

            // Only the three container extensions set decrypturl, so this branch handles text
            // files and unknown extensions.
            if (decrypturl.StartsWith(Properties.Settings.Default.serviceurl) == false)
            {
                if (Datei.ToLower().EndsWith(".txt"))
                {
                    // Tests Datei itself, not pfad, so a text file is read only at the path as
                    // given.
                    if (File.Exists(Datei))
                    {
                        StreamReader sr = new StreamReader(Datei);
                        while (sr.Peek() >= 0)
                        {
                            links.Add(sr.ReadLine());
                        }
                        sr.Close();
                    }
                    else
                    {
                        MessageBox.Show("Datei existiert nicht.");
                    }
                }
            }
            else
            {
                // A random name serves as the multipart boundary separating the part header, the
                // file bytes and the trailer.
                var boundary = Path.GetRandomFileName();
                var sb = new StringBuilder();
                sb.AppendLine("--" + boundary);
                sb.Append(@"Content-Disposition: form-data; name=""file""; ");
                sb.AppendFormat(@"filename=""{0}""", Path.GetFileName(pfad));
                sb.AppendLine();
                sb.AppendLine(@"Content-Type: application/octet-stream");
                sb.AppendLine();
                byte[] array = Encoding.UTF8.GetBytes(sb.ToString());
                byte[] endarray = Encoding.ASCII.GetBytes("\r\n" + "--" + boundary + "--" + "\r\n");

                try
                {
                    var req = (HttpWebRequest)WebRequest.Create(decrypturl);
                    HttpWebResponse resp = null;

                    req.Referer = Properties.Settings.Default.serviceurl + "decrypt/";
                    req.ContentType = "multipart/form-data; boundary=" + boundary;
                    req.UserAgent = "HIGHLoader";
                    // Must equal the header, file and trailer bytes exactly; for example, 150 +
                    // 2000 + 40 gives 2190, so the file has to keep its size until it is read
                    // below.
                    req.ContentLength = array.Length + new FileInfo(pfad).Length + endarray.Length;
                    req.Method = "POST";
                    Stream reqStream = req.GetRequestStream();

                    reqStream.Write(array, 0, array.Length);
                    byte[] buffer = File.ReadAllBytes(pfad);
                    reqStream.Write(buffer, 0, buffer.Length);
                    reqStream.Write(endarray, 0, endarray.Length);
                    reqStream.Close();
                    resp = (HttpWebResponse)req.GetResponse();
                    Stream stream = resp.GetResponseStream();
                    StreamReader reader = new StreamReader(stream);

                    var get_links = reader.ReadToEnd();
                    reader.Close();
                    // Splitting on "\n" alone leaves any "\r" on each link and keeps empty
                    // entries; a trailing newline gives a final "", which generatelinks returns as
                    // an empty object.
                    links = new List<string>(get_links.Split(new string[] { "\n" }, StringSplitOptions.None));
                }
                catch (Exception e)
                {
                    (e as WebException)?.Response?.Close();
                    // A failure anywhere in the upload or the reply ends here, and the list stays
                    // empty.
                    MessageBox.Show("Fehler bei decrypten des Containers.\r\n" + e.Message);
                }
            }
            return links;
        }
    }
}
