using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace armNastr.Tests
{
    /// <summary>
    /// Test helper: runs test bodies on one UI thread and answers the modal windows (message boxes
    /// and ShowDialog) that they open, in order, from a timer of that thread.
    /// </summary>
    public static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        static readonly HashSet<Form> handled = new HashSet<Form>();
        /// <summary>Texts of the message boxes and captions of the dialogs met, in order.</summary>
        public static readonly List<string> Seen = new List<string>();
        static System.Windows.Forms.Timer timer;
        static Exception answerError;

        static Ui()
        {
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    answers.Clear();
                    Seen.Clear();
                    timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += Tick;
                    timer.Start();
                    answerError = null;
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        if (answerError != null) error = answerError;
                        timer.Stop();
                        foreach (Form f in new List<Form>(OpenForms())) f.Dispose();
                        done.Set();
                    }
                });
                Assert.True(done.Wait(TimeSpan.FromMinutes(1)), "test body timed out");
            }
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>Each answer acts on the next modal window; any further one is cancelled.</summary>
        public static void Answer(params Action<Form>[] next)
        {
            foreach (Action<Form> a in next) answers.Enqueue(a);
        }

        public static readonly Action<Form> Ok = f => f.DialogResult = DialogResult.OK;
        public static readonly Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;

        static IEnumerable<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms) forms.Add(f);
            return forms;
        }

        static void Tick(object sender, EventArgs e)
        {
            foreach (Form f in OpenForms())
            {
                if (!f.Modal || !f.Visible || handled.Contains(f)) continue;
                handled.Add(f);
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                Action<Form> answer = answers.Count > 0 ? answers.Dequeue() : Cancel;
                // Run from the dialog's message loop, not from the tick, so that the dialogs the
                // answer opens are answered too.
                f.BeginInvoke((Action)(() =>
                {
                    try { answer(f); }
                    catch (Exception ex)
                    {
                        if (answerError == null) answerError = ex;
                        if (!f.IsDisposed) f.DialogResult = DialogResult.Cancel;
                    }
                }));
                return;
            }
        }

        /// <summary>Answers Mono's file dialog: types the file name and presses its Open button.</summary>
        public static Action<Form> PickFile(string path)
        {
            return f =>
            {
                foreach (Control c in All(f))
                    if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = path;
                foreach (Control c in All(f))
                    if (c is Button && c.Text.Replace("&", "") == "Open") ((Button)c).PerformClick();
            };
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c)) yield return child;
            }
        }

        /// <summary>Sets a text box of the dialog and presses its "Запомнить" button (button1).</summary>
        public static Action<Form> Text(string text, string box = "textBox1")
        {
            return f =>
            {
                Get<TextBox>(f, box).Text = text;
                Get<Button>(f, "button1").PerformClick();
            };
        }

        /// <summary>Chooses an item of the dialog's list box and presses "Запомнить" (button1).</summary>
        public static Action<Form> Choose(int index)
        {
            return f =>
            {
                Get<ListBox>(f, "listBox1").SelectedIndex = index;
                Get<Button>(f, "button1").PerformClick();
            };
        }

        /// <summary>Lets the message loop run until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition(), "condition not met in time");
        }

        /// <summary>A private field of a form, such as one of its controls.</summary>
        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>Calls an event handler of a form, as its control's event does.</summary>
        public static void Call(object o, string handler, EventArgs e = null)
        {
            MethodInfo m = o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            try { m.Invoke(o, new object[] { o, e ?? EventArgs.Empty }); }
            catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
        }
    }
}
