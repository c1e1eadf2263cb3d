using System.Windows.Forms;
using Xunit;

namespace LiveEditor.Tests
{
    public class LoginTests
    {
        private static DialogResult LogIn(string user, string password)
        {
            Ui.Answer(DialogResult.OK);
            using (FrmLogin login = new FrmLogin())
            {
                Ui.Get<TextBox>(login, "txt_UserName").Text = user;
                Ui.Get<TextBox>(login, "txt_Password").Text = password;
                Ui.Call(login, "btn_OK_Click", login, System.EventArgs.Empty);
                return login.DialogResult;
            }
        }

        [Fact]
        public void Login_AUserOfTbUserMastBecomesTheCurrentUserWithItsRight()
        {
            CurUser.LoginName = "";
            CurRight.LoginRight = "";

            Assert.Equal(DialogResult.OK, LogIn("admin", "admin"));

            Assert.Equal("admin", CurUser.LoginName);
            Assert.Equal("3", CurRight.LoginRight);
            Assert.Empty(Ui.Shown);
        }

        [Fact]
        public void Login_RefusesAWrongPasswordOrAnEmptyField()
        {
            CurUser.LoginName = "";

            Assert.NotEqual(DialogResult.OK, LogIn("admin", "wrong"));
            Assert.Equal(new[] { "Invalid user name or password." }, Ui.Shown);
            Assert.NotEqual(DialogResult.OK, LogIn("admin", ""));
            Assert.Equal(new[] { "Please enter the user name and the password." }, Ui.Shown);
            Assert.NotEqual(DialogResult.OK, LogIn("", "admin"));
            Assert.Equal("", CurUser.LoginName);
        }
    }
}
