/*
 * Manages a download queue shown in the downloadlinks grid, where each row's status text moves
 * from "Analysiere" to "Bereit", "Caching…" or "Fehler…", then to "Download…", and on to "Fertig",
 * "Abgebrochen" or "Entpacken...". Three BackgroundWorkers share one DoWork handler that pulls
 * link info from hw.generatelinks and reports it to the UI thread, where
 * generatelinks_ProgressChanged fills the row and calls startdownload. startdownload runs after
 * link reports, timer ticks, completed downloads and user actions. It starts WebClient downloads
 * in up to four slots, and the parallel per-slot arrays are indexed by slot number. Every download
 * carries "slot|link" as its user state, so the progress and completion handlers find their row by
 * comparing link text. Row status strings are the shared state that decides what starts, waits or
 * counts as running, so the literals compared across methods must stay identical.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Diagnostics;

namespace HighLoader
{
    public partial class frm_main : Form
    {
        /* Konstanten */
        private const int dgname = 0;
        /// <summary>
        /// Each index must equal the position of its column in the grid's column order, because
        /// every cell is read by these numbers and reordering the columns would shift every lookup.
        /// </summary>
        private const int dgsize = 1;
        private const int dgstatus = 2;
        private const int dggeschw = 3;
        private const int dglink = 4;
        private const int dghwlink = 5;
        private const int dgdl_id = 6;
        private const int dginnermessage = 7;
        private const int dgregex = 8;
        private const int dgentpackt = 9;
        private const int dgsleep = 10;
        private const int dgCache = 11;
        private const int dgRetry = 12;
        /// <summary>
        /// These texts are both the captions of the context menu items and the values menu_click
        /// compares against to tell the items apart.
        /// </summary>
        private const string loeschen = "Löschen";
        private const string resetlink = "Zurücksetzen";
        private const string showfehler = "Meldungen anzeigen";

        /* Globale Settings */
        private const int maxdownloads = 4;
        /// <summary>
        /// Stored as ten times the version: 14 is shown as "1.4" by dividing by 10, and the raw
        /// number is sent with the update check and compared with the server's answer.
        /// </summary>
        private const int ver = 14;
        private const int totalSecondsAday = 86400;
        /// <summary>
        /// CalculateRemainingTime uses the hour and minute constants to split a second count.
        /// </summary>
        private const int totalSecondsAnHour = 3600;
        private const int totalSecondsAMinute = 60;

        /* Globale Klassen */
        private List<string> new_links = new List<string>();
        private clicknload cnl = new clicknload();
        private frm_login fr_login = new frm_login();
        /// <summary>
        /// Assigned in frm_main_Load before any link is added; Addlink, resetrow and the workers
        /// call into it, so none of them may run earlier.
        /// </summary>
        public highway hw;

        /* Downloads */
        private Stopwatch[] stopwatch = new Stopwatch[maxdownloads];
        /// <summary>
        /// Parallel per-slot state indexed by the slot number that startdownload picks (0 to 3).
        /// lastbyte holds the byte count at the previous speed sample, downloadstart marks a slot
        /// as taken, downloadWCs keeps the client so it can be cancelled, and bandbreite holds the
        /// last measured kbit/s that calctraffic adds up.
        /// </summary>
        private double[] lastbyte = new double[maxdownloads];
        private bool[] downloadstart = new bool[maxdownloads];
        private WebClient[] downloadWCs = new WebClient[maxdownloads];
        private double[] bandbreite = new double[maxdownloads];

        /// <summary>
        /// dropdown_klick is the grid row that was right-clicked, or -1 when the click hit no row.
        /// dropdown_selected is the number of selected rows at that moment. menu_click reads both
        /// after the menu closes.
        /// </summary>
        int dropdown_klick = -1;
        int dropdown_selected = 1;

        public frm_main()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Restores the window, starts the update check, then hides the form and blocks on the
        /// login dialog. After login it loads the settings and the saved links and turns on the
        /// link-capture checkbox if the setting asks for it.
        /// </summary>
        private void frm_main_Load(object sender, EventArgs e)
        {
            Size = Properties.Settings.Default.formsize;
            // The en-GB culture gives a dot as the decimal separator on any system culture, so ver
            // 14 always reads "1.4".
            Text += " - " + string.Format(new CultureInfo("en-GB"), "{0:0.0}", (double)ver / 10);

            if (Properties.Settings.Default.IsMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {

                // The saved bounds are used only when they overlap the working area of at least
                // one screen; otherwise the default start position keeps the window from opening
                // off-screen.
                if (Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(Properties.Settings.Default.WindowPosition)))
                {
                    StartPosition = FormStartPosition.Manual;
                    DesktopBounds = Properties.Settings.Default.WindowPosition;
                    WindowState = FormWindowState.Normal;
                }
            }

            //Version prüfen
            WebClient client = new WebClient();
            // The check runs asynchronously and login does not wait for it; checkVersion handles
            // the answer whenever it arrives.
            Uri uri = new Uri(Properties.Settings.Default.updateurl + "?ve=" + ver);
            client.DownloadStringCompleted += checkVersion;
            client.DownloadStringAsync(uri);

            // The same hw instance is given to the login form before the dialog opens, and
            // ShowDialog returns only when the login form closes.
            hw = new highway(fr_login, this);
            fr_login.hw = hw;
            Hide();
            fr_login.ShowDialog();

            //Wurde eine Verbindung hergestellt?
            if (!hw.isloggedin())
            {
                this.Close();
            }

            // Assigning Value can raise nummaxdownloads_ValueChanged, which saves the setting
            // again and calls startdownload; that call starts nothing yet because the button still
            // reads "Start".
            nummaxdownloads.Value = Properties.Settings.Default.maxdonwl;
            // With no saved folder, the Downloads folder under the user profile is chosen and
            // saved once, so later runs read it from the settings.
            if (Properties.Settings.Default.downloadpfad == "")
            {
                Properties.Settings.Default.downloadpfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                Properties.Settings.Default.Save();
            }
            tb_dlpfad.Text = Properties.Settings.Default.downloadpfad;
            nummaxdownloads.Maximum = maxdownloads;
            // Raises the per-host connection limit to the slot count, so up to four parallel
            // downloads from the same host are not held back by the default limit.
            System.Net.ServicePointManager.DefaultConnectionLimit = maxdownloads;

            //Letzte Links laden
            foreach (string link in Properties.Settings.Default.links.Split('|'))
            {
                // frm_main_FormClosing writes each link followed by '|', so the last piece of the
                // split is empty; Addlink ignores empty strings, and duplicates are skipped there
                // as well.
                Addlink(link);
            }

            //Click n Load aktivieren wenn es in den Einstellungen aktiv ist
            cb_cnl.Checked = Properties.Settings.Default.cnl;

            // Sizes the grid once for the restored window, in case no Resize event followed the
            // size change.
            frm_main_Resize(sender, e);
        }
        /// <summary>
        /// Builds a fixed HTML page stamped with the current local time; the request argument does
        /// not change the result.
        /// </summary>
        public static string SendResponse(HttpListenerRequest request)
        {
            return string.Format("<HTML><BODY>My web page.<br>{0}</BODY></HTML>", System.DateTime.Now);
        }

        /// <summary>
        /// Shows the prompt only when the download had no error, the answer parses as an integer
        /// and that integer is higher than ver. For example, an answer of "15" shows "Aktuell: 1.4
        /// Verfügbar: 1.5", and Yes opens the forum page in the default browser.
        /// </summary>
        private void checkVersion(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null && int.TryParse(e.Result, out int received_ver) && received_ver > ver)
            {
                if (MessageBox.Show("Es ist eine neue Version vorhanden.\r\nAktuell: " + string.Format(new CultureInfo("en-GB"), "{0:0.0}", (double)ver / 10)
                    + " Verfügbar: " + string.Format(new CultureInfo("en-GB"), "{0:0.0}", (double)received_ver / 10) + "\r\nHerunterladen?", "Neue Version vorhanden", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start("https://forum.example/threads/download-manager.795/");
                }
            }
        }

        /// <summary>
        /// Adds a row for a new link and wakes the link workers. A row is added and the link handed
        /// to hw.addLink only when no existing row holds the same text in the link column. That
        /// keeps link text unique in the grid, which every row lookup by link relies on.
        /// </summary>
        public void Addlink(string dl_link)
        {
            if (dl_link != "")
            {
                dl_link.Replace("https://", "").Replace("http://", "");
                // These six values fill columns 0 to 5. The link serves as the temporary name, and
                // the hidden cells from dl_id onward stay null until link info arrives.
                string[] arow = { dl_link, "", "Analysiere", "", dl_link, "" };
                bool add = true;
                for (int i = 0; i < downloadlinks.Rows.Count; i++)
                {
                    if (downloadlinks.Rows[i].Cells[dglink].Value.ToString() == dl_link)
                    {
                        add = false;
                    }
                }
                if (add)
                {
                    downloadlinks.Rows.Add(arow);
                    hw.addLink(dl_link);
                }
                // Idle workers are started even for a duplicate link; a worker whose first
                // hw.generatelinks call returns an empty object ends at once.
                if (!generatelinks.IsBusy)
                {
                    generatelinks.RunWorkerAsync();
                }
                if (!generatelinks2.IsBusy)
                {
                    generatelinks2.RunWorkerAsync();
                }
                if (!generatelinks3.IsBusy)
                {
                    generatelinks3.RunWorkerAsync();
                }
            }

        }
        /// <summary>
        /// The dialog has no file filter; every link returned for the chosen file goes through
        /// Addlink, so links already in the grid are not added twice.
        /// </summary>
        private void buttonContainer_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                List<string> container_links = hw.Container_Links(openFileDialog.FileName);
                foreach (string container in container_links)
                {
                    Addlink(container);
                }
            }
        }
        /// <summary>
        /// Runs on a worker thread and loops until hw.generatelinks returns an empty object. Each
        /// result is handed to ReportProgress, so grid rows are only touched in
        /// generatelinks_ProgressChanged. Three workers share this handler, so up to three
        /// generatelinks calls can be in progress at once. The counter i only serves as the
        /// progress percentage, and the progress handler ignores it.
        /// </summary>
        private void generatelinks_DoWork(object sender, DoWorkEventArgs e)
        {
            JObject linkinfo = new JObject();
            int i = 0;
            while (true)
            {
                //Checke ob neue unbekannte Links vorhanden sind
                linkinfo = hw.generatelinks();
                if (linkinfo.Count == 0)
                {
                    return;
                }
                //Schreibe neue Links in die Downloadliste
                (sender as BackgroundWorker).ReportProgress(i, linkinfo);
                i++;
            }
        }
        /// <summary>
        /// Finds the row whose link cell equals linkinfo["linkid"], then fills it as ready, caching
        /// or failed. startdownload is called for any non-null report, even when no row matches,
        /// for example after the row was deleted.
        /// </summary>
        private void generatelinks_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            JObject linkinfo = e.UserState as JObject;
            if (linkinfo != null)
            {
                string linkid = linkinfo["linkid"].ToString();
                int row = -1;
                for (int i = 0; i < downloadlinks.Rows.Count; i++)
                {
                    if (downloadlinks.Rows[i].Cells[dglink].Value.ToString() == linkid)
                    {
                        row = i;
                        break;
                    }
                }
                if (row != -1)
                {
                    // A missing "code" casts to null and null == 0 is false, so the info counts as
                    // failed unless code is 0 and name, download and size are all present.
                    if ((int?)linkinfo["code"] == 0 && linkinfo["name"] != null && linkinfo["download"] != null && linkinfo["size"] != null)
                    {
                        // When size is not numeric, long.Parse throws FormatException and the raw
                        // text stays in the size column.
                        string filesize = linkinfo["size"].ToString();
                        try
                        {
                            filesize = SizeSuffix(long.Parse(filesize));
                        }
                        catch (FormatException ex)
                        {
                            //Hack gegen Fehler Dateigröße
                            Console.WriteLine(ex.Message);
                        }
                        string name = linkinfo["name"].ToString();
                        string regex = "";
                        // Groups multi-part archives: "movie.part01.rar" yields "movie", and every
                        // row with the same value belongs to one archive set that
                        // client_DownloadFileCompleted checks before extracting. A name that does
                        // not match, such as "single.rar", becomes its own group.
                        Regex r = new Regex(@"(.+?)\.part\d+\.rar", RegexOptions.IgnoreCase);
                        Match match = r.Match(name);
                        if (match.Success)
                        {
                            regex = match.Groups[1].ToString();
                        }
                        else
                        {
                            regex = name;
                        }

                        downloadlinks.Rows[row].Cells[dgname].Value = name;
                        downloadlinks.Rows[row].Cells[dgsize].Value = filesize;
                        downloadlinks.Rows[row].Cells[dgstatus].Value = "Bereit";
                        downloadlinks.Rows[row].Cells[dggeschw].Value = "";
                        downloadlinks.Rows[row].Cells[dglink].Value = linkid; //originaler Link
                        downloadlinks.Rows[row].Cells[dghwlink].Value = linkinfo["download"].ToString(); //hw Link
                        downloadlinks.Rows[row].Cells[dgregex].Value = regex;
                        downloadlinks.Rows[row].Cells[dgentpackt].Value = "false";
                        // startdownload reads this cell with ToString, so it must be an empty
                        // string rather than null for a ready row to start.
                        downloadlinks.Rows[row].Cells[dgCache].Value = "";
                        //Link im Cache
                        if (linkinfo["cacheStatus"] != null && linkinfo["cacheStatus"].ToString() != "s" && linkinfo["cacheStatus"].ToString() != "i")
                        {
                            downloadlinks.Rows[row].Cells[dgstatus].Value = "Caching: Prüfen";
                            downloadlinks.Rows[row].Cells[dgsleep].Value = (UnixTimeNow() + 10).ToString(); //10+ Sekunden warten bis erneut geprüft wird
                            downloadlinks.Rows[row].Cells[dgCache].Value = linkinfo["cache"];
                        }
                    }
                    else
                    {
                        // A failed row keeps its link as its name, and its "Fehler: " status is
                        // not among the states startdownload starts, so it stays idle until it is
                        // reset from the context menu.
                        downloadlinks.Rows[row].Cells[dgname].Value = linkid;
                        downloadlinks.Rows[row].Cells[dgsize].Value = "";
                        downloadlinks.Rows[row].Cells[dgstatus].Value = "Fehler: " + linkinfo["error"];
                        downloadlinks.Rows[row].Cells[dggeschw].Value = "";
                        downloadlinks.Rows[row].Cells[dglink].Value = linkid; //originaler Link
                        downloadlinks.Rows[row].Cells[dghwlink].Value = "";
                        downloadlinks.Rows[row].Cells[dgregex].Value = "";
                        downloadlinks.Rows[row].Cells[dgentpackt].Value = "";
                    }

                }
                // Called on every report so a row that just became ready starts as soon as a slot
                // is free, provided the button reads "Stopp".
                startdownload();
            }
        }

        private static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        /// <summary>
        /// Scales a byte count to the largest unit it reaches: mag is the whole part of log base
        /// 1024, and the shift divides by 1024 to the power mag. For example, 1,572,864 gives log ≈
        /// 2.06, so mag is 2 and the value is divided by 1,048,576 to give "1.5 MB". Negative
        /// values are formatted as their magnitude with a minus sign, and zero returns early
        /// because Math.Log(0) is negative infinity.
        /// </summary>
        private static string SizeSuffix(Int64 value)
        {
            if (value < 0) { return "-" + SizeSuffix(-value); }
            if (value == 0) { return "0.0 bytes"; }

            // A long stays below 8 EB, so mag is at most 6 and the shift is at most 60 bits, which
            // fits in a long.
            int mag = (int)Math.Log(value, 1024);
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            return string.Format("{0:n1} {1}", adjustedSize, SizeSuffixes[mag]);
        }
        private void generatelinks_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A link queued while this worker found the queue empty and was ending would wait
            // for the next Addlink. The worker is no longer busy here, so it starts again.
            if (hw.linkliste.Count != 0)
            {
                (sender as BackgroundWorker).RunWorkerAsync();
            }
        }

        /// <summary>
        /// The button text is the download state that startdownload reads. "Start" becomes "Stopp",
        /// starts downloads and turns on the 1-second timer. "Stopp" becomes "Abbrechen" and stops
        /// the timer; running downloads go on, but no new ones start because startdownload only
        /// acts on "Stopp". "Abbrechen" goes back to "Start" and cancels every running download.
        /// </summary>
        private void btc_startstop_Click(object sender, EventArgs e)
        {
            if (btc_startstop.Text == "Start")
            {
                btc_startstop.Text = "Stopp";
                startdownload();
                checkdl.Start();
            }
            else if (btc_startstop.Text == "Abbrechen")
            {
                btc_startstop.Text = "Start";
                checkdl.Stop();
                stopdownload();
            }
            else if (btc_startstop.Text == "Stopp")
            {
                btc_startstop.Text = "Abbrechen";
                checkdl.Stop();
            }
        }
        /// <summary>
        /// Cancels every slot whose client is busy; each cancellation ends later in
        /// client_DownloadFileCompleted, which marks the row "Abgebrochen" and frees the slot.
        /// </summary>
        private void stopdownload()
        {
            for (int i = 0; i < downloadstart.Length; i++)
            {
                if (downloadWCs[i] != null && downloadWCs[i].IsBusy)
                {
                    stopdownload(i);
                }
            }
        }
        /// <summary>
        /// Cancellation is asynchronous, so the slot stays taken until the completion handler runs.
        /// </summary>
        private void stopdownload(int dl_id)
        {
            downloadWCs[dl_id].CancelAsync();
        }
        /// <summary>
        /// Starts queued rows while the button reads "Stopp" and free capacity remains. Any row
        /// whose status starts with "Download" counts as running. Rows are then walked in grid
        /// order, and rows that are "Bereit", "Abgebrochen" or "Caching…" are started until the
        /// count reaches the maxdonwl setting. For example, with the setting at 2 and one row
        /// downloading, one more row is started and the loop breaks.
        /// </summary>
        private void startdownload()
        {
            if (btc_startstop.Text == "Stopp")
            {
                //Prüfe wie viele Downloads schon am laufen sind
                int aktuelledls = 0;
                //Anzahl Links die noch geprüft werden müssen
                int warten = 0;
                for (int i = 0; i < downloadlinks.Rows.Count; i++)
                {
                    if (downloadlinks.Rows[i].Cells[dgstatus].Value.ToString().StartsWith("Download"))
                    {
                        aktuelledls++;
                    }
                }
                //Starte so viele Downloads wie auch in den Einstellungen frei sind
                if (aktuelledls < Properties.Settings.Default.maxdonwl)
                {
                    //Um den Stop-Button zu resetten
                    bool alldone = true;

                    for (int i = 0; i < downloadlinks.Rows.Count; i++)
                    {
                        try
                        {
                            string status = downloadlinks.Rows[i].Cells[dgstatus].Value.ToString();
                            if (status == "Bereit" || status == "Abgebrochen" || status.StartsWith("Caching"))
                            {
                                //Wenn der Zeitpunkt noch nicht erreicht ist nicht starten - Wartehack
                                if(downloadlinks.Rows[i].Cells[dgsleep].Value != null && downloadlinks.Rows[i].Cells[dgsleep].Value.ToString() != "" 
                                        && UnixTimeNow() < Convert.ToInt64(downloadlinks.Rows[i].Cells[dgsleep].Value.ToString()))
                                {
                                    // Shows the remaining wait: a sleep time 20 seconds ahead of
                                    // now gives "20 Sekunden", and the row counts as waiting so
                                    // the button is not reset.
                                    downloadlinks.Rows[i].Cells[dgRetry].Value = Convert.ToInt64(downloadlinks.Rows[i].Cells[dgsleep].Value.ToString()) - UnixTimeNow() + " Sekunden";
                                    warten++;
                                }
                                else
                                {
                                    downloadlinks.Rows[i].Cells[dgRetry].Value = "";
                                    // aktuelledls is raised for each call whether or not the call
                                    // found a free slot. If a cell read here is null, ToString
                                    // throws and the empty catch skips that row.
                                    startdownload(downloadlinks.Rows[i].Cells[dglink].Value.ToString(),downloadlinks.Rows[i].Cells[dgCache].Value.ToString());
                                    alldone = false;
                                    aktuelledls++;
                                    if (aktuelledls >= Properties.Settings.Default.maxdonwl)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                    //Reset auf Standard weil keine Links mehr zu laden sind
                    if (alldone && aktuelledls == 0 && warten == 0)
                    {
                        // This branch runs only when nothing was started, nothing counts as
                        // running and no row is waiting. Returning the text to "Start" ends the
                        // automatic starts from later events; the timer keeps ticking but each
                        // tick does nothing.
                        btc_startstop.Text = "Start";
                    }
                }

            }
        }
        /// <summary>
        /// Starts the row with the given link in the first free slot. A name that would land
        /// outside the download folder marks the row as failed instead. When no slot is free the
        /// row is left unchanged and stays eligible for the next startdownload call.
        /// </summary>
        private void startdownload(string link, string cache)
        {
            for (int i = 0; i < downloadlinks.Rows.Count; i++)
            {
                if (downloadlinks.Rows[i].Cells[dglink].Value.ToString() == link)
                {
                    if (!IsInDownloadFolder(tb_dlpfad.Text, downloadlinks.Rows[i].Cells[dgname].Value.ToString()))
                    {
                        downloadlinks.Rows[i].Cells[dgstatus].Value = "Fehler: Ungültiger Dateiname";
                        break;
                    }
                    // Takes the first slot whose downloadstart flag is false. While every slot is
                    // still busy the row waits, and the completion that frees a slot starts it.
                    int wcs = -1;
                    for (int k = 0; k < downloadstart.Length; k++)
                    {
                        if (!downloadstart[k])
                        {
                            wcs = k;
                            break;
                        }
                    }
                    if (wcs == -1)
                    {
                        break;
                    }
                    // deleterow and resetrow read this cell to find which slot's client to cancel
                    // for the row.
                    downloadlinks.Rows[i].Cells[dgdl_id].Value = wcs;
                    WebClient wc = new WebClient();
                    wc.Headers.Add("user-agent", "jdownloader");
                    wc.DownloadProgressChanged += client_DownloadProgressChanged;
                    wc.DownloadFileCompleted += client_DownloadFileCompleted;
                    stopwatch[wcs] = new Stopwatch();
                    stopwatch[wcs].Start();
                    lastbyte[wcs] = 0;
                    // Marking the slot here means the next call in the same startdownload pass
                    // scans past it and picks a different slot.
                    downloadstart[wcs] = true;
                    downloadWCs[wcs] = wc;
                    // This status makes the row count as running in startdownload until progress
                    // or completion overwrites it.
                    downloadlinks.Rows[i].Cells[dgstatus].Value = "Download";

                    //Lade Datei runter https
                    wc.DownloadFileAsync(new Uri(downloadlinks.Rows[i].Cells[dghwlink].Value.ToString()),
                        tb_dlpfad.Text + "\\" + downloadlinks.Rows[i].Cells[dgname].Value.ToString(), wcs + "|" + downloadlinks.Rows[i].Cells[dglink].Value.ToString());
                    // Only the first row with this link is handled, which is enough because
                    // Addlink keeps link text unique in the grid.
                    break;
                }
            }
        }
        /// <summary>
        /// Checks that the name resolves to a path strictly inside the folder. With folder "C:\dl",
        /// the name "a.rar" gives "C:\dl\a.rar" and passes, while "..\a.rar" resolves to "C:\a.rar"
        /// and fails. An empty name resolves to the base path itself and fails the length test. Any
        /// path error from GetFullPath also returns false.
        /// </summary>
        private static bool IsInDownloadFolder(string folder, string name)
        {
            try
            {
                string basePath = Path.GetFullPath(folder + "\\");
                string target = Path.GetFullPath(folder + "\\" + name);
                return target.Length > basePath.Length && target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Handles a client's progress report: it splits the user state "slot|link" to get the slot
        /// and the row. Speed, percentage and remaining time are refreshed only when more than one
        /// second has passed since the last sample, so the grid is not rewritten on every event.
        /// Under 100 received bytes the row only shows that the download is starting.
        /// </summary>
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double received = e.BytesReceived;
            string[] userstate = e.UserState.ToString().Split('|');
            int wcs = int.Parse(userstate[0]);
            string linkid = userstate[1];

            int row = -1;
            for (int i = 0; i < downloadlinks.Rows.Count; i++)
            {
                if (downloadlinks.Rows[i].Cells[dglink].Value.ToString() == linkid)
                {
                    row = i;
                    break;
                }
            }
            if (row != -1)
            {
                if (e.BytesReceived < 100)
                {
                    downloadlinks.Rows[row].Cells[dgstatus].Value = "Download - Starte..";
                }
                else if (stopwatch[wcs].ElapsedMilliseconds > 1000)
                {
                    stopwatch[wcs].Stop();
                    // For example, 250,000 bytes in 1 second gives 250,000 / 1000 / 1 * 8 = 2000
                    // kbit/s, which is shown as "2 Mbit/s" because it is 1100 or more.
                    double kbps = ((received - lastbyte[wcs]) / 1000d / (stopwatch[wcs].ElapsedMilliseconds / 1000d)) * 8;
                    double sek = -1;
                    try
                    {
                        // Remaining bytes times 8 divided by 1024 gives kbit in integer
                        // arithmetic, then dividing by kbps gives seconds. For example, 10,240,000
                        // bytes left at 2000 kbit/s gives 80,000 / 2000 = 40 seconds, shown as
                        // "0m:40s". An unknown total of -1 makes the result negative, which
                        // CalculateRemainingTime shows as "∞".
                        sek = ((e.TotalBytesToReceive - e.BytesReceived) * 8 / 1024) / kbps;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        MessageBox.Show(ex.Message);
                    }
                    bandbreite[wcs] = kbps;
                    if (kbps < 1100)
                    {
                        downloadlinks.Rows[row].Cells[dggeschw].Value = Math.Round(kbps) + " Kbit/s";
                    }
                    else
                    {
                        downloadlinks.Rows[row].Cells[dggeschw].Value = Math.Round(kbps / 1000, 2) + " Mbit/s";
                    }
                    downloadlinks.Rows[row].Cells[dgstatus].Value = "Download - " + e.ProgressPercentage + "% -  Verbleibend: " + CalculateRemainingTime(sek);
                    // Storing the byte count and restarting the stopwatch makes the next sample
                    // measure only the bytes received since this one.
                    lastbyte[wcs] = received;
                    stopwatch[wcs].Restart();
                }
            }

            // Called on every progress event, so the total in the label follows each slot's latest
            // sample.
            calctraffic();
        }
        /// <summary>
        /// Returns whole seconds since 1970-01-01 UTC, the unit of the deadlines stored in the
        /// sleep column.
        /// </summary>
        public long UnixTimeNow()
        {
            var epoch = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0));
            return (long)epoch.TotalSeconds;
        }

        /// <summary>
        /// Handles the end of a download: it finds the row through the "slot|link" user state and
        /// clears the speed and the stored message. The row then becomes "Abgebrochen", "Caching…",
        /// "Fehler…" or "Fertig". A finished .rar file may then start extraction of its archive
        /// set. Slot cleanup and the next startdownload follow in every case.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string[] userstate = e.UserState.ToString().Split('|');
            int wcs = int.Parse(userstate[0]);
            string linkid = userstate[1];
            int row = -1;
            for (int i = 0; i < downloadlinks.Rows.Count; i++)
            {
                if (downloadlinks.Rows[i].Cells[dglink].Value.ToString() == linkid)
                {
                    row = i;
                    break;
                }
            }
            if (row != -1)
            {
                downloadlinks.Rows[row].Cells[dggeschw].Value = "";
                downloadlinks.Rows[row].Cells[dginnermessage].Value = null;
                if (e.Cancelled)
                {
                    //wurde jemals der cancel button gedrückt?
                    downloadlinks.Rows[row].Cells[dgstatus].Value = "Abgebrochen";
                }
                else if (e.Error != null)
                {
                    //ist es ein webexception fehler
                    if (e.Error is WebException)
                    {
                        //cast
                        WebException ex = e.Error as WebException;
                        //Hat der Webserver ein JSON als fehlermeldung wenn wir in den cache müssen?
                        if (ex != null && ex.Response != null && ex.Response.ContentType.Contains("json"))
                        {
                            // The server sent a JSON body with the error. Its for_jd text goes
                            // into the status, and retry_in_seconds sets the sleep deadline: 30
                            // gives now + 30, so startdownload counts down and then restarts the
                            // row because its status starts with "Caching". The body is kept for
                            // the "Meldungen anzeigen" menu item.
                            var json = new StreamReader(ex.Response.GetResponseStream()).ReadToEnd();
                            ex.Response.Close();
                            JObject jsonObj = JObject.Parse(json);
                            downloadlinks.Rows[row].Cells[dgstatus].Value = "Caching: " + jsonObj["for_jd"];
                            downloadlinks.Rows[row].Cells[dgsleep].Value = (UnixTimeNow() + Convert.ToInt64(jsonObj["retry_in_seconds"])).ToString();
                            downloadlinks.Rows[row].Cells[dginnermessage].Value = json;
                        }
                        else
                        {
                            // The stored InnerException may be null, and then the context menu
                            // offers no message item for this row.
                            downloadlinks.Rows[row].Cells[dgstatus].Value = "Fehler: " + e.Error.Message;
                            downloadlinks.Rows[row].Cells[dginnermessage].Value = e.Error.InnerException;
                        }

                    }
                    else
                    {
                        downloadlinks.Rows[row].Cells[dgstatus].Value = "Fehler: " + e.Error.Message;
                        downloadlinks.Rows[row].Cells[dginnermessage].Value = e.Error.InnerException;
                    }
                }
                else
                {
                    //Bei einem Rar versuchen entpacken
                    downloadlinks.Rows[row].Cells[dgstatus].Value = "Fertig";
                    // Extraction is considered only for names ending in ".rar", compared
                    // case-sensitively. The set is extracted only when every row with the same
                    // group value has a status starting with "Fertig". For example, if part1 is
                    // done and part2 is still downloading, nothing happens now; the check passes
                    // when part2 completes.
                    if (downloadlinks.Rows[row].Cells[dgname].Value.ToString().EndsWith(".rar"))
                    {
                        string regex = downloadlinks.Rows[row].Cells[dgregex].Value.ToString();
                        string firstrarfile = "";
                        //prüfe ob es noch rar files gibt die noch geladen werden müssen.
                        bool extract = true;
                        //prüfe zuerst ob es geht
                        for (int i = 0; i < downloadlinks.Rows.Count; i++)
                        {
                            // A row still being checked has no group yet.
                            if (downloadlinks.Rows[i].Cells[dgregex].Value?.ToString() == regex)
                            {
                                //Noch eins nicht fertig geladen dann wird hier mit false beendet
                                if (!downloadlinks.Rows[i].Cells[dgstatus].Value.ToString().StartsWith("Fertig"))
                                {
                                    extract = false;
                                    break;
                                }
                            }
                        }
                        //Wenn alle RarParts da sind kann es entpackt werden
                        if (extract)
                        {
                            //Markiere alle Teile zum Entpacken
                            for (int i = 0; i < downloadlinks.Rows.Count; i++)
                            {
                                // All parts of the set are marked at once, and after this none of
                                // them has a status starting with "Fertig".
                                if (downloadlinks.Rows[i].Cells[dgregex].Value?.ToString() == regex)
                                {
                                    downloadlinks.Rows[i].Cells[dgentpackt].Value = "do";
                                    downloadlinks.Rows[i].Cells[dgstatus].Value = "Entpacken...";
                                    // This keeps the name of the first matching row in grid order,
                                    // the first part, and that file is passed to UnRAR.
                                    if (firstrarfile == "")
                                    {
                                        firstrarfile = downloadlinks.Rows[i].Cells[dgname].Value.ToString();
                                    }
                                }
                            }
                            // The file is looked up in the current working directory. The process
                            // gets the first part and the download folder as its destination, and
                            // it runs hidden without being waited for; nothing here changes the
                            // rows' status afterwards.
                            if (File.Exists("unrar.exe"))
                            {
                                Process proc = new Process()
                                {
                                    StartInfo =
                                    {
                                        FileName = "UnRAR.exe",
                                        Arguments = "x -y -p- \"" + Path.Combine(tb_dlpfad.Text, firstrarfile) + "\" \"" + tb_dlpfad.Text + "\\\"",
                                        WindowStyle = ProcessWindowStyle.Hidden
                                    }
                                };

                                proc.Start();
                            }
                            else
                            {
                                // Only the row that just finished gets this status; the other
                                // parts of the set keep "Entpacken...".
                                downloadlinks.Rows[row].Cells[dgstatus].Value = "Fertig (Entpacken nicht möglich. Unrar.exe nicht gefunden)";
                            }
                        }
                    }


                }

            }
            // Runs outside the row check, so a row deleted while downloading still gives back its
            // slot. Zeroing the bandwidth takes the slot out of the total before calctraffic runs,
            // and startdownload can then fill the freed slot.
            downloadstart[wcs] = false;
            downloadWCs[wcs].Dispose();
            stopwatch[wcs].Reset();
            bandbreite[wcs] = 0;
            startdownload();
            calctraffic();
        }

        /// <summary>
        /// Adds up the last measured kbit/s of all four slots, where idle slots hold 0. Below 1100
        /// the total is shown in Kbit/s; above that it is divided by 1000, so 1500 is shown as "1.5
        /// Mbit/s".
        /// </summary>
        private void calctraffic()
        {
            double traffic = 0;
            foreach (double entry in bandbreite)
            {
                traffic += entry;
            }
            if (traffic < 1100)
            {
                lbl_bandbreite.Text = "Bandbreite: " + Math.Round(traffic) + " Kbit/s";
            }
            else
            {
                lbl_bandbreite.Text = "Bandbreite: " + Math.Round(traffic / 1000, 2) + " Mbit/s";
            }
        }

        /// <summary>
        /// Splits a second count into hours, minutes and seconds after rounding. For example, 3725
        /// gives h = 1, then 125 left gives m = 2 and s = 5, shown as "1S:2m:5s". 40 gives
        /// "0m:40s", and any negative input gives "∞".
        /// </summary>
        private string CalculateRemainingTime(double input)
        {
            long inputlong = Convert.ToInt64(Math.Round(input));
            if (input < 0)
            {
                return "∞";
            }
            long s = 0;
            long m = 0;
            long h = 0;

            h = inputlong / totalSecondsAnHour;
            inputlong -= h * totalSecondsAnHour;
            m = inputlong / totalSecondsAMinute;
            inputlong -= m * totalSecondsAMinute;
            s = inputlong;
            if (h == 0)
            {
                return m + "m:" + s + "s";
            }
            else
            {
                return h + "S:" + m + "m:" + s + "s";
            }
        }

        /// <summary>
        /// Saves the new limit and calls startdownload at once, so raising it starts waiting rows
        /// right away. Lowering it cancels nothing; new starts simply wait until the running count
        /// drops below the limit.
        /// </summary>
        private void nummaxdownloads_ValueChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.maxdonwl = nummaxdownloads.Value;
            Properties.Settings.Default.Save();
            startdownload();
        }

        /// <summary>
        /// Delete removes the selected rows after confirmation. One selected row is confirmed by
        /// name, and several are confirmed by count. Handled stops the grid from also processing
        /// the key.
        /// </summary>
        private void downloadlinks_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                e.Handled = true; //Delete Taste nicht in Grid schicken
                int selected = 0;
                int selectedindex = 0;
                foreach (DataGridViewRow item in downloadlinks.SelectedRows)
                {
                    selectedindex = item.Index;
                    selected++;
                }
                if (selected == 1)
                {
                    if (MessageBox.Show("Sicher das der folgende Links gelöscht werden soll: \r\n" +
                                downloadlinks.Rows[selectedindex].Cells[dgname].Value.ToString(), "Löschen bestätigen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        deleterow(selectedindex);
                    }
                }
                else if (selected > 1)
                {
                    if (MessageBox.Show("Sicher das " + selected + " Links gelöscht werden sollen?", "Löschen bestätigen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        foreach (DataGridViewRow remove in downloadlinks.SelectedRows)
                        {
                            this.deleterow(remove.Index, false);
                        }
                        downloadlinks.Update();
                    }
                }
                // Cancelled downloads free their slots only when their completion arrives, and
                // that completion calls startdownload again.
                startdownload();
            }
        }
        /// <summary>
        /// A downloading row's client is cancelled through the slot number kept in the dl_id cell
        /// before the row is removed. The later completion event then finds no matching row and
        /// only frees the slot.
        /// </summary>
        private void deleterow(int index, bool update = true)
        {
            //Hack für falsches cancel des Downloads
            if (downloadlinks.Rows[index].Cells[dgstatus].Value.ToString().StartsWith("Download"))
            {
                int selected_wcs = int.Parse(downloadlinks.Rows[index].Cells[dgdl_id].Value.ToString());
                stopdownload(selected_wcs);
            }

            downloadlinks.Rows.RemoveAt(index);
            if (update)
            {
                downloadlinks.Update();
            }
        }
        /// <summary>
        /// Puts a row back to "Analysiere" and queues its link again, so a fresh report from the
        /// workers refills the row. A running download is cancelled first through the slot stored
        /// in the row.
        /// </summary>
        private void resetrow(int index, bool update = true)
        {
            string link = downloadlinks.Rows[index].Cells[dglink].Value.ToString();
            //Hack für falsches cancel des Downloads
            if (downloadlinks.Rows[index].Cells[dgstatus].Value.ToString().StartsWith("Download"))
            {
                int selected_wcs = int.Parse(downloadlinks.Rows[index].Cells[dgdl_id].Value.ToString());
                stopdownload(selected_wcs);
            }
            downloadlinks.Rows[index].Cells[dgstatus].Value = "Analysiere";
            hw.addLink(link);
            if (!generatelinks.IsBusy)
            {
                generatelinks.RunWorkerAsync();
            }
            if (!generatelinks2.IsBusy)
            {
                generatelinks2.RunWorkerAsync();
            }
            if (!generatelinks3.IsBusy)
            {
                generatelinks3.RunWorkerAsync();
            }
            if (update)
            {
                downloadlinks.Update();
            }
        }
        /// <summary>
        /// Only downloads started afterwards use the new folder; running ones keep the target path
        /// they were started with.
        /// </summary>
        private void btn_dlpfad_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                tb_dlpfad.Text = folderDlg.SelectedPath;
                Properties.Settings.Default.downloadpfad = tb_dlpfad.Text;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Keeps the grid at the window size minus fixed margins that leave room for the controls
        /// above it; for example, a 900×600 window gives an 860×490 grid.
        /// </summary>
        private void frm_main_Resize(object sender, EventArgs e)
        {
            downloadlinks.Size = new Size(Size.Width - 40, Size.Height - 110);
        }

        /// <summary>
        /// Stops the link capture if it is running and cancels running downloads. It saves the
        /// links in grid order, each followed by '|', in the form frm_main_Load splits. Window
        /// size, maximized flag and bounds are saved for the next start.
        /// </summary>
        private void frm_main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cnl.isRunning())
            {
                cnl.stop();
            }
            string links = "";
            stopdownload();
            for (int i = 0; i < downloadlinks.Rows.Count; i++)
            {
                links = links + downloadlinks.Rows[i].Cells[dglink].Value.ToString() + "|";
            }
            Properties.Settings.Default.formsize = Size;
            Properties.Settings.Default.links = links;
            Properties.Settings.Default.IsMaximized = WindowState == FormWindowState.Maximized;
            Properties.Settings.Default.WindowPosition = DesktopBounds;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Clears the saved credentials, hides the window and shows the login dialog again. The
        /// form closes when the new login fails and reappears when it succeeds.
        /// </summary>
        private void btn_logout_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.user = "";
            Properties.Settings.Default.pass = "";
            Properties.Settings.Default.savelogin = false;
            Properties.Settings.Default.Save();
            Hide();
            hw.logout();
            fr_login.ShowDialog();
            //Wurde eine Verbindung hergestellt?
            if (!hw.isloggedin())
            {
                this.Close();
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// Reads the dialog's links text after it closes, splits it into lines and drops empty
        /// ones; each line goes through Addlink.
        /// </summary>
        private void add_list_Click(object sender, EventArgs e)
        {
            frmaddlink newDlg = new frmaddlink();
            newDlg.ShowDialog();
            var txtvalue = newDlg.links;
            foreach (string link in txtvalue.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
            {
                Addlink(link);
            }
        }

        /// <summary>
        /// Saves the checkbox state and starts or stops the link capture only when its running
        /// state differs. frm_main_Load sets Checked from the setting, so a saved true starts the
        /// capture at startup through this handler.
        /// </summary>
        private void cb_cnl_CheckedChanged(object sender, EventArgs e)
        {
            if (cb_cnl.Checked)
            {
                Properties.Settings.Default.cnl = true;
                if (!cnl.isRunning())
                {
                    cnl.start(this);
                }
            }
            else
            {
                Properties.Settings.Default.cnl = false;
                if (cnl.isRunning())
                {
                    cnl.stop();
                }
            }
            Properties.Settings.Default.Save();
        }

        private void downloadlinks_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // HitTest gives -1 when the click is not on a row, and then no menu is shown.
                dropdown_klick = downloadlinks.HitTest(e.X, e.Y).RowIndex;
                if (dropdown_klick >= 0)
                {
                    ContextMenu m = new ContextMenu();
                    MenuItem mi_delete = new MenuItem(loeschen, menu_click);
                    // All menu items share menu_click, which tells them apart by their Text.
                    // That text must stay equal to the constants.
                    MenuItem mi_reset = new MenuItem(resetlink, menu_click);
                    m.MenuItems.Add(mi_reset);
                    m.MenuItems.Add(mi_delete);

                    // The context menu holds "Zurücksetzen" and "Löschen" and is rebuilt on every
                    // right-click. With at most one row selected, a message item is added when the
                    // row holds one, and the selection moves to the clicked row. With several rows
                    // selected the selection is kept, so the actions apply to all of them.
                    dropdown_selected = 0;
                    foreach (DataGridViewRow item in downloadlinks.SelectedRows)
                    {
                        dropdown_selected++;
                    }

                    //Fehlermeldung nur anzeigen wenn nur ein Link ausgewählt wurde.
                    if (dropdown_selected <= 1)
                    {
                        if (downloadlinks.Rows[dropdown_klick].Cells[dginnermessage].Value != null)
                        {
                            MenuItem mi_error = new MenuItem(showfehler, menu_click);
                            m.MenuItems.Add(mi_error);
                        }
                        //unmarkiere alle
                        foreach (DataGridViewRow row in downloadlinks.SelectedRows)
                        {
                            row.Selected = false;
                        }
                        //markiere das rechtsgeklickte element
                        downloadlinks.Rows[dropdown_klick].Selected = true;
                        dropdown_selected = 1;
                        downloadlinks.Update();
                    }
                    m.Show(downloadlinks, new Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Dispatches on the item's caption. Delete and reset act on the clicked row when one row
        /// is selected and on all selected rows otherwise. The message item shows the stored
        /// content of the clicked row. startdownload runs afterwards to use any capacity that was
        /// freed.
        /// </summary>
        private void menu_click(object sender, EventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            if (mi.Text == loeschen)
            {
                if (dropdown_selected == 1)
                {
                    if (MessageBox.Show("Sicher das der folgende Link gelöscht werden soll: \r\n" +
                                downloadlinks.Rows[dropdown_klick].Cells[dgname].Value.ToString(), "Löschen bestätigen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        deleterow(dropdown_klick);
                    }
                }
                else if (dropdown_selected > 1)
                {
                    if (MessageBox.Show("Sicher das " + dropdown_selected + " Links gelöscht werden sollen?", "Löschen bestätigen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        foreach (DataGridViewRow remove in downloadlinks.SelectedRows)
                        {
                            this.deleterow(remove.Index, false);
                        }
                    }
                }
            }
            else if (mi.Text == resetlink)
            {
                if (dropdown_selected == 1)
                {
                    resetrow(dropdown_klick);
                }
                else if (dropdown_selected > 1)
                {
                    foreach (DataGridViewRow reset in downloadlinks.SelectedRows)
                    {
                        this.resetrow(reset.Index, false);
                    }
                }
            }
            else if (mi.Text == showfehler)
            {
                // The cell holds either the JSON text from a caching answer or an exception
                // object, whose ToString includes its type and message.
                MessageBox.Show(downloadlinks.Rows[dropdown_klick].Cells[dginnermessage].Value.ToString(), "Download Fehler");
            }
            startdownload();
        }

        /// <summary>
        /// Ticks every second while the button reads "Stopp". Each tick refreshes the countdowns
        /// and starts rows whose sleep time has passed, since no other event would wake a waiting
        /// row.
        /// </summary>
        private void checkdl_Tick(object sender, EventArgs e)
        {
            startdownload();
        }

        /// <summary>
        /// Opens the download folder in Explorer when it exists; any error from the attempt is
        /// ignored.
        /// </summary>
        private void tb_dlpfad_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (System.IO.Directory.Exists(tb_dlpfad.Text))
                {
                    Process.Start("explorer.exe", tb_dlpfad.Text);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Double-clicking a name opens that file with its associated program, but only when the
        /// name resolves inside the download folder; errors, such as a missing file, are ignored.
        /// </summary>
        private void downloadlinks_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == dgname)
            {
                try
                {
                    string name = downloadlinks.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    if (IsInDownloadFolder(tb_dlpfad.Text, name))
                    {
                        Process.Start(tb_dlpfad.Text + "\\" + name);
                    }
                }
                catch
                {

                }
            }
        }
    }
}
