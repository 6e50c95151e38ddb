using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MArcImportExport.Tests
{
    /// <summary>
    /// Runs test bodies on one Windows Forms thread, as the program runs its window, and answers
    /// the modal dialogs they open.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        private static readonly List<System.Windows.Forms.Timer> Timers = new List<System.Windows.Forms.Timer>();
        private static Thread thread;
        private static SynchronizationContext context;

        public static void Run(Action body)
        {
            lock (Work)
            {
                if (thread == null)
                {
                    // The wizards save the user's choices in the application-data folder, which
                    // Mono takes from XDG_CONFIG_HOME: the test run keeps its own.
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Host.NewFolder());
                    thread = new Thread(Loop) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                }
            }
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        foreach (System.Windows.Forms.Timer timer in Timers)
                        {
                            timer.Dispose();
                        }
                        Timers.Clear();
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        {
                            form.Dispose();
                        }
                        // Mono's finalizers free native drawing objects: they run here, while the
                        // Windows Forms thread draws nothing.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromSeconds(90)))
                {
                    // A modal dialog nobody answered: closing it lets the body end.
                    context.Post(state =>
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                        {
                            form.Close();
                        }
                    }, null);
                    done.Wait(TimeSpan.FromSeconds(30));
                    throw new TimeoutException("The test body did not end: " + error);
                }
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private static void Loop()
        {
            context = new WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);
            while (true)
            {
                Action action;
                if (Work.TryTake(out action, 20))
                {
                    action();
                }
                else
                {
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Pumps messages until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    throw new TimeoutException("The condition did not come true.");
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pumps messages for a while.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            WaitFor(() => watch.ElapsedMilliseconds >= milliseconds);
        }

        /// <summary>
        /// Answers the next modal form that matches when it opens: runs answer on it once.
        /// </summary>
        public static void WhenShown(Func<Form, bool> match, Action<Form> answer, Func<bool> ready = null)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            Timers.Add(timer);
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Modal && match(form));
                if (dialog != null && (ready == null || ready()))
                {
                    timer.Stop();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Clicks the button with that text on the next modal form that shows one, and returns a
        /// getter of the form's text.
        /// </summary>
        public static Func<string> ClickWhenShown(string buttonText, Func<bool> ready = null)
        {
            string shownText = null;
            WhenShown(form => Find<Button>(form).Any(button => button.Text.Replace("&", "") == buttonText), form =>
            {
                // A message box draws its text: it is read from the form's fields.
                shownText = string.Join("|", Find<Control>(form).Select(control => control.Text)
                    .Concat(form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(form)))
                    .Where(text => !string.IsNullOrEmpty(text)));
                Find<Button>(form).First(button => button.Text.Replace("&", "") == buttonText).PerformClick();
            }, ready);
            return () => shownText;
        }

        /// <summary>
        /// Picks the file in the next file dialog.
        /// </summary>
        public static void ChooseFile(string path)
        {
            WhenShown(form => form.GetType().Name == "DialogForm", form =>
            {
                Find<ComboBox>(form).First(combo => combo.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Find<Button>(form).First(button => button.Text == "Open").PerformClick();
            });
        }

        /// <summary>
        /// Runs action while the Ctrl key is held down on the form (with xdotool).
        /// </summary>
        public static void HoldCtrl(Form form, Action action)
        {
            Point center = form.PointToScreen(new Point(form.ClientSize.Width / 2, form.ClientSize.Height / 2));
            Process.Start("xdotool", string.Format("mousemove {0} {1} keydown ctrl", center.X, center.Y)).WaitForExit();
            try
            {
                WaitFor(() => Control.ModifierKeys == Keys.Control);
                action();
            }
            finally
            {
                Process.Start("xdotool", "keyup ctrl").WaitForExit();
                WaitFor(() => Control.ModifierKeys == Keys.None);
            }
        }

        public static T Get<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Control root, string name)
        {
            Get<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Clicks a link label as the user does.
        /// </summary>
        public static void ClickLink(Control root, string name)
        {
            LinkLabel link = Get<LinkLabel>(root, name);
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        public static System.Collections.Generic.IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T grandChild in Find<T>(child))
                {
                    yield return grandChild;
                }
            }
        }

    }
}
