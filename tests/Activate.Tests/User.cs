using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Activate.Tests
{
    /// <summary>
    /// A scripted user for the program's modal forms. While Run's action shows them, a timer
    /// looks at the form on top: a message box is read into Messages and answered; any other
    /// form goes to the next step, which returns true once it has done its part. Forms lists
    /// every form shown, in order. A form still open after 40 s is closed and fails the test.
    /// </summary>
    sealed class User
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Forms = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        Queue<Func<Form, bool>> steps;
        readonly HashSet<Form> seen = new HashSet<Form>();
        bool busy, timedOut;

        public User Run(Action action, params Func<Form, bool>[] steps)
        {
            this.steps = new Queue<Func<Form, bool>>(steps);
            DateTime deadline = DateTime.Now.AddSeconds(40);
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) => Tick(deadline);
                timer.Start();
                action();
            }
            Assert.False(timedOut, "a form stayed open; forms seen: " + string.Join(", ", Forms));
            Assert.True(this.steps.Count == 0, "the user had steps left; forms seen: " + string.Join(", ", Forms));
            return this;
        }

        void Tick(DateTime deadline)
        {
            Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (top == null) return;
            if (top.GetType().Name == "MessageBoxForm")
            {
                Messages.Add((string)top.GetType().GetField("msgbox_text", Private).GetValue(top));
                top.DialogResult = Answer;
                return;
            }
            if (seen.Add(top)) Forms.Add(top.GetType().Name);
            if (DateTime.Now > deadline) { timedOut = true; top.Close(); return; }
            if (busy || steps.Count == 0) return;
            busy = true;
            // Posted, so that the dialogs a step opens run outside this tick and the timer goes on.
            top.BeginInvoke((Action)(() =>
            {
                try
                {
                    if (steps.Peek()(top)) steps.Dequeue();
                }
                finally
                {
                    busy = false;
                }
            }));
        }

        /// <summary>A step for a form of type T.</summary>
        public static Func<Form, bool> On<T>(Action<T> act) where T : Form
        {
            return f => { if (!(f is T)) return false; act((T)f); return true; };
        }

        /// <summary>A step that waits until n messages were shown, then closes the form of type T.</summary>
        public Func<Form, bool> CloseAfter<T>(int n) where T : Form
        {
            return f => { if (!(f is T) || Messages.Count < n) return false; f.Close(); return true; };
        }

        /// <summary>A step that closes the form of type T.</summary>
        public static Func<Form, bool> Close<T>() where T : Form
        {
            return On<T>(f => f.Close());
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, Private).GetValue(o);
        }

        /// <summary>Clicks a button or link of the form the way its own events run.</summary>
        public static void Click(Form f, string field)
        {
            Control c = Get<Control>(f, field);
            if (c is LinkLabel)
                typeof(LinkLabel).GetMethod("OnLinkClicked", Private).Invoke(c, new object[] { new LinkLabelLinkClickedEventArgs(((LinkLabel)c).Links[0]) });
            else
                typeof(Control).GetMethod("OnClick", Private).Invoke(c, new object[] { EventArgs.Empty });
        }

        public static void Type(Form f, params string[] fieldsAndTexts)
        {
            for (int i = 0; i < fieldsAndTexts.Length; i += 2)
                Get<TextBox>(f, fieldsAndTexts[i]).Text = fieldsAndTexts[i + 1];
        }
    }
}
