using System.Drawing;
using System.IO;
using System.Linq;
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
                ui.until(() => ui.status(main, "a.bin") == "Fertig", 30);
                Assert.StartsWith("Fehler: ", ui.status(main, "weg.bin"));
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
                ui.press(main, "btc_startstop");
                ui.until(() => new[] { "part01.rar", "part02.rar" }.Any(p => ui.status(main, p) == "Fertig (Entpacken nicht möglich. Unrar.exe nicht gefunden)"));
                Assert.Contains("Entpacken...", new[] { ui.status(main, "part01.rar"), ui.status(main, "part02.rar") });
                main.Close();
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
