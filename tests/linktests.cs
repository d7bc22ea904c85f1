/*
 * Exercises the download list of the main window through its own controls: links pasted into the
 * add dialog, container files chosen in the Open dialog, and browser-style form posts to port 9666
 * all become rows whose status is read back from the grid. Each test starts the link service from
 * ui.service and signs in with ui.start. It then waits with ui.until, which pumps the message loop
 * so that the workers' status reports reach the grid before the asserts run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace HighLoader.Tests
{
    public class linktests
    {
        [Fact]
        public void add_list_checks_each_link_once_and_groups_parts()
        {
            using (ui.service())
            {
                var main = ui.start();
                ui.add(main, "http://files.example/a.bin", "http://files.example/fehlt.bin", "http://files.example/x.part01.rar", "http://files.example/x.part02.rar");
                // fehlt.bin has no file in ui.files, so the wait is only for it to leave the
                // Analysiere state, not for it to become ready.
                ui.until(() => ui.status(main, "a.bin") == "Bereit" && ui.status(main, "fehlt.bin") != "Analysiere" && ui.status(main, "part02.rar") == "Bereit");
                var grid = ui.grid(main);
                Assert.Equal("a.bin", grid.Rows[0].Cells[0].Value);
                // a.bin has 300000 bytes: 300000 / 1024 = 292.96875, written as 292.97 and
                // formatted with one decimal in the current culture, for example 293.0 KB.
                Assert.Equal(292.97m.ToString("n1") + " KB", grid.Rows[0].Cells[1].Value);
                Assert.Equal("Fehler: Datei nicht gefunden", ui.status(main, "fehlt.bin"));
                // Column 8 carries the group name: both RAR parts, rows 2 and 3 in pasted order,
                // share the base name x.
                Assert.Equal("x", grid.Rows[2].Cells[8].Value);
                Assert.Equal("x", grid.Rows[3].Cells[8].Value);
                // Adding a.bin again leaves the count at four, so a link that is already listed is
                // not added twice.
                ui.add(main, "http://files.example/a.bin");
                Assert.Equal(4, grid.Rows.Count);
                main.Close();
            }
        }

        [Fact]
        public void unreachable_service_marks_row_with_error()
        {
            var service = ui.service();
            var main = ui.start();
            // Disposing the service after sign-in makes the link check fail, and the asserts below
            // need an error text with something after its Fehler prefix.
            service.Dispose();
            ui.add(main, "http://files.example/a.bin");
            ui.until(() => ui.status(main, "a.bin") != "Analysiere");
            Assert.StartsWith("Fehler: ", ui.status(main, "a.bin"));
            Assert.True(ui.status(main, "a.bin").Length > "Fehler: ".Length);
            main.Close();
        }
    
        /// <summary>
        /// Picks a container through the Open dialog. The handler is registered before the button
        /// is pressed because a file dialog is shown modally, and its own message loop runs the
        /// timer of ui.on while the press is still in progress.
        /// </summary>
        static void container(frm_main main, string file)
        {
            // Mono's file dialog refuses Open while the folder it starts in (the last one, else the desktop) is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            ui.on<Form>(dialog =>
            {
                // The path goes into the editable combo box, taken as the first one whose style is
                // not DropDownList.
                dialog.Controls.OfType<ComboBox>().First(box => box.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                ui.press(dialog, "Open");
            }, dialog => dialog.Text == "Open");
            ui.press(main, "button_container");
        }

        [Fact]
        public void containers_add_their_links()
        {
            // Three containers in one folder: a plain text list, a .dlc whose first line is not a
            // link, and a .zip holding one link.
            string folder = Path.Combine(Path.GetTempPath(), "highloader-container");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "liste.txt"), "http://files.example/a.bin\nhttp://files.example/x.part01.rar\n");
            File.WriteAllText(Path.Combine(folder, "paket.dlc"), "verschluesselt\nhttp://files.example/big.bin\n");
            File.WriteAllText(Path.Combine(folder, "paket.zip"), "http://files.example/x.part02.rar\n");
            using (var service = ui.service())
            {
                var main = ui.start();
                container(main, Path.Combine(folder, "liste.txt"));
                // The text list is read directly, and its two links give two rows.
                Assert.Equal(2, ui.grid(main).Rows.Count);
                container(main, Path.Combine(folder, "paket.dlc"));
                // The .dlc goes through the service, so its big.bin row is awaited before the next
                // file is chosen.
                ui.until(() => ui.status(main, "big.bin") == "Bereit");
                container(main, Path.Combine(folder, "paket.zip"));
                // The count stays at three after the .zip, so that file adds no row.
                Assert.Equal(3, ui.grid(main).Rows.Count);

                service.Dispose();
                // With the service gone the .dlc can no longer be read. The watcher is set up
                // before the dialog opens so that the box's text can be read afterwards.
                var message = ui.messagebox("");
                container(main, Path.Combine(folder, "paket.dlc"));
                Assert.StartsWith("Fehler bei decrypten des Containers.", message());
                main.Close();
            }
        }

        [Fact]
        public void clicknload_adds_encrypted_and_plain_links_while_ticked()
        {
            using (ui.service())
            {
                var main = ui.start();
                var tick = (CheckBox)main.Controls["cb_cnl"];
                tick.Checked = true;

                // A 16-byte key serves as both the AES key and the IV below, with CBC as the
                // default mode and no padding.
                byte[] key = Encoding.ASCII.GetBytes("schluessel-12345");
                byte[] plain = Encoding.UTF8.GetBytes("http://files.example/a.bin\r\nhttp://files.example/x.part01.rar");
                // Zero bytes fill the text up to a whole block: 61 bytes give (61 + 15) / 16 * 16
                // = 64.
                Array.Resize(ref plain, (plain.Length + 15) / 16 * 16);
                string crypted;
                using (var aes = Aes.Create())
                {
                    aes.Padding = PaddingMode.None;
                    crypted = Convert.ToBase64String(aes.CreateEncryptor(key, key).TransformFinalBlock(plain, 0, plain.Length));
                }
                // jk is a script whose function returns the key as hex without dashes, which is
                // the form a page sends with addcrypted2.
                string jk = "function f(){ return '" + BitConverter.ToString(key).Replace("-", "") + "';}";
                Assert.Equal("success", post("addcrypted2", "jk=" + Uri.EscapeDataString(jk) + "&crypted=" + Uri.EscapeDataString(crypted)));
                Assert.Equal("success", post("add", "urls=" + Uri.EscapeDataString("http://files.example/big.bin")));
                ui.until(() => ui.status(main, "a.bin") == "Bereit" && ui.status(main, "part01.rar") == "Bereit" && ui.status(main, "big.bin") == "Bereit");

                // Unticking stops listening on port 9666, so even a plain request there fails with
                // a WebException.
                tick.Checked = false;
                Assert.Throws<WebException>(() => new WebClient().DownloadString("http://127.0.0.1:9666/jdcheck.js"));
                main.Close();
            }
        }

        /// <summary>Posts a form as a browser page does, while the message loop runs.</summary>
        static string post(string path, string form)
        {
            var client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
            // The upload runs on a task while ui.until pumps messages. Blocking on Result here
            // would stop the message loop until the answer came.
            var answer = Task.Run(() => client.UploadString("http://127.0.0.1:9666/flash/" + path, form));
            ui.until(() => answer.IsCompleted);
            return answer.Result;
        }

        [Fact]
        public void row_menu_resets_and_delete_key_removes_chosen_rows()
        {
            using (ui.service())
            {
                var main = ui.start();
                ui.add(main, "http://files.example/a.bin", "http://files.example/big.bin");
                var grid = ui.grid(main);
                ui.until(() => ui.status(main, "a.bin") == "Bereit" && ui.status(main, "big.bin") == "Bereit");

                // Resetting row 0 sets its status back to Analysiere at once, and the check then
                // runs again.
                ui.menu(main, 0, "Zurücksetzen");
                Assert.Equal("Analysiere", ui.status(main, "a.bin"));
                ui.until(() => ui.status(main, "a.bin") == "Bereit");

                grid.SelectAll();
                ui.messagebox("Löschen bestätigen", DialogResult.Yes);
                // OnKeyDown is protected, so reflection raises the Delete key on the grid while
                // both rows are selected and the confirmation is answered Yes.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
                Assert.Equal(0, grid.Rows.Count);
                main.Close();
            }
        }
    }
}
