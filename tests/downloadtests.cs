using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace HighLoader.Tests
{
    public class downloadtests
    {
        static int downloading(frm_main main)
        {
            return ui.grid(main).Rows.Cast<DataGridViewRow>().Count(r => r.Cells[2].Value.ToString().StartsWith("Download"));
        }

        [Fact]
        public void download_fills_slots_up_to_max_and_files_arrive_whole()
        {
            using (ui.service(rate: 2000000))
            {
                var main = ui.start();
                ((NumericUpDown)main.Controls["nummaxdownloads"]).Value = 1;
                ui.add(main, "http://files.example/a.bin", "http://files.example/big.bin");
                ui.until(() => ui.status(main, "a.bin") == "Bereit" && ui.status(main, "big.bin") == "Bereit");
                ui.press(main, "btc_startstop");
                ui.until(() =>
                {
                    Assert.True(downloading(main) <= 1);
                    return ui.status(main, "a.bin") == "Fertig" && ui.status(main, "big.bin") == "Fertig";
                });
                Assert.Equal(File.ReadAllBytes(Path.Combine(ui.files, "a.bin")), File.ReadAllBytes(Path.Combine(ui.downloads, "a.bin")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(ui.files, "big.bin")), File.ReadAllBytes(Path.Combine(ui.downloads, "big.bin")));
                Assert.Equal("Start", main.Controls["btc_startstop"].Text);
                main.Close();
            }
        }

        [Fact]
        public void cancel_shows_progress_then_abgebrochen()
        {
            using (ui.service(rate: 300000))
            {
                var main = ui.start();
                ui.add(main, "http://files.example/big.bin");
                ui.until(() => ui.status(main, "big.bin") == "Bereit");
                ui.press(main, "btc_startstop");
                ui.until(() => ui.status(main, "big.bin").Contains("% -  Verbleibend: "));
                Assert.EndsWith("bit/s", ui.grid(main).Rows[0].Cells[3].Value.ToString());
                Assert.NotEqual("Bandbreite: 0 Kbit/s", main.Controls["lbl_bandbreite"].Text);
                ui.press(main, "btc_startstop");
                Assert.Equal("Abbrechen", main.Controls["btc_startstop"].Text);
                ui.press(main, "btc_startstop");
                ui.until(() => ui.status(main, "big.bin") == "Abgebrochen");
                main.Close();
            }
        }

        [Fact]
        public void deleted_running_download_frees_its_slot_before_the_next_row_takes_it()
        {
            for (int i = 1; i <= 5; i++)
            {
                File.WriteAllBytes(Path.Combine(ui.files, "c" + i + ".bin"), new byte[100000]);
            }
            using (ui.service(rate: 10000))
            {
                var main = ui.start();
                ((NumericUpDown)main.Controls["nummaxdownloads"]).Value = 4;
                ui.add(main, Enumerable.Range(1, 5).Select(i => "http://files.example/c" + i + ".bin").ToArray());
                ui.until(() => Enumerable.Range(1, 5).All(i => ui.status(main, "c" + i + ".bin") == "Bereit"));
                ui.press(main, "btc_startstop");
                ui.until(() => downloading(main) == 4);

                // Deletes a row past the first slot whose transfer runs (the service point takes
                // two connections at a time), so that its cancel completes at once.
                var grid = ui.grid(main);
                ui.until(() => Enumerable.Range(1, 3).Any(r => grid.Rows[r].Cells[2].Value.ToString().Contains("%")));
                ui.messagebox("Löschen bestätigen", DialogResult.Yes);
                ui.menu(main, Enumerable.Range(1, 3).First(r => grid.Rows[r].Cells[2].Value.ToString().Contains("%")), "Löschen");
                ui.until(() => ui.status(main, "c5.bin").StartsWith("Download"));
                var slots = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[6].Value).ToList();
                Assert.Equal(4, slots.Distinct().Count());
                main.Close();
            }
        }

        [Fact]
        public void cached_link_waits_then_downloads_and_missing_file_gives_error()
        {
            File.WriteAllText(Path.Combine(ui.files, "weg.bin"), "gleich weg");
            using (ui.service(cache: 12))
            {
                var main = ui.start();
                ui.add(main, "http://files.example/a.bin", "http://files.example/weg.bin");
                ui.until(() => ui.status(main, "a.bin") == "Caching: Prüfen" && ui.status(main, "weg.bin") == "Caching: Prüfen");
                File.Delete(Path.Combine(ui.files, "weg.bin"));
                ui.press(main, "btc_startstop");
                ui.until(() => ui.status(main, "a.bin").StartsWith("Caching: Datei wird"), 30);
                ui.until(() => ui.status(main, "a.bin") == "Fertig" && ui.status(main, "weg.bin").StartsWith("Fehler: "), 30);
                main.Close();
            }
        }

        [Fact]
        public void finished_rar_set_cannot_be_unpacked_without_unrar()
        {
            using (ui.service())
            {
                var main = ui.start();
                ui.add(main, "http://files.example/x.part01.rar", "http://files.example/x.part02.rar");
                ui.until(() => ui.status(main, "part01.rar") == "Bereit" && ui.status(main, "part02.rar") == "Bereit");
                // A link that is still being checked when the set finishes: this service does not answer.
                var silent = new TcpListener(IPAddress.Loopback, 0);
                silent.Start();
                Properties.Settings.Default["serviceurl"] = "http://" + silent.LocalEndpoint + "/";
                ui.add(main, "http://files.example/a.bin");
                ui.press(main, "btc_startstop");
                ui.until(() => new[] { "part01.rar", "part02.rar" }.Any(p => ui.status(main, p) == "Fertig (Entpacken nicht möglich. Unrar.exe nicht gefunden)"));
                Assert.Contains("Entpacken...", new[] { ui.status(main, "part01.rar"), ui.status(main, "part02.rar") });
                Assert.Equal("Analysiere", ui.status(main, "a.bin"));
                main.Close();
                silent.Stop();
            }
        }

        [Fact]
        public void new_download_folder_is_kept()
        {
            using (ui.service())
            {
                var main = ui.start();
                ui.on<Form>(dialog => ui.press(dialog, "OK"), dialog => dialog.Text == "Browse For Folder");
                ui.press(main, "btn_dlpfad");
                Assert.NotEqual(ui.downloads, main.Controls["tb_dlpfad"].Text);
                Assert.Equal(main.Controls["tb_dlpfad"].Text, Properties.Settings.Default.downloadpfad);
                main.Close();
            }
        }

        [Fact]
        public void state_is_restored_at_next_start()
        {
            using (var service = ui.service())
            {
                var main = ui.start();
                ((NumericUpDown)main.Controls["nummaxdownloads"]).Value = 3;
                ((CheckBox)main.Controls["cb_cnl"]).Checked = true;
                main.Size = new Size(950, 600);
                ui.add(main, "http://files.example/a.bin");
                main.Close();

                Properties.Settings.Default.Reload();
                Properties.Settings.Default["serviceurl"] = service.url;
                main = ui.start();
                Assert.Equal(3, ((NumericUpDown)main.Controls["nummaxdownloads"]).Value);
                Assert.True(((CheckBox)main.Controls["cb_cnl"]).Checked);
                Assert.Equal(new Size(950, 600), main.Size);
                Assert.Equal(ui.downloads, main.Controls["tb_dlpfad"].Text);
                Assert.Equal("http://files.example/a.bin", ui.grid(main).Rows[0].Cells[4].Value);
                main.Close();
            }
        }
    }
}
