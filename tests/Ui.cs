using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using WindowsApplication1;

namespace Tests
{
    /// <summary>
    /// Runs each test on one window thread, answers the modal windows the program opens (a planned
    /// answer, else Yes/OK) and records their texts, and reaches the form's private members.
    /// </summary>
    public static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public static readonly List<string> Shown = new List<string>();
        public static readonly Queue<Action<Form>> Plan = new Queue<Action<Form>>();
        static readonly HashSet<Form> handled = new HashSet<Form>();
        public static string Dir;

        static Ui()
        {
            Thread t = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        public static void Run(Action test)
        {
            Exception err = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                Shown.Clear();
                Plan.Clear();
                Dir = Path.Combine(Path.GetTempPath(), "mpin-test-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Dir);
                Environment.CurrentDirectory = Dir;
                Environment.SetEnvironmentVariable("MPPP_PRIJAVI", Path.Combine(Dir, "prijavi"));
                // a test may store parameters; the next one starts from the shipped file
                string parametri = Path.Combine(Application.StartupPath, "parametri.xml");
                string pred = File.ReadAllText(parametri);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 50;
                timer.Tick += Answer;
                timer.Start();
                try { test(); }
                catch (Exception e) { err = e; }
                finally
                {
                    timer.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
                    // libgdiplus is not safe across threads: the test's fonts and brushes are freed
                    // here, while this thread waits, not by the finalizer during the next test
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    File.WriteAllText(parametri, pred);
                    done.Set();
                }
            });
            done.Wait();
            if (err != null) ExceptionDispatchInfo.Capture(err).Throw();
        }

        static void Answer(object sender, EventArgs e)
        {
            handled.RemoveWhere(f => !f.Visible); // Mono shows the same file dialog window again
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                if (f.Modal && f.Visible && handled.Add(f))
                {
                    Shown.Add(Texts(f));
                    Action<Form> answer = Plan.Count > 0 ? Plan.Dequeue() : w => Click(w, "Yes", "OK");
                    // posted, so that a window the answer opens is answered by a later tick
                    f.BeginInvoke(answer, f);
                }
        }

        /// <summary>
        /// The texts of a window and its controls, and the string fields of its own class: Mono's
        /// message box draws its message rather than holding it in a control.
        /// </summary>
        public static string Texts(Control c)
        {
            return c.Text + "\n" + string.Join("\n", c.Controls.Cast<Control>().Select(Texts))
                + string.Join("\n", c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(c)));
        }

        /// <summary>
        /// Clicks the first button whose text holds one of the words, else closes the window with it.
        /// </summary>
        public static void Click(Form f, params string[] words)
        {
            foreach (string w in words)
            {
                Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "").Contains(w));
                if (b != null) { b.PerformClick(); return; }
            }
            f.DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), words[0]);
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        /// <summary>
        /// Answers Mono's file dialog: types the path as the file name and clicks Open.
        /// </summary>
        public static Action<Form> ChooseFile(string path)
        {
            return f =>
            {
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                Click(f, "Open");
            };
        }

        public static string Last => Shown.Count > 0 ? Shown[Shown.Count - 1] : "";

        public static Form1 Start()
        {
            Form1 f = new Form1();
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// The table of part 3 that the grid shows.
        /// </summary>
        public static System.Data.DataTable Grid(Form1 f)
        {
            return Get<System.Data.DataSet>(f, "myDataSet").Tables["DetailsTable"];
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>
        /// A handler of the form, called as its control calls it.
        /// </summary>
        public static void Handler(object o, string name)
        {
            Call(o, name, o, EventArgs.Empty);
        }

        public static string Sample(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "samples", name);
        }
    }
}
