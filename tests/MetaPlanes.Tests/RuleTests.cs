/*
 * Checks the rules the jobs rest on: the outputs each plane mode computes, how Speed is measured
 * and capped, and that every automation kind keeps the dot inside the plane. It also covers the
 * error paths of loading, start-up and sending. Expected values come from number pad positions,
 * where key k puts the dot at x ((k-1) mod 3) / 2 and y ((k-1) div 3) / 2. The server log is
 * cleared between cases, so each list holds only that case's sends.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MetaPlanes.Controls;
using Xunit;

namespace MetaPlanes.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Same none entry as in JobTests.
        /// </summary>
        static readonly string NONE = "--- none ---";

        [Fact]
        public void EachMode_ComputesAndSendsOnlyItsOwnOutputs()
        {
            using (App app = new App())
            {
                // Sphere: Center from the distance to the middle, Angle around it
                Inspector sphere = app.Inspector(0);
                // NumPad6 puts the dot at (1, 0.5), so Angle sends 0.5 and Center 0.29; NumPad8 at
                // (0.5, 1) sends Angle 0.75.
                App.Pick(sphere, "Center", "Pitch");
                App.Pick(sphere, "Angle", "Volume");
                App.NumPad(app.Plane(0), Keys.NumPad6);
                Assert.True(app.WaitSent(App.Value("Volume", 0.5f)));
                Assert.Contains(App.Value("Pitch", 0.29f), app.Sent);
                App.NumPad(app.Plane(0), Keys.NumPad8);
                Assert.True(app.WaitSent(App.Value("Volume", 0.75f)));

                // VerticalLine: Center from x alone; Angle is not one of its outputs
                App.Click(App.InspectorButton(sphere, "VerticalLine"));
                // Clearing the log lets the exact list be checked: NumPad6 (x 1) gives Center 0
                // and NumPad2 (x 0.5) gives 1, with no Volume since Angle is not sent in this
                // mode.
                app.Server.Clear();
                App.NumPad(app.Plane(0), Keys.NumPad6);
                App.NumPad(app.Plane(0), Keys.NumPad2);
                Assert.True(app.WaitSent(App.Value("Pitch", 1f)));
                Assert.Equal(new[] { App.Value("Pitch", 0f), App.Value("Pitch", 1f) }, app.Sent);

                // Corner: Top Right is 1 in its corner, 0 in the opposite one
                Inspector corner = app.Inspector(2);
                // Plane 2's Top Right output reads 1 at NumPad9 (1, 1), 0.65 at NumPad6 (1, 0.5)
                // and 0 at NumPad1 (0, 0); the pump waits for exactly three sends.
                App.Pick(corner, "Top Right", "Cutoff");
                app.Server.Clear();
                foreach (Keys key in new[] { Keys.NumPad9, Keys.NumPad6, Keys.NumPad1 })
                    App.NumPad(app.Plane(2), key);
                Assert.True(App.Pump(3000, () => app.Sent.Count == 3));
                Assert.Equal(new[] { App.Value("Cutoff", 1f), App.Value("Cutoff", 0.65f), App.Value("Cutoff", 0f) }, app.Sent);

                // Mixer: the four corners at once
                Inspector mixer = app.Inspector(3);
                // At NumPad1 (0, 0), the bottom left corner, Bottom Left gives 1, Top Right 0 and
                // Top Left 0.29; Bottom Right is unmapped, so there are three sends.
                App.Pick(mixer, "Top Left", "Pitch");
                App.Pick(mixer, "Top Right", "Volume");
                App.Pick(mixer, "Bottom Left", "Cutoff");
                app.Server.Clear();
                App.NumPad(app.Plane(3), Keys.NumPad1);
                Assert.True(App.Pump(3000, () => app.Sent.Count == 3));
                Assert.Equal(new[] { App.Value("Pitch", 0.29f), App.Value("Volume", 0f), App.Value("Cutoff", 1f) }, app.Sent);
            }
        }

        [Fact]
        public void Speed_IsMeasuredFromThePressAndCapped()
        {
            using (App app = new App())
            {
                Plane plane = app.Plane(1);
                App.Pick(app.Inspector(1), "Speed", "Pitch");
                App.Pick(app.Inspector(1), "Pos X", "Volume");

                // The press at x 160 sends Volume 0.5. A 16 pixel move gives Volume 0.55 and Speed
                // 0.15, measured from the press. The jump to x 400 clamps Volume to 1 and caps
                // Speed at 1.
                App.Mouse(plane, "OnMouseDown", 160, 150);
                App.Mouse(plane, "OnMouseMove", 176, 150);
                App.Mouse(plane, "OnMouseMove", 400, 150);
                App.Mouse(plane, "OnMouseUp", 400, 150);

                Assert.True(app.WaitSent("stop"));
                Assert.Equal(new[] { App.Value("Volume", 0.5f), "play", App.Value("Volume", 0.55f), App.Value("Pitch", 0.15f),
                    App.Value("Volume", 1f), App.Value("Pitch", 1f), "stop" }, app.Sent);
            }
        }

        [Fact]
        public void Automation_StaysInsideThePlaneForEveryKind()
        {
            using (App app = new App())
            {
                Inspector inspector = app.Inspector(0);
                App.Click(App.InspectorButton(inspector, "PLANE_AUTOMATION"));
                // Every slider is pushed to its full width, the largest setting for each.
                foreach (MPHSlider slider in inspector.Controls.OfType<MPHSlider>())
                {
                    App.Mouse(slider, "OnMouseDown", slider.Width, 5);
                    App.Mouse(slider, "OnMouseUp", slider.Width, 5);
                }

                // Skip(1) leaves out the first enum value; every other kind is picked through its
                // button and started.
                foreach (Plane.PlaneAuto kind in Enum.GetValues(typeof(Plane.PlaneAuto)).Cast<Plane.PlaneAuto>().Skip(1))
                {
                    App.Click(App.InspectorButton(inspector, kind.ToString()));
                    app.Plane(0).StartAutomation();
                    // Time steps from 0 down past -20 by 0.37, giving 55 updates, and the dot is
                    // checked against 0..1 on both axes after each one.
                    for (double time = 0; time > -20; time -= 0.37)
                    {
                        app.Plane(0).UpdateAutomation(time);
                        Assert.InRange(app.Plane(0).DotPosition.X, 0f, 1f);
                        Assert.InRange(app.Plane(0).DotPosition.Y, 0f, 1f);
                    }
                }
            }
        }

        [Fact]
        public void Load_RejectsForeignAndNewerFilesAndDropsNamesNotOffered()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mpf");
            using (App app = new App())
            {
                MPButton load = app.Button("m_btnLoad");
                // A root other than MetaPlanes is refused with a dialog saying the file is not a
                // MetaPlanes file.
                File.WriteAllText(path, "<Other/>");
                app.AnswerFile(path);
                app.AnswerMessage("OK");
                App.Click(load);
                Assert.Equal("Unable to open the file", app.Seen.Text);
                Assert.Contains("is not a MetaPlanes file", App.Field<string>(app.Seen, "m_message"));

                // A ToolVersion above the running assembly's is refused as coming from a more
                // recent version.
                File.WriteAllText(path, "<MetaPlanes ToolVersion=\"99.0.0.0\"/>");
                app.AnswerFile(path);
                app.AnswerMessage("OK");
                App.Click(load);
                Assert.Contains("more recent version", App.Field<string>(app.Seen, "m_message"));

                // The saved file maps Pos Y to Pitch. After F5 leaves only Volume, loading meets a
                // name no longer offered, shows MetaParameters not found and leaves Pos Y at none.
                // Pos X, mapped only after the save, takes the file's none.
                App.Pick(app.Inspector(1), "Pos Y", "Pitch");
                File.Delete(path);
                app.AnswerFile(path);
                App.Click(app.Button("m_btnSave"));
                app.Server.Names = new System.Collections.Generic.List<string> { "Volume" };
                app.Key(Keys.F5);
                App.Pick(app.Inspector(1), "Pos X", "Volume");
                app.AnswerFile(path);
                app.AnswerMessage("OK");
                App.Click(load);
                File.Delete(path);

                Assert.Equal("MetaParameters not found", app.Seen.Text);
                Assert.Equal(NONE, app.Inspector(1).Mappings["Pos Y"]);
                Assert.Equal(NONE, app.Inspector(1).Mappings["Pos X"]);
            }
        }

        [Fact]
        public void Start_WithoutServer_ShowsTheApiSettingsAndEnds()
        {
            // With the server stopped, Main shows a message box with the API port and delimiter
            // and returns with the form disposed and Planes unset; finally restarts the server for
            // the tests that follow.
            ApiServer.Server server = App.StartServer();
            server.Stop();
            string message = null;
            try
            {
                App.WhenOpen(f => f.GetType().Name == "MessageBoxForm", box =>
                {
                    // The box text is read from its private field, then the box is closed so Main
                    // can go on.
                    message = App.Field<string>(box, "msgbox_text");
                    box.Close();
                });
                Globals.MainForm = null;
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            }
            finally
            {
                server.Start();
            }

            Assert.Contains("Port: 28542", message);
            Assert.Contains("Delimiter: 13", message);
            Assert.Null(Globals.MainForm.Planes);
            Assert.True(Globals.MainForm.IsDisposed);
        }

        [Fact]
        public void SendFailure_EndsInTheErrorDialog()
        {
            using (App app = new App())
            {
                App.Pick(app.Inspector(0), "Pos X", "Pitch");
                // With the client disconnected, the send from NumPad5 ends in the error dialog.
                Globals.APIClient.Disconnect();
                app.AnswerMessage("OK");
                App.NumPad(app.Plane(0), Keys.NumPad5);
                Assert.Equal("Unable to send message to GameSynth", app.Seen.Text);
                // closing sends stop, which fails the same way
                app.AnswerMessage("OK");
            }
        }
    }
}
