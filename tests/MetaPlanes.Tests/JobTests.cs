/*
 * Exercises the MetaPlanes window end to end, with one xUnit fact per job. Each fact drives the
 * planes, inspectors, buttons and keys through the App helper, then checks the commands in Sent,
 * or in Received on the ApiServer.Server. Most facts open an App in a using block and act on its
 * Form. Job01 instead runs the real entry point through RunProgram and reads the window while it
 * is up. Dialog answers and file paths are queued with AnswerMessage and AnswerFile before the
 * action, and the dialog shown is read back through Seen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MetaPlanes.Controls;
using Xunit;

namespace MetaPlanes.Tests
{
    /// <summary>
    /// One test for each job of shared/JOBS.md, in its order.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Text of the first item in every mapping list, the entry for no MetaParameter; cleared or
        /// dropped mappings read back as this value.
        /// </summary>
        static readonly string NONE = "--- none ---";

        /// <summary>
        /// Renders the plane into an offscreen bitmap and returns the colour under its dot.
        /// DotPosition is normalized with Y growing upward, so the row is flipped: on a 100 by 100
        /// plane, dot (0.25, 0.75) reads pixel (25, 25).
        /// </summary>
        static Color DotPixel(Plane plane)
        {
            using (Bitmap bitmap = new Bitmap(plane.Width, plane.Height))
            {
                plane.DrawToBitmap(bitmap, new Rectangle(0, 0, plane.Width, plane.Height));
                PointF dot = plane.DotPosition;
                return bitmap.GetPixel((int)(dot.X * plane.Width), (int)((1 - dot.Y) * plane.Height));
            }
        }

        /// <summary>
        /// Runs Program.Main; the timer sees the form once it is up and closes it.
        /// </summary>
        static void RunProgram(Action<MainForm> whileUp)
        {
            // Clearing the global first keeps the timer's test from matching a form from an
            // earlier test; the test also waits for Planes to be set, so whileUp sees a fully
            // built window.
            Globals.MainForm = null;
            Timer timer = App.WhenOpen(f => f == Globals.MainForm && Globals.MainForm.Planes != null, form =>
            {
                whileUp((MainForm)form);
                form.Close();
            });
            // Invoke runs Main on this thread, and Job01's asserts rely on the callback having run
            // and closed the form before it returns; the timer is then stopped so it cannot fire
            // during later tests.
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            timer.Stop();
        }

        [Fact]
        public void Job01_Start_ConnectsFetchesNamesAndBuildsTheWindow()
        {
            // Job01 starts its own server and reads what it received, since here the window is
            // built by Main rather than by App.
            ApiServer.Server server = App.StartServer();
            Size size = Size.Empty;
            string[] items = null;
            int inspectors = 0, planes = 0;
            // Values are copied out inside the callback because the form is closed once RunProgram
            // returns.
            RunProgram(form =>
            {
                size = form.Size;
                planes = form.Planes.Count;
                inspectors = form.Inspectors.Count;
                items = App.Combo(form.Inspectors[3], "Speed").Items.ToArray();
            });

            Assert.Equal(new Size(1240, 715), size);
            Assert.Equal(4, planes);
            Assert.Equal(4, inspectors);
            // The fourth inspector's Speed list holds the none entry followed by the names the
            // server offered, in its order.
            Assert.Equal(new[] { NONE, "Pitch", "Volume", "Cutoff" }, items);
            // The first request the server sees is the name fetch.
            Assert.Equal("get_metanames", server.Received.First());
            Assert.Equal(Globals.Assembly.GetName().Version, Globals.Version);
        }

        [Fact]
        public void Job02_Drag_SendsPlayValuesAndStop()
        {
            using (App app = new App())
            {
                App.Pick(app.Inspector(0), "Pos X", "Pitch");
                Plane plane = app.Plane(0);

                // The expected values put x 160 at 0.5 and x 224 at 0.7 of the width; while the
                // button is held the dot is drawn in the first plane's own colour, DotColor[0].
                App.Mouse(plane, "OnMouseDown", 160, 150);
                App.Mouse(plane, "OnMouseMove", 224, 150);
                Assert.Equal(Colors.DotColor[0].ToArgb(), DotPixel(plane).ToArgb());
                App.Mouse(plane, "OnMouseUp", 224, 150);

                // Sends may lag the mouse events, so the test waits for stop before reading the
                // whole log: the value at the press, play, the value after the move, then stop.
                Assert.True(app.WaitSent("stop"));
                Assert.Equal(new[] { App.Value("Pitch", 0.5f), "play", App.Value("Pitch", 0.7f), "stop" }, app.Sent);
            }
        }

        [Fact]
        public void Job03_NumberPad_JumpsToTheGridAndCtrlMovesEveryPlane()
        {
            using (App app = new App())
            {
                App.Pick(app.Inspector(0), "Pos X", "Pitch");
                App.Pick(app.Inspector(0), "Pos Y", "Volume");
                Plane plane = app.Plane(0);

                for (int key = 1; key <= 9; key++)
                {
                    Assert.True(App.NumPad(plane, Keys.NumPad0 + key));
                    // Keys follow the number pad layout: for key k, x is ((k-1) mod 3) times 0.5
                    // and y is ((k-1) div 3) times 0.5, so 1 is (0, 0) bottom left, 6 is (1, 0.5)
                    // and 9 is (1, 1).
                    PointF expected = new PointF((key - 1) % 3 * 0.5f, (key - 1) / 3 * 0.5f);
                    Assert.Equal(expected, plane.DotPosition);
                    Assert.True(app.WaitSent(App.Value("Pitch", expected.X)));
                    Assert.True(app.WaitSent(App.Value("Volume", expected.Y)));
                }

                // Ctrl with a number pad key on one plane moves the dot on every plane, here all
                // of them to (0, 0).
                App.NumPad(app.Plane(1), Keys.Control | Keys.NumPad1);
                Assert.All(app.Form.Planes, p => Assert.Equal(new PointF(0, 0), p.DotPosition));
                // A top-row digit is not handled, so NumPad returns false.
                Assert.False(App.NumPad(plane, Keys.D1));
            }
        }

        [Fact]
        public void Job04_ModeButton_ChangesModeAndOutputsAsARadioGroup()
        {
            using (App app = new App())
            {
                Inspector inspector = app.Inspector(0);
                MPButton vertical = App.InspectorButton(inspector, "VerticalLine");

                // A second click must keep VerticalLine selected, as in a radio group, leaving it
                // the only pushed PLANE_MODE button.
                for (int click = 0; click < 2; click++)
                {
                    App.Click(vertical);
                    Assert.Equal(Plane.PlaneMode.VerticalLine, app.Plane(0).Mode);
                    Assert.Equal(new[] { "VerticalLine" }, inspector.Controls.OfType<MPButton>()
                        .Where(b => b.IsPushed && b.PictureName.StartsWith("PLANE_MODE")).Select(b => b.Name));
                    Assert.Equal(MPButton.State.Selected, vertical.ButtonState);
                }
                // In VerticalLine mode only these four outputs keep a visible list, in this order.
                Assert.Equal(new[] { "Pos X", "Pos Y", "Center", "Speed" },
                    inspector.Controls.OfType<MPComboBox>().Where(c => c.Visible).Select(c => c.Name));
            }
        }

        [Fact]
        public void Job05_Mapping_ListsTheNamesAndSendsToThePickedOne()
        {
            using (App app = new App())
            {
                Inspector inspector = app.Inspector(1);
                MPComboBox combo = App.Combo(inspector, "Pos Y");
                // Pressing the combo opens its drop-down, read from the private m_dropDown field;
                // item 3 is Cutoff, after the none entry, Pitch and Volume.
                App.Mouse(combo, "OnMouseDown", 5, 5);
                ContextMenuStrip list = App.Field<ContextMenuStrip>(combo, "m_dropDown");
                Assert.Equal(new[] { NONE, "Pitch", "Volume", "Cutoff" }, list.Items.Cast<ToolStripItem>().Select(i => i.Text));
                list.Items[3].PerformClick();

                Assert.Equal(3, combo.SelectedIndex);
                Assert.Equal("Cutoff", inspector.Mappings["Pos Y"]);
                // NumPad8 puts the dot at (0.5, 1), so Pos Y sends Cutoff at 1.
                App.NumPad(app.Plane(1), Keys.NumPad8);
                Assert.True(app.WaitSent(App.Value("Cutoff", 1f)));
            }
        }

        [Fact]
        public void Job06_Automation_MovesTheDotAndSendsWhileItsTabShows()
        {
            using (App app = new App())
            {
                Inspector inspector = app.Inspector(0);
                Plane plane = app.Plane(0);
                App.Pick(inspector, "Pos X", "Pitch");
                App.Click(App.InspectorButton(inspector, "PLANE_AUTOMATION"));
                // The automation tab shows seven kind buttons, picked out by their picture name
                // prefix and their 34 pixel width.
                Assert.Equal(7, inspector.Controls.OfType<MPButton>().Count(b => b.Visible && b.PictureName.StartsWith("PLANE_AUTO") && b.Width == 34));
                Assert.Equal(new[] { "Frequency", "Scale X", "Scale Y", "Random" },
                    inspector.Controls.OfType<MPHSlider>().Where(s => s.Visible).Select(s => s.Text));

                MPHSlider frequency = inspector.Controls.OfType<MPHSlider>().First();
                // Dragging the Frequency slider from its left edge to its full width takes it to
                // 100, which the inspector stores and its label shows.
                App.Mouse(frequency, "OnMouseDown", 0, 5);
                App.Mouse(frequency, "OnMouseMove", frequency.Width, 5);
                App.Mouse(frequency, "OnMouseUp", frequency.Width, 5);
                Assert.Equal(100f, inspector.AutomationParameters["Frequency"]);
                Assert.Contains(inspector.Controls.OfType<Label>(), l => l.Visible && l.Name == "Frequency" && l.Text == "100");

                App.Click(App.InspectorButton(inspector, "Circle"));
                Assert.Equal(Plane.PlaneAuto.Circle, plane.Automation);
                // Playback runs for 600 ms of pumped messages; in that time the Circle automation
                // must move the dot off the centre and send Pitch at least five times. The dot is
                // then drawn in the automation colour.
                App.Click(app.Button("m_btnPlay"));
                App.Pump(600);
                App.Click(app.Button("m_btnPlay"));

                Assert.True(app.WaitSent("stop"));
                Assert.True(app.Sent.Count(c => c.StartsWith("set_metavalue BY_NAME \"Pitch\"")) >= 5);
                Assert.NotEqual(new PointF(0.5f, 0.5f), plane.DotPosition);
                Assert.Equal(Colors.DotColorAuto.ToArgb(), DotPixel(plane).ToArgb());
            }
        }

        [Fact]
        public void Job07_PlayButtonAndSpace_TogglePlayback()
        {
            using (App app = new App())
            {
                MPButton play = app.Button("m_btnPlay");
                // The play button toggles playback and shows Selected while playing; Space toggles
                // it the same way.
                App.Click(play);
                Assert.Equal(MPButton.State.Selected, play.ButtonState);
                Assert.True(app.Form.IsPlaying);
                App.Click(play);
                Assert.Equal(MPButton.State.Normal, play.ButtonState);
                app.Key(Keys.Space);
                Assert.True(app.Form.IsPlaying);

                // a press on a plane while the button plays does not stop the playback
                App.Mouse(app.Plane(0), "OnMouseDown", 10, 10);
                App.Mouse(app.Plane(0), "OnMouseUp", 10, 10);
                Assert.True(app.Form.IsPlaying);

                // The second Space stops playback; the log must hold exactly two play and stop
                // pairs, which shows the plane press in between sent neither.
                app.Key(Keys.Space);
                Assert.False(app.Form.IsPlaying);
                Assert.True(App.Pump(3000, () => app.Sent.Count == 4));
                Assert.Equal(new[] { "play", "stop", "play", "stop" }, app.Sent);
            }
        }

        [Fact]
        public void Job08_Clear_ResetsModesDotsAndMappings()
        {
            using (App app = new App())
            {
                Inspector inspector = app.Inspector(0);
                MPButton clear = app.Button("m_btnClear");
                // Setting the mode, a mapping and the dot first gives Clear something to reset.
                App.Click(App.InspectorButton(inspector, "Normal"));
                App.Pick(inspector, "Pos X", "Pitch");
                App.NumPad(app.Plane(0), Keys.NumPad9);

                // released away from the button: no click
                App.Mouse(clear, "OnMouseDown", 5, 5);
                App.Mouse(clear, "OnMouseUp", -20, 5);
                // Because the release fell outside the button, the mode is still Normal.
                Assert.Equal(Plane.PlaneMode.Normal, app.Plane(0).Mode);

                App.Click(clear);
                // Clear returns the plane to Sphere and the dot to (0.5, 0.5), puts every mapping
                // on the none entry at index 0 and pushes the Sphere button.
                Assert.Equal(Plane.PlaneMode.Sphere, app.Plane(0).Mode);
                Assert.Equal(new PointF(0.5f, 0.5f), app.Plane(0).DotPosition);
                Assert.All(inspector.Mappings.Values, v => Assert.Equal(NONE, v));
                Assert.Equal(0, App.Combo(inspector, "Pos X").SelectedIndex);
                Assert.True(App.InspectorButton(inspector, "Sphere").IsPushed);

                // After the Up button is clicked, Ctrl+N must still leave plane 0 in Sphere.
                App.Click(App.InspectorButton(inspector, "Up"));
                app.Key(Keys.Control | Keys.N);
                Assert.Equal(Plane.PlaneMode.Sphere, app.Plane(0).Mode);
            }
        }

        [Fact]
        public void Job09_Save_WritesTheSessionXml()
        {
            // A fresh temp path per run keeps runs from reading each other's files; the file is
            // deleted once loaded.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mpf");
            using (App app = new App())
            {
                App.Pick(app.Inspector(0), "Pos X", "Pitch");
                // A press at (80, 75) without a move places the dot, which is saved as 0.25,0.75
                // because Y grows upward.
                App.Mouse(app.Plane(0), "OnMouseDown", 80, 75);
                App.Mouse(app.Plane(0), "OnMouseUp", 80, 75);

                // AnswerFile queues the path that the save dialog returns.
                app.AnswerFile(path);
                App.Click(app.Button("m_btnSave"));
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            File.Delete(path);
            // The root carries the assembly version as ToolVersion, which loading compares against
            // the running version.
            Assert.Equal(typeof(MainForm).Assembly.GetName().Version.ToString(), doc.DocumentElement.GetAttribute("ToolVersion"));
            XmlNodeList planes = doc.SelectNodes("/MetaPlanes/Plane");
            Assert.Equal(4, planes.Count);
            // Each Plane element lists every field in this fixed order: modes and mappings by
            // name, the dot as x,y and Frequency with two decimals; plane 3 keeps Mixer as its
            // mode.
            Assert.Equal(new[] { "Mode", "PosX", "PosY", "Center", "Angle", "Speed", "TopLeft", "TopRight", "BottomLeft", "BottomRight",
                "Dot", "Automation", "Frequency", "ScaleX", "ScaleY", "Random" }, planes[0].ChildNodes.Cast<XmlNode>().Select(n => n.Name));
            Func<int, string, string> value = (plane, name) => XmlUtils.GetValue(planes[plane], name);
            Assert.Equal("Sphere", value(0, "Mode"));
            Assert.Equal("Pitch", value(0, "PosX"));
            Assert.Equal("0.25,0.75", value(0, "Dot"));
            Assert.Equal("None", value(0, "Automation"));
            Assert.Equal("50.00", value(0, "Frequency"));
            Assert.Equal("Mixer", value(3, "Mode"));
        }

        [Fact]
        public void Job10_Load_RestoresTheSession()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mpf");
            using (App app = new App())
            {
                // State is set on plane 2 and saved with Ctrl+S. It is then undone by Clear,
                // automation None and the Random slider at 0, and loaded back with Ctrl+O.
                Inspector inspector = app.Inspector(2);
                App.Click(App.InspectorButton(inspector, "Normal"));
                App.Pick(inspector, "Speed", "Volume");
                // NumPad3 puts the dot at (1, 0).
                App.NumPad(app.Plane(2), Keys.NumPad3);
                App.Click(App.InspectorButton(inspector, "PLANE_AUTOMATION"));
                App.Click(App.InspectorButton(inspector, "Lissajous"));
                // The last slider is Random; pressing and releasing at its full width sets it to
                // 100.
                MPHSlider random = inspector.Controls.OfType<MPHSlider>().Last();
                App.Mouse(random, "OnMouseDown", random.Width, 5);
                App.Mouse(random, "OnMouseUp", random.Width, 5);
                app.AnswerFile(path);
                app.Key(Keys.Control | Keys.S);
                App.Click(app.Button("m_btnClear"));
                App.Click(App.InspectorButton(inspector, "None"));
                App.Mouse(random, "OnMouseDown", 0, 5);
                App.Mouse(random, "OnMouseUp", 0, 5);

                app.AnswerFile(path);
                app.Key(Keys.Control | Keys.O);
                File.Delete(path);

                Assert.Equal(Plane.PlaneMode.Normal, app.Plane(2).Mode);
                Assert.Equal("Volume", inspector.Mappings["Speed"]);
                // Volume sits at index 2, after the none entry and Pitch.
                Assert.Equal(2, App.Combo(inspector, "Speed").SelectedIndex);
                Assert.Equal(new PointF(1, 0), app.Plane(2).DotPosition);
                Assert.Equal(Plane.PlaneAuto.Lissajous, app.Plane(2).Automation);
                Assert.True(App.InspectorButton(inspector, "Lissajous").IsPushed);
                Assert.Equal(100f, inspector.AutomationParameters["Random"]);
                Assert.Equal(100f, random.Value);
            }
        }

        [Fact]
        public void Job11_Refresh_FetchesNamesAndDropsVanishedMappings()
        {
            using (App app = new App())
            {
                Inspector inspector = app.Inspector(0);
                App.Pick(inspector, "Pos X", "Pitch");
                App.Pick(inspector, "Pos Y", "Cutoff");
                // The server now offers only Gain and Cutoff, so Pitch vanishes while Cutoff
                // stays.
                app.Server.Names = new System.Collections.Generic.List<string> { "Gain", "Cutoff" };

                App.Click(app.Button("m_btnRefresh"));

                // The click fetches the names once.
                Assert.Equal(1, app.Sent.Count(c => c == "get_metanames"));
                Assert.Equal(new[] { NONE, "Gain", "Cutoff" }, App.Combo(app.Inspector(3), "Speed").Items);
                Assert.Equal(NONE, inspector.Mappings["Pos X"]);
                // Pos X loses Pitch and falls back to index 0, while Pos Y keeps Cutoff, whose
                // index shifts from 3 to 2 in the new list.
                Assert.Equal(0, App.Combo(inspector, "Pos X").SelectedIndex);
                Assert.Equal("Cutoff", inspector.Mappings["Pos Y"]);
                Assert.Equal(2, App.Combo(inspector, "Pos Y").SelectedIndex);

                // F5 triggers the same fetch.
                app.Key(Keys.F5);
                Assert.Equal(2, app.Sent.Count(c => c == "get_metanames"));
            }
        }

        [Fact]
        public void Job12_Close_AsksAndClosesOnYesOnly()
        {
            using (App app = new App())
            {
                // The NO answer is queued before Escape raises the confirmation, so the window
                // stays open.
                app.AnswerMessage("NO");
                app.Key(Keys.Escape);
                Assert.Equal("Confirmation", app.Seen.Text);
                Assert.True(app.Form.Visible);

                app.AnswerMessage("YES");
                // On YES the window hides, stop is sent and the global closing flag is set.
                App.Click(app.Button("m_btnClose"));
                Assert.False(app.Form.Visible);
                Assert.True(app.WaitSent("stop"));
                Assert.True(Globals.IsClosing);
            }
        }

        [Fact]
        public void Job13_LogoButtons_OpenTheirPagesThroughProcessStart()
        {
            using (App app = new App())
            {
                // Each click is expected to end in a Win32Exception from Process.Start. Its stack
                // trace must pass through the MainForm handler named for the logo, which the
                // ternary pairs with its button.
                foreach (string name in new[] { "GameSynthAPILogo", "MetaPlanesLogo" })
                {
                    MPButton logo = app.Button(name == "MetaPlanesLogo" ? "m_btnMetaPlanes" : "m_btnGameSynthAPI");
                    Exception ex = Record.Exception(() => App.Click(logo));
                    Assert.IsType<Win32Exception>(ex);
                    Assert.Contains("Process.Start", ex.StackTrace);
                    Assert.Contains("MainForm." + name, ex.StackTrace);
                }
            }
        }

        [Fact]
        public void Job14_DraggingTheBackground_MovesTheWindow()
        {
            using (App app = new App())
            {
                Point start = app.Form.Location;
                // Dragging the form background from (600, 30) to (650, 50) moves the window by
                // (50, 20); the move after the release must not move it further.
                App.Mouse(app.Form, "OnMouseDown", 600, 30);
                App.Mouse(app.Form, "OnMouseMove", 650, 50);
                App.Mouse(app.Form, "OnMouseUp", 650, 50);
                App.Mouse(app.Form, "OnMouseMove", 700, 90);
                Assert.Equal(new Point(start.X + 50, start.Y + 20), app.Form.Location);
            }
        }

        [Fact]
        public void Job15_Messages_ShowTheirTextAndReturnTheButtonPressed()
        {
            using (App app = new App())
            {
                // A warning shows its title and its text unchanged, line break included, read from
                // the private m_message field, with a single OK button.
                app.AnswerMessage("OK");
                app.Form.DisplayWarning("Careful", "Line one\nline two");
                Assert.Equal("Careful", app.Seen.Text);
                Assert.Equal("Line one\nline two", App.Field<string>(app.Seen, "m_message"));
                Assert.Equal(new[] { "OK" }, app.Seen.Controls.OfType<MPButton>().Select(b => b.PictureName));

                // A confirmation shows NO then YES and returns the DialogResult of the button
                // answered.
                foreach (string answer in new[] { "YES", "NO" })
                {
                    app.AnswerMessage(answer);
                    DialogResult result = app.Form.DisplayConfirmation("Sure?", "Really?");
                    Assert.Equal(answer == "YES" ? DialogResult.Yes : DialogResult.No, result);
                    Assert.Equal(new[] { "NO", "YES" }, app.Seen.Controls.OfType<MPButton>().Select(b => b.PictureName));
                }
            }
        }
    }
}
