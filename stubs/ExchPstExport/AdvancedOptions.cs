// Part of the ExchPstExport stand-in (see StandIn.cs).
using System.Drawing;
using System.Windows.Forms;

namespace ExchPstExport
{
    public static class AdvancedOptions
    {
        /// <summary>
        /// Shows the three e-mail flag options; they change only when the user clicks OK.
        /// </summary>
        public static void ShowAdvancedOptions(ref bool emailFlagNoMark, ref bool emailFlagIgnore, ref bool clearEmailFlag)
        {
            using (Form dialog = new Form())
            {
                dialog.Text = "Advanced e-mail flag options";
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.MinimizeBox = dialog.MaximizeBox = false;
                dialog.ClientSize = new Size(380, 140);
                CheckBox noMark = AddOption(dialog, "Do not mark the imported e-mails as processed", 10, emailFlagNoMark);
                CheckBox ignore = AddOption(dialog, "Import e-mails already marked as processed", 35, emailFlagIgnore);
                CheckBox clear = AddOption(dialog, "Clear the processed marks first", 60, clearEmailFlag);
                dialog.AcceptButton = ExecuteDALFunction.AddButton(dialog, "OK", 210, DialogResult.OK);
                dialog.CancelButton = ExecuteDALFunction.AddButton(dialog, "Cancel", 295, DialogResult.Cancel);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    emailFlagNoMark = noMark.Checked;
                    emailFlagIgnore = ignore.Checked;
                    clearEmailFlag = clear.Checked;
                }
            }
        }

        private static CheckBox AddOption(Form dialog, string text, int top, bool value)
        {
            CheckBox option = new CheckBox();
            option.Text = text;
            option.Checked = value;
            option.SetBounds(15, top, 350, 22);
            dialog.Controls.Add(option);
            return option;
        }
    }
}
