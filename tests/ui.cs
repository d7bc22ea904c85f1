using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using HighLoader;
using linkservice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HighLoader.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: a stand-in link service with a folder of
    /// files, the settings pointed at it, and the message loop pumped while workers report back.
    /// </summary>
    static class ui
    {
        public static readonly string files = Path.Combine(Path.GetTempPath(), "highloader-files");
        public static readonly string downloads = Path.Combine(Path.GetTempPath(), "highloader-downloads");

        static ui()
        {
            Directory.CreateDirectory(files);
            var random = new Random(1);
            foreach (var file in new[] { ("a.bin", 300000), ("big.bin", 3000000), ("x.part01.rar", 20000), ("x.part02.rar", 20000) })
            {
                byte[] bytes = new byte[file.Item2];
                random.NextBytes(bytes);
                File.WriteAllBytes(Path.Combine(files, file.Item1), bytes);
            }
        }

        /// <summary>A fresh stand-in service, with the settings pointed at it and a clean state.</summary>
        public static service service(int rate = 0, int cache = 0, string version = null)
        {
            // As under Application.Run: the workers report back on this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var s = new service(port, "demo", "geheim", files, rate, cache, version);
            s.start();
            var settings = Properties.Settings.Default;
            settings.links = "";
            settings.cnl = settings.savelogin = false;
            settings.user = settings.pass = "";
            settings.maxdonwl = 2;
            settings["serviceurl"] = s.url;
            settings["updateurl"] = s.url + "VERSION";
            if (Directory.Exists(downloads))
            {
                Directory.Delete(downloads, true);
            }
            Directory.CreateDirectory(downloads);
            settings.downloadpfad = downloads;
            return s;
        }

        /// <summary>Runs action on the first visible form of type T (on that form's thread) once it is open.</summary>
        public static void on<T>(Action<T> action, Func<T, bool> which = null) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // A tick already queued may still come after Dispose: the action runs once. A
                // message box that highway's thread opens or closes meanwhile waits for the next tick.
                T form = null;
                try
                {
                    form = timer.Enabled ? Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f))) : null;
                }
                catch (InvalidOperationException)
                {
                }
                if (form != null)
                {
                    timer.Dispose();
                    form.BeginInvoke(action, form);
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next message box whose caption is given, then does what follows; returns its text.</summary>
        public static Func<string> messagebox(string caption, DialogResult answer = DialogResult.OK, Action then = null)
        {
            string text = null;
            on<Form>(box =>
            {
                text = (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
                box.DialogResult = answer;
                then?.Invoke();
            }, box => box.GetType().Name == "MessageBoxForm" && box.Text == caption);
            return () => { until(() => text != null); return text; };
        }

        /// <summary>Pumps messages until the condition holds, and fails after the time given.</summary>
        public static void until(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Zeit abgelaufen");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void login(frm_login form, string user, string pass)
        {
            form.Controls["tb_user"].Text = user;
            form.Controls["tb_pass"].Text = pass;
            ((Button)form.Controls["btn_login"]).PerformClick();
        }

        /// <summary>Starts the main window as Program.Main does and signs in.</summary>
        public static frm_main start(string pass = "geheim")
        {
            var main = new frm_main();
            on<frm_login>(form => login(form, "demo", pass));
            main.Show();
            return main;
        }

        /// <summary>Clicks the button named (or, in a dialog of the system, labelled) so.</summary>
        public static void press(Control parent, string name)
        {
            Button button = (Button)parent.Controls[name] ?? parent.Controls.OfType<Button>().First(b => b.Text == name);
            button.PerformClick();
        }

        /// <summary>Adds links through the add-links dialog, as a user pastes them.</summary>
        public static void add(frm_main main, params string[] links)
        {
            on<frmaddlink>(dialog =>
            {
                dialog.Controls["tb_links"].Text = string.Join(Environment.NewLine, links);
                press(dialog, "btn_add");
            });
            press(main, "add_list");
        }

        /// <summary>Chooses an item of the right-click menu on the row given.</summary>
        public static void menu(frm_main main, int row, string item)
        {
            typeof(frm_main).GetField("dropdown_klick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(main, row);
            typeof(frm_main).GetMethod("menu_click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(main, new object[] { new MenuItem(item), EventArgs.Empty });
        }

        public static DataGridView grid(frm_main main)
        {
            return (DataGridView)main.Controls["downloadlinks"];
        }

        /// <summary>The status of the row whose link ends with the name given.</summary>
        public static string status(frm_main main, string name)
        {
            var row = grid(main).Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells[4].Value.ToString().EndsWith(name));
            return row == null ? null : row.Cells[2].Value.ToString();
        }
    }
}
