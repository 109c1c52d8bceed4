/*
 * Renders and drives the web server controls and the AntiXSS encoder in memory, with no page or
 * request, and asserts the output the pages depend on. Each test builds a fresh control, sets its
 * properties and checks either those properties or the markup returned by the shared Render
 * helper.
 */
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Web.ServerControls;
using NUnit.Framework;

namespace Branonor.ElsaLix.Tests
{
    /// <summary>
    /// Rules of the server controls that the pages rely on
    /// </summary>
    [TestFixture]
    public class ServerControlsTests
    {
        /// <summary>
        /// Produces a control's markup as a string by rendering it into an HtmlTextWriter wrapped
        /// over a StringWriter.
        /// </summary>
        private static string Render(Control control)
        {
            using (StringWriter stringWriter = new StringWriter())
            {
                using (HtmlTextWriter writer = new HtmlTextWriter(stringWriter))
                {
                    control.RenderControl(writer);
                }
                // Read only after the inner using has disposed the HtmlTextWriter, so anything it
                // buffered has reached the StringWriter; ToString still works on a closed
                // StringWriter.
                return stringWriter.ToString();
            }
        }

        [Test]
        public void CheckBoxYnEx_MapsCheckedToYAndN()
        {
            CheckBoxYnEx checkBox = new CheckBoxYnEx();
            // An unchecked box reads as N by default; lowercase y is accepted but read back as Y,
            // and null falls back to unchecked.
            Assert.AreEqual("N", checkBox.Value);
            checkBox.Value = "y";
            Assert.IsTrue(checkBox.Checked);
            Assert.AreEqual("Y", checkBox.Value);
            checkBox.Value = null;
            Assert.IsFalse(checkBox.Checked);
            checkBox.Checked = true;
            Assert.AreEqual("Y", checkBox.Value);
        }

        [Test]
        public void MessageBox_RendersItsTextStyledByType_AndNothingWithoutText()
        {
            MessageBox messageBox = new MessageBox();
            // With no Text the control renders nothing at all, not an empty container.
            Assert.AreEqual("", Render(messageBox));

            messageBox.Text = "Saved";
            messageBox.Type = MessageBox.MessageType.Information;
            string information = Render(messageBox);
            StringAssert.Contains("alert-info", information);
            StringAssert.Contains("Saved", information);

            messageBox.Text = "Failed";
            messageBox.Type = MessageBox.MessageType.Error;
            string error = Render(messageBox);
            StringAssert.Contains("alert-danger", error);
            // The same instance is reused, so switching Type must replace the info class rather
            // than add to it.
            StringAssert.DoesNotContain("alert-info", error);
        }

        [Test]
        public void DropDownListEx_PutsTheNoValueItemFirstWhenBound()
        {
            DropDownListEx list = new DropDownListEx();
            list.NoValueItem = true;
            list.NoValueItemText = "-- Any --";
            list.DataSource = new string[] { "1", "2" };
            list.DataBind();
            // Two bound items plus the no-value item, which keeps an empty value at index 0 after
            // DataBind.
            Assert.AreEqual(3, list.Items.Count);
            Assert.AreEqual("", list.Items[0].Value);
            Assert.AreEqual("-- Any --", list.Items[0].Text);
            Assert.AreEqual("1", list.Items[1].Value);
        }

        [Test]
        public void AntiXssEncoder_EncodesMarkupAndGivesEmptyForNull()
        {
            Assert.AreEqual("&lt;b&gt;O&#39;Neil &amp; co&lt;/b&gt;", Microsoft.Security.Application.Encoder.HtmlEncode("<b>O'Neil & co</b>"));
            Assert.AreEqual("", Microsoft.Security.Application.Encoder.HtmlEncode(null));
        }
    }
}
