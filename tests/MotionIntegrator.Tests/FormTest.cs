using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MotionIntegrator.Tests
{
    /// <summary>
    /// Runs each test in a temporary folder (Settings.xml is read from the current one),
    /// closes the modal dialogs that the test's own calls open, keeping their texts,
    /// and reaches MainForm's private members the way its handlers do.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        protected readonly List<string> DialogTexts = new List<string>();
        readonly string oldFolder = Environment.CurrentDirectory;
        readonly Timer closer = new Timer { Interval = 100 };

        protected FormTest()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            closer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    DialogTexts.Add(AllText(form));
                    form.Close();
                }
            };
            closer.Start();
        }

        // A message box draws its text itself: that is kept in the box's own string fields.
        static string AllText(Control control)
        {
            var own = control.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(control));
            return control.Text + "\n" + string.Join("\n", own.Concat(control.Controls.Cast<Control>().Select(AllText)));
        }

        protected static object Call(object target, string method, params object[] args)
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            return target.GetType().GetMethods(flags)
                .Single(m => m.Name == method && m.GetParameters().Length == args.Length)
                .Invoke(target, args);
        }

        protected static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public void Dispose()
        {
            closer.Dispose();
            Environment.CurrentDirectory = oldFolder;
            Directory.Delete(Folder, true);
        }
    }
}
