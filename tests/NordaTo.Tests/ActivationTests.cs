/*
 * Tests drive FormActivate inside the test process. Each one fills the dialog's fields through
 * ShownDialog, clicks buttons or raises control events, and uses Start.WithForms to close every
 * message box and collect its text. They check that Main without arguments shows the dialog and
 * Later hides it, that Activate Now names the one bad field, how the name box treats placeholders
 * and digits, and that a refused key saves nothing.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NordaTo.Tests
{
    public class ActivationTests
    {
        /// <summary>
        /// Controls.Find searches child controls too, so boxes inside containers are found by name.
        /// country is an index into cmbCountry, and the rows below use 0 for the case the dialog
        /// reports as no country chosen.
        /// </summary>
        static FormActivate ShownDialog(string name, string mail, int country, string key)
        {
            var dialog = new FormActivate();
            dialog.Show();
            dialog.Controls.Find("txtbName", true)[0].Text = name;
            dialog.Controls.Find("txtbMail", true)[0].Text = mail;
            dialog.cmbCountry.SelectedIndex = country;
            dialog.Controls.Find("txtbSerial", true)[0].Text = key;
            return dialog;
        }

        /// <summary>
        /// Invokes a protected Control handler such as OnClick, OnKeyPress or OnLeave by
        /// reflection, so the dialog's event handlers run without real mouse or keyboard input.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void StartWithoutArgumentShowsTheDialogAndActivateLaterEndsIt()
        {
            FormActivate shown = null;
            // shown is overwritten for every form the timer visits, so the asserts below hold only
            // when the FormActivate is the last form seen. Later is clicked only while the dialog
            // is visible.
            Start.WithForms(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] }), form =>
            {
                shown = form as FormActivate;
                if (shown != null && shown.Visible)
                    shown.btnLater.PerformClick();
            });

            Assert.NotNull(shown);
            Assert.Equal("Product Activation", shown.Text);
            Assert.False(shown.Visible);
        }

        [Theory]
        [InlineData("", "john@example.com", 3, "KEY-1", "Please Enter Your Customer Name")]
        [InlineData("John Smith", "john@example.com", 3, "Activation Key", "Please Enter Your Serial Key")]
        [InlineData("John Smith", "john@example.com", 0, "KEY-1", "Please Select Your Country")]
        [InlineData("John Smith", "Email Id", 3, "KEY-1", "Please Enter Your Email Address")]
        [InlineData("John Smith", "john at example", 3, "KEY-1", "Please Enter a Valid Email Address")]
        public void ActivateNowChecksEachField(string name, string mail, int country, string key, string expected)
        {
            FormActivate dialog = ShownDialog(name, mail, country, key);
            var messages = Start.WithForms(() => dialog.btnActNow.PerformClick());
            dialog.Close();

            Assert.Equal(new[] { expected }, messages);
        }

        [Fact]
        public void NameTakesLettersOnlyAndPlaceholdersComeAndGo()
        {
            FormActivate dialog = ShownDialog("Customer Name", "Email Id", 0, "Activation Key");
            Control name = dialog.Controls.Find("txtbName", true)[0];
            var digit = new KeyPressEventArgs('7');
            var letter = new KeyPressEventArgs('J');

            var messages = Start.WithForms(() =>
            {
                Raise(name, "OnClick", EventArgs.Empty);
                Assert.Equal("", name.Text);
                // Raising OnKeyPress runs the handler but inserts no character, so the text stays
                // empty and leaving the box puts the placeholder back. The digit is refused with
                // Handled set, and the letter is let through.
                Raise(name, "OnKeyPress", digit);
                Raise(name, "OnKeyPress", letter);
                Raise(name, "OnLeave", EventArgs.Empty);
            });
            dialog.Close();

            Assert.Equal(new[] { "Only Letter are allowed" }, messages);
            Assert.True(digit.Handled);
            Assert.False(letter.Handled);
            Assert.Equal("Customer Name", name.Text);
        }

        [Fact]
        public void TheActivationServiceRefusesAndNothingIsSaved()
        {
            Process server;
            string address = Start.LicenceServer(out server);
            try
            {
                globalVarIGN.selectData = address + "select?query=";
                globalVarIGN.updateData = address + "update?query=";
                globalVarIGN.insertData = address + "insert?query=";
                FormActivate dialog = ShownDialog("John Smith", "john@example.com", 3, "ABCD-1234");
                var messages = Start.WithForms(() => dialog.btnActNow.PerformClick());
                dialog.Close();
                // The service is killed before its output is read, because ReadToEnd waits for the
                // stream to close. Its log must then show the query for the typed key.
                server.Kill();

                Assert.Equal(new[] { "Please Enter a Valid Serial Key" }, messages);
                Assert.Contains("WHERE serial_key = 'ABCD-1234'", server.StandardOutput.ReadToEnd());
                // Both the saved setting and the static flag must still be false.
                Assert.False(Properties.Settings.Default.productActivated);
                Assert.False(globalVarIGN.productActivated);
            }
            finally
            {
                // Reached when the test failed before the service was killed above.
                if (!server.HasExited) server.Kill();
            }
        }
    }
}
