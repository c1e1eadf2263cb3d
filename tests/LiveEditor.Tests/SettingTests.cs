using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace LiveEditor.Tests
{
    /// <summary>
    /// Each test opens the settings dialog as an Administrator (shown, so Load reads the shipped
    /// setting.xml and FunctionKey.xml) and answers every question with Yes.
    /// </summary>
    public class SettingTests : IDisposable
    {
        private readonly Setting form;

        public SettingTests()
        {
            // Both files are overwritten from the shipped copies before every test, because the
            // tests save into them and would otherwise see each other's edits.
            foreach (string file in new[] { "setting.xml", "FunctionKey.xml" })
                File.Copy(file, Path.Combine(Application.StartupPath, file), true);
            CurRight.LoginRight = "3";
            // The answer is set before Open, so questions asked while the form loads also get Yes.
            Ui.Answer(DialogResult.Yes);
            form = Open();
        }

        public void Dispose() => form.Dispose();

        private static Setting Open()
        {
            Setting setting = new Setting();
            // Show is what runs Load, which fills the controls from the copied files.
            setting.Show();
            return setting;
        }

        private T Get<T>(string field) => Ui.Get<T>(form, field);

        private void Click(string handler) => Ui.Call(form, handler, form, EventArgs.Empty);

        private static string Xml(string file, string xpath) =>
            new XmlDocument { InnerXml = File.ReadAllText(Path.Combine(Application.StartupPath, file)) }.SelectSingleNode(xpath)?.InnerText;

        private static string LogIn(string user, string password)
        {
            // Cleared first so a failed login returns "" instead of the previous right; the final
            // assertion relies on this.
            CurRight.LoginRight = "";
            using (FrmLogin login = new FrmLogin())
            {
                Ui.Get<TextBox>(login, "txt_UserName").Text = user;
                Ui.Get<TextBox>(login, "txt_Password").Text = password;
                Ui.Call(login, "btn_OK_Click", login, EventArgs.Empty);
            }
            return CurRight.LoginRight;
        }

        [Fact]
        public void ChannelSettings_LoadFromAndSaveToSettingXmlAndFlagAChangedDevice()
        {
            Assert.Equal("ISO1", Get<TextBox>("txtChennals3").Text);
            Assert.Equal("127", Get<TextBox>("txtip1").Text);
            // These flags are static, so they are reset here to see only what this save sets.
            Master1AVCard.Change = ISO1AVCard.Change = false;

            Get<ComboBox>("cmbVideo1").Text = "Test Cam 7";
            Get<TextBox>("txtLocation3").Text = "Hall B";
            // Only the last octet changes, so with "127" in txtip1 the saved address becomes
            // 127.0.0.9.
            Get<TextBox>("txtip4").Text = "9";
            Click("btnSave_Click");

            Assert.Equal(new[] { "Saved Setting successfully ....!" }, Ui.Shown);
            Assert.Equal("Test Cam 7", Xml("setting.xml", "/Setting/MASTER1/VideoSource"));
            Assert.Equal("Hall B", Xml("setting.xml", "/Setting/ISO1/ChannelLocation"));
            Assert.Equal("127.0.0.9", Xml("setting.xml", "/Setting/MAP/NovelLoggerIP"));
            Assert.True(Master1AVCard.Change);
            Assert.False(ISO1AVCard.Change);
            Master1AVCard.Change = false;
        }

        [Fact]
        public void FunctionKeys_AssignWritesTheKeyAndDeleteRemovesTheSelectedOnes()
        {
            ListView list = Get<ListView>("LVFunctionKey");
            Assert.Equal(5, list.Items.Count);

            Get<ComboBox>("cmbFunctionKey").SelectedItem = "Alt+K";
            Get<TextBox>("txtKeyValue").Text = "KICK OFF";
            Click("btnAssign_Click");

            Assert.Equal("KICK OFF", Xml("FunctionKey.xml", "/Setting/Function/Alt_K"));
            Assert.True(FunSetting.Enable);
            // After the assign there are six keys: index 1 is F2 and index 5 is the new Alt+K.
            list.Items[1].Selected = true;
            list.Items[5].Selected = true;
            Click("btnDelete_Click");

            Assert.Equal(new[] { "F1", "F3", "Control+1", "Alt+A" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[1].Text));
            Assert.Null(Xml("FunctionKey.xml", "/Setting/Function/F2"));
            Assert.Null(Xml("FunctionKey.xml", "/Setting/Function/Alt_K"));
            // Static flag reset so later tests start with it off.
            FunSetting.Enable = false;
        }

        [Fact]
        public void Users_AnAdministratorAddsEditsAndDeletesAUserWhoCanLogIn()
        {
            ListView list = Get<ListView>("lv_Registor");
            Click("btn_UserRight_Click");
            Assert.Contains("admin", list.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text));

            Get<TextBox>("txt_FirstName").Text = "Priya";
            Get<TextBox>("txt_LoginName").Text = "priya";
            Get<TextBox>("txt_Password").Text = "pw42";
            Get<ComboBox>("cb_Rights").SelectedIndex = 0;
            Click("btn_RSave_Click");
            Assert.Equal(new[] { "User Name added successfully ....!" }, Ui.Shown);
            // Index 0 of cb_Rights logs in with right "0".
            Assert.Equal("0", LogIn("priya", "pw42"));
            using (System.Data.SqlClient.SqlConnection connection = new ComModules().thisConnection)
            {
                connection.Open();
                Assert.NotEqual("pw42", new System.Data.SqlClient.SqlCommand("SELECT User_Password FROM tb_UserMast WHERE User_Loginname = 'priya'", connection).ExecuteScalar());
            }
            // LogIn left a non-administrator right in place, so a newly opened dialog must disable
            // the user button.
            using (Setting logger = Open())
                Assert.False(Ui.Get<Button>(logger, "btn_UserRight").Enabled);

            Click("btn_UserRight_Click");
            Assert.Equal("", list.Items.Cast<ListViewItem>().Single(item => item.SubItems[3].Text == "priya").SubItems[4].Text);
            list.Items.Cast<ListViewItem>().Single(item => item.SubItems[3].Text == "priya").Selected = true;
            Click("lv_Registor_DoubleClick");
            Assert.Equal("Priya", Get<TextBox>("txt_FirstName").Text);
            Get<TextBox>("txt_Password").Text = "pw43";
            Get<ComboBox>("cb_Rights").SelectedIndex = 2;
            Click("btn_REdit_Click");
            Assert.Equal("2", LogIn("priya", "pw43"));

            list.Items.Cast<ListViewItem>().Single(item => item.SubItems[3].Text == "priya").Selected = true;
            Click("btn_RDelete_Click");
            Click("btn_UserRight_Click");
            Assert.Equal(new[] { "admin" }, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text));
            // The deleted user can no longer log in, so the right stays as cleared.
            Assert.Equal("", LogIn("priya", "pw43"));
        }
    }
}
