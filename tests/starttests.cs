/*
 * Checks the sign-in flow around the main window: Show opens the login dialog first, and the
 * window becomes visible only after a successful sign-in. Handlers from ui.on are registered
 * before Show or a button press, since they act on the login dialog while it is open. Further
 * cases cover a wrong password, a kept login, closing the dialog, logout, an ended session and the
 * update notice.
 */
using System.Windows.Forms;
using Xunit;

namespace HighLoader.Tests
{
    public class starttests
    {
        [Fact]
        public void start_shows_login_first_then_main_window()
        {
            using (ui.service())
            {
                // Starts true, so the assert only passes if the handler ran and saw the main
                // window hidden.
                bool mainvisible = true;
                var main = new frm_main();
                ui.on<frm_login>(form => { mainvisible = main.Visible; ui.login(form, "demo", "geheim"); });
                main.Show();
                Assert.False(mainvisible);
                Assert.True(main.Visible);
                // The title ends with the program version.
                Assert.EndsWith(" - 1.4", main.Text);
                Assert.NotNull(main.Icon);
                main.Close();
            }
        }

        [Fact]
        public void wrong_password_keeps_dialog_for_another_try_and_kept_login_is_filled_in()
        {
            using (ui.service())
            {
                var main = new frm_main();
                System.Func<string> message = null;
                ui.on<frm_login>(form =>
                {
                    ((CheckBox)form.Controls["cb_savelogin"]).Checked = true;
                    ui.login(form, "demo", "falsch");
                    message = ui.messagebox("Fehler beim Login");
                    // The retry waits for a dialog whose login button is enabled again, so it does
                    // not act before the failed attempt has finished.
                    ui.on<frm_login>(again => ui.login(again, "demo", "geheim"), again => again.Controls["btn_login"].Enabled);
                });
                main.Show();
                Assert.Equal("Benutzername oder Passwort fehlerhaft.", message());
                Assert.True(main.Visible);
                main.Close();

                // The login kept from the ticked box fills in the next dialog, so pressing the
                // button alone signs in.
                string user = null, pass = null;
                main = new frm_main();
                ui.on<frm_login>(form =>
                {
                    user = form.Controls["tb_user"].Text;
                    pass = form.Controls["tb_pass"].Text;
                    ui.press(form, "btn_login");
                });
                main.Show();
                Assert.Equal("demo", user);
                Assert.Equal("geheim", pass);
                Assert.True(main.Visible);
                main.Close();
            }
        }

        [Fact]
        public void closing_login_without_sign_in_ends_program()
        {
            using (ui.service())
            {
                var main = new frm_main();
                // Closing the dialog without signing in disposes the main window.
                ui.on<frm_login>(form => form.Close());
                main.Show();
                ui.until(() => main.IsDisposed);
            }
        }

        [Fact]
        public void logout_clears_kept_login_and_new_sign_in_brings_main_back()
        {
            using (ui.service())
            {
                // A kept login is set after ui.service has cleared the settings, so logout has
                // something to clear.
                Properties.Settings.Default.savelogin = true;
                Properties.Settings.Default.user = "demo";
                Properties.Settings.Default.pass = "geheim";
                var main = ui.start();
                string user = null;
                bool mainvisible = true;
                ui.on<frm_login>(form =>
                {
                    user = form.Controls["tb_user"].Text;
                    mainvisible = main.Visible;
                    ui.login(form, "demo", "geheim");
                });
                ui.press(main, "btn_logout");
                // After logout the dialog shows an empty user name, and the kept password and flag
                // are cleared.
                Assert.Equal("", user);
                Assert.False(mainvisible);
                Assert.False(Properties.Settings.Default.savelogin);
                Assert.Equal("", Properties.Settings.Default.pass);
                Assert.True(main.Visible);
                main.Close();
            }
        }

        [Fact]
        public void expired_session_is_renewed_by_highway()
        {
            using (ui.service())
            {
                var main = ui.start();
                // Ending the session by hand makes the next link check sign in again through hw.
                main.hw.logout();
                ui.add(main, "http://files.example/a.bin");
                ui.until(() => ui.status(main, "a.bin") == "Bereit");
                Assert.True(main.hw.isloggedin());
                main.Close();
            }
        }

        [Fact]
        public void update_check_offers_newer_version()
        {
            using (ui.service(version: "15"))
            {
                // The answer comes while the sign-in dialog is open; the user answers it first.
                var main = new frm_main();
                // The update box is answered No first, and only then is the sign-in handler
                // registered.
                var message = ui.messagebox("Neue Version vorhanden", DialogResult.No, () => ui.on<frm_login>(form => ui.login(form, "demo", "geheim")));
                main.Show();
                // The service was started with version 15, and the notice shows it as 1.5.
                Assert.Contains("Verfügbar: 1.5", message());
                main.Close();
            }
        }
    }
}
