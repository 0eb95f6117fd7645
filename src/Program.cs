using System;
using System.Windows.Forms;
using System.Reflection;

namespace MetaPlanes
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // global data: assemblies, etc, will be handy for logging and most likely other things
            Globals.Assembly = Assembly.GetExecutingAssembly();
            Globals.Version = Globals.Assembly.GetName().Version;
            // Globals must be set before MainForm exists, because its Load handler connects
            // through Globals.APIClient at once.
            Globals.APIClient = new APIClient();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Globals.MainForm = new MainForm();
            Application.Run(Globals.MainForm);

        }
    }
}
