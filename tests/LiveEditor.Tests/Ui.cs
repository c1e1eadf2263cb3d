using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The forms share static state (the current user, the settings flags), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LiveEditor.Tests
{
    /// <summary>
    /// Drives the program's forms as the program does: calls their own (private) handlers, reads
    /// their fields, and answers the message boxes they show, recording each text.
    /// </summary>
    static class Ui
    {
        /// <summary>Texts of the message boxes shown since the last Answer call.</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>
        /// Called with each other modal dialog the program opens (its own forms, such as a popup),
        /// which is then closed if still open. Answer resets it to do nothing.
        /// </summary>
        public static Action<Form> OnDialog;
        private static DialogResult answer = DialogResult.OK;
        private static Timer timer;

        /// <summary>From now on every message box is recorded and closed with this answer.</summary>
        public static void Answer(DialogResult result)
        {
            Shown.Clear();
            answer = result;
            OnDialog = null;
            if (timer == null)
            {
                timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) => CloseMessageBoxes();
                timer.Start();
            }
        }

        private static void CloseMessageBoxes()
        {
            foreach (Form form in new List<Form>(EnumerateOpenForms()))
            {
                if (!form.Visible || !form.Modal)
                    continue;
                if (form.GetType().Name != "MessageBoxForm")
                {
                    OnDialog?.Invoke(form);
                    if (form.Visible)
                        form.Close();
                    continue;
                }
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Shown.Add(text == null ? form.Text : (string)text.GetValue(form));
                form.DialogResult = answer;
            }
        }

        private static IEnumerable<Form> EnumerateOpenForms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        /// <summary>Calls a method of the form (usually a private handler) and rethrows what it throws.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return info.Invoke(info.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Reads a field of the form (controls and state).</summary>
        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
