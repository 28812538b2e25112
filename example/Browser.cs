/*
 * Implements both browser interfaces with one shared modal prompt of two labelled text boxes:
 * GetOidInfo edits an OidInfo's OID and syntax, and GetWmiQuery edits a WmiQuery's namespace and
 * query. Prompt writes back through its ref parameters only when the dialog closes with OK. A
 * cancelled prompt therefore leaves the caller's object as it was, and the method returns false.
 */
using System.Drawing;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.SNMP;
using Sysavik.NetViewer.Plugins.WMI;

namespace Example
{
    /// <summary>
    /// Stand-in for the host's MIB and WMI browsers, which are not rebuilt here: a small prompt
    /// where the OID and syntax, or the namespace and query, are typed.
    /// </summary>
    public class Browser : IMibBrowser, IWmiBrowser
    {
        public bool GetOidInfo(Form ownerForm, OidInfo oidInfo)
        {
            // These are copied into locals because Prompt takes ref arguments, which properties
            // cannot supply. They are written back only when the prompt succeeds.
            string oid = oidInfo.OID, syntax = oidInfo.Syntax;
            if (!Prompt(ownerForm, "OID:", ref oid, "Syntax:", ref syntax))
            {
                return false;
            }
            oidInfo.OID = oid;
            oidInfo.Syntax = syntax;
            return true;
        }

        public bool GetWmiQuery(Form ownerForm, WmiQuery wmiQuery)
        {
            // Namespace and Query are passed by ref directly, so they must be fields. On cancel,
            // Prompt leaves them untouched.
            return Prompt(ownerForm, "Namespace:", ref wmiQuery.Namespace, "Query:", ref wmiQuery.Query);
        }

        private static bool Prompt(Form owner, string label1, ref string value1, string label2, ref string value2)
        {
            using (var form = new Form { Text = "Browse", ClientSize = new Size(400, 100), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                var box1 = new TextBox { Text = value1, Location = new Point(90, 8), Width = 300 };
                var box2 = new TextBox { Text = value2, Location = new Point(90, 36), Width = 300 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(230, 68) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(315, 68) };
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = label1, Location = new Point(8, 11), AutoSize = true }, box1,
                    new Label { Text = label2, Location = new Point(8, 39), AutoSize = true }, box2, ok, cancel
                });
                // Enter presses OK and Escape presses Cancel. Each button's DialogResult closes
                // the form and becomes the ShowDialog result.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // Closing the window also gives Cancel, so it is handled the same as the Cancel
                // button.
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                // The text is read here because the using block disposes the form and its text
                // boxes right after.
                value1 = box1.Text;
                value2 = box2.Text;
                return true;
            }
        }
    }
}
