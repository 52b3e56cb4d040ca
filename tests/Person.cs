using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OBMEVAN.Tests
{
    /// <summary>
    /// Works the windows a modal loop shows, as a person at the screen would: each step waits for
    /// an open window whose type name contains its text, then acts on it.
    /// </summary>
    public class Person
    {
        private readonly Queue<KeyValuePair<string, Action<Form>>> steps = new Queue<KeyValuePair<string, Action<Form>>>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public Person()
        {
            timer.Tick += (s, e) => Look();
            timer.Start();
        }

        public Person Then(string windowType, Action<Form> act)
        {
            steps.Enqueue(new KeyValuePair<string, Action<Form>>(windowType, act));
            return this;
        }

        /// <summary>The warning box: closed as a person closes it.</summary>
        public Person ClosesWarning()
        {
            return Then("MessageBox", f => f.Close());
        }

        public bool Done
        {
            get { return steps.Count == 0; }
        }

        public static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        public static void Click(Form form, string name)
        {
            ((IButtonControl)Find(form, name)).PerformClick();
        }

        private void Look()
        {
            if (steps.Count == 0)
            {
                timer.Stop();
                return;
            }
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible && form.GetType().Name.Contains(steps.Peek().Key))
                {
                    Action<Form> act = steps.Dequeue().Value;
                    form.BeginInvoke(act, form);
                    return;
                }
            }
        }
    }
}
