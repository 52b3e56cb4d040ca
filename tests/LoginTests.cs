/*
 * Drives the login window and the database settings dialogs through their real controls, and
 * checks the settings AppSite stores afterwards. Person answers modal windows and message boxes
 * from a timer while the code under test blocks. The constructor runs after TestDatabase's, so it
 * copies the per-test file's connection string into the settings and resets the remember flag, the
 * resync flag and Program.IsRestart. The tests cover password checks, remembering credentials,
 * switching databases through Program.Main, saving dialog settings, a disabled login after a
 * failed schema update, and the Rijndael round trip.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using OBMEVAN.Access.system;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.Utils;
using Xunit;

namespace OBMEVAN.Tests
{
    public class LoginTests : TestDatabase
    {
        public LoginTests()
        {
            // The base constructor has already run, so this copies the connection string of the
            // temporary file DbFile.
            AppSite.Instance.SetNodeValue("ConnectionString", DbHelperOleDb.connectionString);
            AppSite.Instance.SetNodeValue("SaveFlag", "false");
            AppSite.Instance.SetNodeValue("NeedSync2ZKTime", "0");
            Program.IsRestart = false;
        }

        private static LoginNew Open()
        {
            LoginNew form = new LoginNew();
            form.Show();
            return form;
        }

        /// <summary>
        /// Person.Find indexes the first match, so a control name that is not on the form throws
        /// instead of failing silently.
        /// </summary>
        private static void LogIn(Form form, string user, string password)
        {
            Person.Find(form, "user_id").Text = user;
            Person.Find(form, "pass_word").Text = password;
            Person.Click(form, "Login");
        }

        [Fact]
        public void WindowOpensLocalisedAndOnlyTheRightPasswordLogsIn()
        {
            LoginNew form = Open();
            Assert.True(Person.Find(form, "Login").Enabled);
            Assert.Equal("Remember me", Person.Find(form, "check_save").Text);
            Assert.Equal("Database settings", Person.Find(form, "linlab_DataBase").Text);

            // Three warning closers are queued, one for each failing attempt below: wrong
            // password, unknown user and blank user. Done then shows that all three boxes appeared
            // and were closed, and the form stays open.
            Person person = new Person().ClosesWarning().ClosesWarning().ClosesWarning();
            LogIn(form, "admin", "wrong");
            LogIn(form, "nobody", "admin");
            LogIn(form, " ", "admin");
            Assert.True(person.Done);
            Assert.False(form.IsDisposed);

            // Only the matching admin/admin pair closes and disposes the login window.
            LogIn(form, "admin", "admin");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void RememberMeSavesOnCloseAndTheNextWindowRestores()
        {
            LoginNew form = Open();
            ((CheckBox)Person.Find(form, "check_save")).Checked = true;
            Person.Find(form, "user_id").Text = "admin";
            Person.Find(form, "pass_word").Text = "secret";
            form.Close();
            Assert.Equal("true", AppSite.Instance.GetNodeValueByName("SaveFlag"));
            Assert.Equal("admin", AppSite.Instance.GetNodeValueByName("username"));
            // The stored password must differ from the typed one, so it is not saved as plain
            // text.
            Assert.NotEqual("secret", AppSite.Instance.GetNodeValueByName("password"));

            // A new window restores the saved name, the password as typed and the ticked box.
            form = Open();
            Assert.Equal("admin", Person.Find(form, "user_id").Text);
            Assert.Equal("secret", Person.Find(form, "pass_word").Text);
            CheckBox save = (CheckBox)Person.Find(form, "check_save");
            Assert.True(save.Checked);
            // Unticking and closing sets the flag to false and empties the stored password.
            save.Checked = false;
            form.Close();
            Assert.Equal("false", AppSite.Instance.GetNodeValueByName("SaveFlag"));
            Assert.Equal("", AppSite.Instance.GetNodeValueByName("password"));
        }

        [Fact]
        public void SetDatabaseSwitchesTheProgramToTheNewDatabase()
        {
            // The new file lives beside DbFile and is deleted in the finally block, because
            // TestDatabase only removes DbFile.
            string newFile = DbFile + ".new.mdb";
            // The steps run in this order: the database link is clicked on the login window,
            // Access is chosen in the type dialog, and the new path is entered in the Access
            // dialog. Then a login happens on the login window that appears again.
            new Person()
                .Then("LoginNew", f => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Person.Find(f, "linlab_DataBase"), new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)Person.Find(f, "linlab_DataBase")).Links[0]) }))
                .Then("DataConfigSet", f => { ((RadioButton)Person.Find(f, "rbAccess")).Checked = true; Person.Click(f, "btnOK"); })
                .Then("AccessSet", f => { Person.Find(f, "txtFile").Text = newFile; Person.Click(f, "btnOK"); })
                .Then("LoginNew", f => LogIn(f, "admin", "admin"));
            // Main runs the message loop in which the timer steps act, and returns once the queued
            // login has finished.
            Program.Main();
            try
            {
                // The program now uses the new file and has created it. The resync flag is "1"
                // because the database changed.
                Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + newFile, DbHelperOleDb.connectionString);
                Assert.Equal("1", AppSite.Instance.GetNodeValueByName("NeedSync2ZKTime"));
                Assert.True(System.IO.File.Exists(newFile));
            }
            finally
            {
                System.IO.File.Delete(newFile);
            }
        }

        [Fact]
        public void TheDialogsSaveTheirSettingsAndWarnOnMissingValues()
        {
            // Pressing OK with an empty path raises a warning and leaves the dialog open. Cancel
            // then ends it with IsOk false and no restart requested.
            AccessSet access = new AccessSet();
            new Person()
                .Then("AccessSet", f => { Person.Find(f, "txtFile").Text = ""; Person.Click(f, "btnOK"); })
                .ClosesWarning()
                .Then("AccessSet", f => Person.Click(f, "btnCancel"));
            access.ShowDialog();
            Assert.False(access.IsOk);
            Assert.False(Program.IsRestart);

            // Pressing OK with blank fields warns first. After the fields are filled, OK saves
            // SqlServer as the data type, builds the connection string and requests a restart.
            SqlServerSet sql = new SqlServerSet();
            new Person()
                .Then("SqlServerSet", f => Person.Click(f, "btnOK"))
                .ClosesWarning()
                .Then("SqlServerSet", f =>
                {
                    Person.Find(f, "txtServer").Text = "db-host";
                    Person.Find(f, "txtDatabase").Text = "acc";
                    Person.Find(f, "txtUser").Text = "sa";
                    Person.Find(f, "txtPassword").Text = "pw";
                    Person.Click(f, "btnOK");
                });
            sql.ShowDialog();
            Assert.True(sql.IsOk);
            Assert.True(Program.IsRestart);
            Assert.Equal(DataType.SqlServer, AppSite.Instance.DataType);
            // For example, server db-host, database acc, user sa and password pw yield exactly
            // this string.
            Assert.Equal("Data Source=db-host;Initial Catalog=acc;User ID=sa;Password=pw;", AppSite.Instance.GetNodeValueByName("ConnectionString"));
        }

        [Fact]
        public void ResyncFlagIsSetOnlyWhenTheDatabaseChanged()
        {
            LoginNew form = Open();
            // OK in both dialogs without edits keeps the same database file.
            new Person()
                .Then("DataConfigSet", f => Person.Click(f, "btnOK"))
                .Then("AccessSet", f => Person.Click(f, "btnOK"));
            // OnLinkClicked is protected, so reflection raises the click. The queued dialog steps
            // run inside the dialogs' modal loops during this call.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Person.Find(form, "linlab_DataBase"), new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)Person.Find(form, "linlab_DataBase")).Links[0]) });
            // The login window closes and a restart is requested, but the resync flag stays "0"
            // because the database did not change.
            Assert.True(form.IsDisposed);
            Assert.True(Program.IsRestart);
            Assert.Equal("0", AppSite.Instance.GetNodeValueByName("NeedSync2ZKTime"));
        }

        [Fact]
        public void LoginStaysDisabledWhenTheDatabaseUpdateFails()
        {
            // A path in a folder that does not exist makes the schema update fail, so the Login
            // button is expected to stay disabled.
            DbHelperOleDb.connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/no/such/folder/x.mdb";
            LoginNew form = Open();
            Assert.False(Person.Find(form, "Login").Enabled);
            form.Close();
        }

        [Fact]
        public void RijndaelRoundTripsAndRejectsBadInput()
        {
            // Non-ASCII input checks that the text survives encryption and decryption unchanged.
            string secret = Rijndael.Instance.Encrypt("pässword");
            Assert.NotEqual("pässword", secret);
            Assert.Equal("pässword", Rijndael.Instance.Decrypt(secret));
            // Decrypt throws both on text that was never encrypted and on an empty string.
            Assert.ThrowsAny<Exception>(() => Rijndael.Instance.Decrypt("not encrypted"));
            Assert.ThrowsAny<Exception>(() => Rijndael.Instance.Decrypt(""));
        }
    }
}
