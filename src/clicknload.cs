using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace HighLoader
{
    /// <summary>
    /// Click'n'Load: a download page posts its links to http://127.0.0.1:9666, either plain
    /// (/flash/add) or AES encrypted (/flash/addcrypted2). Every link goes to frm_main.Addlink.
    /// </summary>
    public class clicknload
    {
        HttpListener listener;
        frm_main fr_main;

        public bool isRunning()
        {
            return listener != null && listener.IsListening;
        }

        public void start(frm_main main)
        {
            fr_main = main;
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:9666/");
            listener.Start();
            Thread t = new Thread(listen);
            t.IsBackground = true;
            t.Start(listener);
        }

        public void stop()
        {
            listener.Close();
        }

        private void listen(object state)
        {
            HttpListener l = (HttpListener)state;
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    // stop() closes the listener, which ends a waiting GetContext.
                    return;
                }
                string antwort;
                try
                {
                    antwort = handle(context.Request);
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    antwort = e.Message;
                }
                byte[] buffer = Encoding.UTF8.GetBytes(antwort);
                context.Response.ContentLength64 = buffer.Length;
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                context.Response.Close();
            }
        }

        private string handle(HttpListenerRequest request)
        {
            string pfad = request.Url.AbsolutePath;
            if (pfad == "/jdcheck.js")
            {
                return "jdownloader=true;";
            }
            if (pfad != "/flash/add" && pfad != "/flash/addcrypted2")
            {
                return frm_main.SendResponse(request);
            }
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream, request.ContentEncoding).ReadToEnd());
            string links;
            if (pfad == "/flash/add")
            {
                links = form["urls"];
            }
            else
            {
                // jk is a JavaScript function that returns the key as 32 hex digits. The key is
                // also the IV, and the links are padded with zero bytes.
                string hex = Regex.Match(form["jk"], "[0-9a-fA-F]{32}").Value;
                byte[] key = new byte[16];
                for (int i = 0; i < 16; i++)
                {
                    key[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.None;
                    byte[] crypted = Convert.FromBase64String(form["crypted"]);
                    byte[] plain = aes.CreateDecryptor(key, key).TransformFinalBlock(crypted, 0, crypted.Length);
                    links = Encoding.UTF8.GetString(plain).TrimEnd('\0');
                }
            }
            foreach (string link in links.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                fr_main.Invoke((Action)(() => fr_main.Addlink(link)));
            }
            return "success";
        }
    }
}
