/*
 * Drives MainForm from the test thread. Private fields and click handlers are reached by
 * reflection. A Windows Forms synchronization context brings posted events back to this thread,
 * and a message pump waits for a condition. Calculated chains these steps: it types a start point,
 * invokes the Calculate handler, then pumps until the time slider has a positive maximum.
 * AnswerSaveDialog fills a save dialog from a timer, which ticks on the message loop the dialog
 * runs.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pendulum.Tests
{
    // reaches MainForm's widgets and handlers as a user would, and pumps its messages
    static class Gui
    {
        /// <summary>
        /// Only non-public instance members are found; for any other name GetField or GetMethod
        /// yields null and the next call throws NullReferenceException.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        /// <summary>
        /// Passes a null sender and EventArgs.Empty, as a click handler receives them; an exception
        /// thrown by the handler arrives wrapped in TargetInvocationException.
        /// </summary>
        public static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, Private).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        // a window on this thread, its events posted back here as in the program
        public static MainForm Start()
        {
            // The AsyncOperation that AsyncCalculation creates in StartCalculations captures this
            // context; without it, posts would go to thread-pool threads instead of this one.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            return new MainForm();
        }

        public static void PumpUntil(Func<bool> done)
        {
            // Gives up after 60 seconds, so the final assert fails the test instead of hanging.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                // DoEvents runs the posted callbacks, which is where AsyncCalculation.Raise fires
                // its events on this thread.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done());
        }

        // answers the next save dialog with the file name
        public static System.Windows.Forms.Timer AnswerSaveDialog(Form form, string file)
        {
            // A Windows Forms timer ticks on this thread's message loop, so it still fires while a
            // modal dialog runs its own loop.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
            answer.Interval = 100;
            answer.Tick += delegate
            {
                // Any open form other than the main window that has an accept button counts as the
                // dialog; stopping the timer first means it is answered only once.
                foreach (Form dialog in Application.OpenForms)
                    if (dialog != form && dialog.AcceptButton != null)
                    {
                        answer.Stop();
                        foreach (Control c in Descendants(dialog))
                            if (c is ComboBox)
                                c.Text = file;
                        dialog.AcceptButton.PerformClick();
                        return;
                    }
            };
            answer.Start();
            // Returned so a caller whose click may open no dialog can stop it afterwards.
            return answer;
        }

        /// <summary>
        /// Depth-first, parent before children, so controls inside nested containers are found too.
        /// </summary>
        static Control[] Descendants(Control parent)
        {
            System.Collections.ArrayList all = new System.Collections.ArrayList();
            foreach (Control c in parent.Controls)
            {
                all.Add(c);
                all.AddRange(Descendants(c));
            }
            return (Control[])all.ToArray(typeof(Control));
        }

        // types the start point and clicks Calculate, then waits for the results
        public static MainForm Calculated(string x1, string x2)
        {
            MainForm form = Start();
            Field<TextBox>(form, "wStartX1").Text = x1;
            Field<TextBox>(form, "wStartX2").Text = x2;
            Click(form, "wCalculate_Click");
            // With the default 10 s interval and 0.05 step, the maximum becomes 200 once results
            // are loaded.
            PumpUntil(() => Field<TrackBar>(form, "wTimeTrack").Maximum > 0);
            return form;
        }
    }
}
