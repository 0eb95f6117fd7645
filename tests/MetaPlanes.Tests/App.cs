using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MetaPlanes;
using MetaPlanes.Controls;
using Xunit;

// the stand-in server's port is fixed, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MetaPlanes.Tests
{
    /// <summary>
    /// The program set up as Program.Main does, against the stand-in server, and the user's
    /// actions raised on its real controls.
    /// </summary>
    public class App : IDisposable
    {
        public static readonly string[] NAMES = { "Pitch", "Volume", "Cutoff" };
        static ApiServer.Server s_server;

        public ApiServer.Server Server { get { return s_server; } }
        public MainForm Form { get; private set; }

        public App()
        {
            StartServer();
            Globals.Assembly = typeof(MainForm).Assembly;
            Globals.Version = Globals.Assembly.GetName().Version;
            Globals.APIClient = new APIClient();
            Globals.IsClosing = false;
            Form = new MainForm();
            Globals.MainForm = Form;
            Form.Show();
            Pump(100);
            s_server.Clear();
        }

        public static ApiServer.Server StartServer()
        {
            if (s_server == null)
            {
                s_server = new ApiServer.Server(NAMES);
                s_server.Start();
            }
            s_server.Names = new List<string>(NAMES);
            s_server.Clear();
            return s_server;
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Form.Close();
            Form.Dispose();
        }

        #region Program

        public Plane Plane(int index) { return Form.Planes[index]; }
        public Inspector Inspector(int index) { return Form.Inspectors[index]; }

        public MPButton Button(string field) { return Field<MPButton>(Form, field); }

        public static T Field<T>(object target, string name)
        {
            Type type = target.GetType();
            FieldInfo field = null;
            for (; field == null && type != null; type = type.BaseType)
                field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)field.GetValue(target);
        }

        public List<string> Sent
        {
            get { return Server.Received; }
        }

        public static string Value(string name, float value)
        {
            return "set_metavalue BY_NAME \"" + name + "\" " + value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Processes the window's messages until the condition holds or the time runs out.
        /// </summary>
        public static bool Pump(int milliseconds, Func<bool> until = null)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (until != null && until())
                    return true;
                System.Threading.Thread.Sleep(5);
            }
            return until == null || until();
        }

        public bool WaitSent(string command)
        {
            return Pump(3000, () => Sent.Contains(command));
        }

        #endregion

        #region User actions

        public static object Raise(Control control, string method, EventArgs e)
        {
            try
            {
                return control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        public static void Mouse(Control control, string method, int x, int y)
        {
            Raise(control, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static void Click(Control control)
        {
            Mouse(control, "OnMouseDown", control.Width / 2, control.Height / 2);
            Mouse(control, "OnMouseUp", control.Width / 2, control.Height / 2);
        }

        public void Key(Keys keys)
        {
            Raise(Form, "OnKeyDown", new KeyEventArgs(keys));
        }

        public static bool NumPad(Plane plane, Keys keys)
        {
            MethodInfo method = typeof(Plane).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
            return (bool)method.Invoke(plane, new object[] { new Message(), keys });
        }

        public static MPComboBox Combo(Inspector inspector, string output)
        {
            return inspector.Controls.OfType<MPComboBox>().First(c => c.Name == output);
        }

        /// <summary>
        /// Opens the output's combo box and picks the name from its list.
        /// </summary>
        public static void Pick(Inspector inspector, string output, string name)
        {
            MPComboBox combo = Combo(inspector, output);
            Mouse(combo, "OnMouseDown", 5, 5);
            ContextMenuStrip list = Field<ContextMenuStrip>(combo, "m_dropDown");
            list.Items.Cast<ToolStripItem>().First(i => i.Text == name).PerformClick();
            list.Close();
        }

        public static MPButton InspectorButton(Inspector inspector, string name)
        {
            return inspector.Controls.OfType<MPButton>().First(b => b.Name == name || b.PictureName == name);
        }

        /// <summary>
        /// Answers the next modal form that matches from a timer started before the action, the
        /// way a user would; the form seen is kept in Seen.
        /// </summary>
        public Form Seen;

        public void Answer(Func<Form, bool> match, Action<Form> answer)
        {
            WhenOpen(match, form => { Seen = form; answer(form); });
        }

        /// <summary>
        /// Acts once on the first visible form that matches, from a timer that runs inside any
        /// modal loop on this thread; stop the timer returned if the form may never come.
        /// </summary>
        public static Timer WhenOpen(Func<Form, bool> match, Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }

        public void AnswerMessage(string button)
        {
            Answer(f => f is MessageForm, f => Click(f.Controls.OfType<MPButton>().First(b => b.Name == button)));
        }

        /// <summary>
        /// Types the path into Mono's file dialog and presses its Open or Save button.
        /// </summary>
        public void AnswerFile(string path)
        {
            Answer(f => f.GetType().Name == "DialogForm", f =>
            {
                f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("*")).Text = path;
                f.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            });
        }

        #endregion
    }
}
