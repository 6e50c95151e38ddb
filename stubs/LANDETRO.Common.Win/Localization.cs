// Stand-in for the maker's localisation library, which can't be had here: only the members the
// program calls. MessageBox hands on to Windows Forms' MessageBox; LocalizationProvider applies
// right-to-left layout to the forms it is given when the culture asks for it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace LANDETRO.Common.Win.Localization
{
    public static class MessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Callers on worker threads hand in a control of the UI thread; the box is shown there.
            Control control = owner as Control;
            if (control != null && control.InvokeRequired)
            {
                return (DialogResult)control.Invoke(new System.Func<DialogResult>(() => Show(owner, text, caption, buttons, icon)));
            }
            MessageBoxOptions options = 0;
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                options = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
            }
            return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, options);
        }
    }

    public class LocalizationProvider : Component
    {
        private readonly List<Form> forms = new List<Form>();

        public LocalizationProvider(IContainer container)
        {
            container.Add(this);
        }

        public bool ApplyRightToLeft { get; set; }

        public bool ApplyRightToLeftLayout { get; set; }

        public void AddForm(Form form)
        {
            forms.Add(form);
        }

        /// <summary>
        /// Lays the registered forms out for the culture's reading direction. An empty or unknown
        /// culture name means the current UI culture.
        /// </summary>
        public void ApplyCulture(string productCode, string cultureName)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                if (!string.IsNullOrEmpty(cultureName))
                {
                    culture = CultureInfo.GetCultureInfo(cultureName);
                }
            }
            catch (CultureNotFoundException)
            {
            }
            bool rightToLeft = culture.TextInfo.IsRightToLeft;
            foreach (Form form in forms)
            {
                if (ApplyRightToLeft)
                {
                    form.RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No;
                }
                if (ApplyRightToLeftLayout)
                {
                    form.RightToLeftLayout = rightToLeft;
                }
            }
        }
    }
}
