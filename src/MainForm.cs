using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Timers;
using System.Globalization;

using MetaPlanes.Controls;

namespace MetaPlanes
{
    public partial class MainForm : Form
    {
        #region State variables
        /// <summary>
        /// the key list of the planes
        /// </summary>
        private List<Plane> m_planes;
        /// <summary>
        /// The planes are kept in creation order, so index x * 2 + y matches the inspector at the
        /// same index and the plane sections in a session file.
        /// </summary>
        public List<Plane> Planes
        {
            get { return m_planes; }
            set { m_planes = value; }
        }

        /// <summary>
        /// the key list of the Inspectors
        /// </summary>
        private List<Inspector> m_inspectors;
        public List<Inspector> Inspectors
        {
            get { return m_inspectors; }
            set { m_inspectors = value; }
        }

        /// <summary>
        /// connection flag
        /// </summary>
        private bool m_bConnected = false;

        /// <summary>
        /// play flag
        /// </summary>
        public bool IsPlaying
        {
            // Playing is read from the play button's visual state rather than a separate flag, so
            // any code that changes ButtonState also changes IsPlaying.
            get { return (m_btnPlay.ButtonState == MPButton.State.Selected); }
        }

        /// <summary>
        /// playback flag saved when play is triggered from a single plane
        /// </summary>
        private bool m_bSinglePlanePlayback = false;

        /// <summary>
        /// timer used for playback updates
        /// </summary>
        private System.Timers.Timer m_automationTimer;

        /// <summary>
        /// last open/save folder
        /// </summary>
        private string m_lastOpenFolder = "";
        private string m_lastSaveFolder = "";

        /// <summary>
        /// point used when moving the window
        /// </summary>
        Point m_formLastPoint;

        /// <summary>
        /// flag used when moving the window
        /// </summary>
        private bool m_bMovingWindow = false;

        #endregion
        #region Initialization
        /// <summary>
        /// constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// occurs when the program is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // check if we can connect to the GameSynth API or stop here
            if (!Globals.APIClient.ConnectToGameSynth())
            {
                // Without a connection the form closes before any plane or inspector is created,
                // so code that runs while closing must not touch m_planes or m_inspectors unless
                // m_bConnected is set.
                Close();
                return;
            }
            else
                m_bConnected = true;

            // The width holds the planes plus two inspector columns and four borders; with the
            // default constants that is 80 + 640 + 500 + 20 = 1240 by 40 + 600 + 20 + 55 = 715.
            Size = new Size((PLANE_BORDERX * 4) + ((PLANE_SIZEX * NUM_PLANESX) + INSPECTOR_WIDTH * 2 + (PLANE_SPACEX * (NUM_PLANESX - 1))),
                (PLANE_BORDERY * 2) + ((PLANE_SIZEY * NUM_PLANESY) + (PLANE_SPACEY * (NUM_PLANESY - 1))) + HEADER_HEIGHT);

            // create the planes
            CreatePlanes();

            // create the Inspectors
            CreateInspectors();

            // add the buttons
            AddButtons();
        }

        /// <summary>
        /// creates the planes
        /// </summary>
        private void CreatePlanes()
        {
            m_planes = new List<Plane>();
            // The first plane column starts after the left inspector column and its two borders:
            // 20 * 2 + 250 = 290.
            int posx = PLANE_BORDERX * 2 + INSPECTOR_WIDTH;
            for (int x = 0; x < NUM_PLANESX; x++)
            {
                int posy = (HEADER_HEIGHT + PLANE_BORDERY);
                for (int y = 0; y < NUM_PLANESY; y++)
                {
                    // Index x * 2 + y assumes NUM_PLANESY is 2; with other grid sizes the indices
                    // would collide or leave gaps.
                    Plane newPlane = new Plane(x * 2 + y);
                    newPlane.Location = new Point(posx, posy);
                    newPlane.Size = new Size(PLANE_SIZEX, PLANE_SIZEY);

                    // add plane to the form
                    Controls.Add(newPlane);
                    m_planes.Add(newPlane);
                    posy += PLANE_SIZEY + PLANE_SPACEY;

                }
                posx += PLANE_SIZEX + PLANE_SPACEX;
            }
        }

        /// <summary>
        /// creates the inspectors
        /// </summary>
        private void CreateInspectors()
        {
            m_inspectors = new List<Inspector>();
            for (int x = 0; x < NUM_PLANESX; x++)
            {
                for (int y = 0; y < NUM_PLANESY; y++)
                {
                    Inspector newInspector = new Inspector(x * 2 + y);
                    // Inspectors with x = 0 sit left of the planes at 20, and those with x = 1 go
                    // right of them at 20 + (640 + 250 + 40 + 20) = 970; y stacks them at the same
                    // heights as the plane rows.
                    newInspector.Location = new Point(PLANE_BORDERX + x *  (NUM_PLANESX * PLANE_SIZEX + INSPECTOR_WIDTH + 2*PLANE_BORDERX + PLANE_SPACEX),HEADER_HEIGHT + PLANE_BORDERY + y * (PLANE_SPACEY + INSPECTOR_HEIGHT));
                    newInspector.Size = new Size(INSPECTOR_WIDTH, INSPECTOR_HEIGHT);

                    // add inspector to the form
                    Controls.Add(newInspector);
                    m_inspectors.Add(newInspector);

                }
            }
        }

        /// <summary>
        /// add interface buttons
        /// </summary>
        private void AddButtons()
        {
            int posx = 250;
            int posy = 16;
            int size = 40;

            // new button
            m_btnClear.Initialize("CLEAR", MPButton.Type.Normal, NewSession, null);
            m_btnClear.Location = new Point(posx, posy);
            posx += size;

            // load button
            m_btnLoad.Initialize("LOAD", MPButton.Type.Normal, LoadSession, null);
            m_btnLoad.Location = new Point(posx, posy);
            posx += size;

            // save button
            m_btnSave.Initialize("SAVE", MPButton.Type.Normal, SaveSession, null);
            m_btnSave.Location = new Point(posx, posy);
            posx += size;

            // play button
            m_btnPlay.Initialize("PLAY", MPButton.Type.Push, Play, Play);
            m_btnPlay.Location = new Point(posx, posy);
            m_btnPlay.IsPushed = false;
            m_btnPlay.ButtonState = MPButton.State.Normal;
            posx += size;

            // refresh button
            m_btnRefresh.Initialize("REFRESH", MPButton.Type.Normal, Refresh, null);
            m_btnRefresh.Location = new Point(posx, posy);
            posx += size;

            // close button
            m_btnClose.Initialize("CLOSE", MPButton.Type.Normal, CloseProgram, null);
            // The close button is anchored to the right edge by its 14 pixel width plus a 4 pixel
            // margin, so it depends on Width already being set in MainForm_Load.
            m_btnClose.Location = new Point(Width - 14 - 4, 5);

            // GameSynth API logo button
            m_btnGameSynthAPI.Initialize("GAMESYNTHAPILOGO", MPButton.Type.Normal, GameSynthAPILogo, null);
            m_btnGameSynthAPI.Location = new Point(Width - 167 - 30, 15);
            m_btnGameSynthAPI.Cursor = Cursors.Hand;

            // MetaPlanes logo button
            m_btnMetaPlanes.Initialize("METAPLANESLOGO", MPButton.Type.Normal, MetaPlanesLogo, null);
            m_btnMetaPlanes.Location = new Point(16, 19);
            m_btnMetaPlanes.Cursor = Cursors.Hand;


        }
        
        #endregion
        #region Events processing

        /// <summary>
        /// occurs when the form is about to close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set first so that timer callbacks still in flight stop invoking onto a form that is
            // being torn down.
            Globals.IsClosing = true;
            if (m_bConnected)
            {
                // stop DSP in case it is still playing
                Globals.APIClient.SendCommand("stop");

                // stop automation
                StopAutomation();
            }
        }

        /// <summary>
        /// occurs when the the form is repainted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Colors.MainformBackground);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // title bar
            Rectangle titleRect = new Rectangle(0, 0, Width, HEADER_HEIGHT);
            using (SolidBrush backBrush = new SolidBrush(Colors.MainformTitlebar))
                g.FillRectangle(backBrush, titleRect);

            // title bar dividing line
            using (Pen linePen = new Pen(Colors.TitleLine, 1))
                g.DrawLine(linePen, new Point(218, 15), new Point(218, 47));

            // outer rectangle
            Rectangle formRect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (Pen borderPen = new Pen(Colors.MainformTitlebar, 1))
                g.DrawRectangle(borderPen, formRect);
        }

        #endregion

        #region API usage

        /// <summary>
        /// creates new session
        /// </summary>
        #region new

        /// <summary>
        /// creates a new session by resetting the planes
        /// </summary>
        /// <param name="button"></param>
        private void NewSession(MPButton button)
        {
            // Assumes both lists hold NUM_PLANESX * NUM_PLANESY entries and that
            // Plane.DEFAULT_MODES has at least that many modes.
            for (int index = 0; index < NUM_PLANESX * NUM_PLANESY; index++)
            {
                m_planes[index].Mode = Plane.DEFAULT_MODES[index];
                m_planes[index].DotPosition = new PointF(0.5f, 0.5f);
                // The keys are copied first because assigning through the indexer while
                // enumerating the dictionary itself would throw.
                List<string> keys = new List<string>(m_inspectors[index].Mappings.Keys);
                foreach (string key in keys)
                {
                    m_inspectors[index].Mappings[key] = "--- none ---";
                }

                m_inspectors[index].UpdateMode(m_planes[index].Mode);
            }
        }
        #endregion

        /// <summary>
        /// occurs when clicking the load button
        /// </summary>
        /// <param name="button"></param>
        #region load

        private void LoadSession(MPButton button)
        {
            // open a file
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "MetaPlanes Files (*.mpf)|*.mpf";
            dialog.FilterIndex = 0;
            dialog.Title = "Select the file to load";
            // When no folder has been used yet, this falls back to the documents folder.
            dialog.InitialDirectory = m_lastOpenFolder == "" ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : m_lastOpenFolder;
            dialog.CheckFileExists = true;
            dialog.Multiselect = false;

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            m_lastOpenFolder = Path.GetDirectoryName(dialog.FileName);

            // check if the file is valid
            string error = "";
            if (!XmlUtils.IsValidMetaPlanesFile(dialog.FileName, out error))
            {
                DisplayError("Unable to open the file", error);
                return;
            }

            try
            {
                //create the xml document
                XmlDocument doc = new XmlDocument();
                doc.Load(dialog.FileName);

                XmlNodeList planes = doc.SelectNodes("//Plane");
                int planeIndex = 0;
                bool missingParameters = false;
                foreach (XmlNode plane in planes)
                {
                    // Any missing node or attribute here throws and ends up in the generic read
                    // error below; planes loaded before the failure keep their new values.
                    string modeString = plane.SelectSingleNode("Mode").Attributes["value"].Value;
                    m_planes[planeIndex].Mode = (Plane.PlaneMode)Enum.Parse(typeof(Plane.PlaneMode), modeString);

                    // load the API parameters
                    List<string> keys = new List<string>(m_inspectors[planeIndex].Mappings.Keys);
                    // Element names are the mapping keys with spaces removed, matching how
                    // SaveSession writes them.
                    foreach (string key in keys)
                    {
                        string keyNoSpace = key.Replace(" ", "");
                        string parameter = plane.SelectSingleNode(keyNoSpace).Attributes["value"].Value;
                        // A mapping is only restored if the engine currently exposes that
                        // MetaParameter, so loading depends on the patch selected beforehand.
                        if (Globals.APIClient.MetaParameters.Contains(parameter))
                        {
                            m_inspectors[planeIndex].Mappings[key] = parameter;
                        }
                        else
                        {
                            // parameter not found, make it a "none"
                            m_inspectors[planeIndex].Mappings[key] = "--- none ---";
                            missingParameters = true;
                        }
                    }

                    m_inspectors[planeIndex].UpdateMode(m_planes[planeIndex].Mode);

                    // load the automation
                    string automationString = plane.SelectSingleNode("Automation").Attributes["value"].Value;
                    // The inspector's value is parsed first and then copied to the plane, so both
                    // hold the same automation mode.
                    m_inspectors[planeIndex].Automation =  (Plane.PlaneAuto)Enum.Parse(typeof(Plane.PlaneAuto), automationString);
                    m_planes[planeIndex].Automation = m_inspectors[planeIndex].Automation;

                    // load the dot position
                    string[] xy = plane.SelectSingleNode("Dot").Attributes["value"].Value.Split(new Char[] { ',' });
                    // Parsed with the invariant culture to match the "x,y" format written by
                    // SaveSession, where a comma separates the two values.
                    m_planes[planeIndex].UpdateDot(Convert.ToSingle(xy[0], CultureInfo.InvariantCulture), Convert.ToSingle(xy[1], CultureInfo.InvariantCulture));
                    List<string> automationParams = new List<string>(m_inspectors[planeIndex].AutomationParameters.Keys);
                    foreach (string key in automationParams)
                    {
                        string keyNoSpace = key.Replace(" ", "");
                        XmlNode node = plane.SelectSingleNode(keyNoSpace);
                        float newValue = Convert.ToSingle(node.Attributes["value"].Value, CultureInfo.InvariantCulture);
                        m_inspectors[planeIndex].AutomationParameters[key] = newValue;
                    }

                    // Runs after all automation parameters of this plane are set, so the inspector
                    // sees the complete set at once.
                    m_inspectors[planeIndex].UpdateAutomation();


                    // Plane sections are taken in document order; a file with more Plane nodes
                    // than pads runs past the list and falls into the catch.
                    planeIndex++;
                }

                // display warning if some parameters were not found
                if (missingParameters)
                    DisplayWarning("MetaParameters not found", "Some or all the MetaParameters referenced in this file could not be found and have been ignored.\nPlease make sure to first select a patch that contains these MetaParameters in GameSynth, then load the .mpf file.");
           }
            catch (Exception)
            {
                DisplayError("Unable to read the file", "Make sure you have access rights and that the file is not corrupted.");
            }
        }

        #endregion

        /// <summary>
        /// called when clicking the save button
        /// </summary>
        /// <param name="button"></param>
        #region save

        private void SaveSession(MPButton button)
        {
            // select a file to save
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "MetaPlanes Files (*.mpf)|*.mpf";
            dialog.FilterIndex = 0;
            dialog.Title = "Select the file to save";
            dialog.InitialDirectory = m_lastSaveFolder == "" ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : m_lastSaveFolder;
            dialog.OverwritePrompt = true;

            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            m_lastSaveFolder = Path.GetDirectoryName(dialog.FileName);

            // create an Xml document
            XmlTextWriter writer = null;
            // On failure the save is abandoned silently.
            if (!XmlUtils.CreateMetaPlanesXmlWriter(dialog.FileName, out writer))
                return;

            // write plane sections
            for (int planeIndex = 0; planeIndex < NUM_PLANESX * NUM_PLANESY; planeIndex++)
            {
                writer.WriteStartElement("Plane");

                // write mode
                XmlUtils.WriteElement("Mode", m_inspectors[planeIndex].Mode.ToString());

                // write API parameters
                foreach (KeyValuePair<string, string> pair in m_inspectors[planeIndex].Mappings)
                {
                    XmlUtils.WriteElement(pair.Key.Replace(" ", ""), pair.Value);
                }

                // write XY pad:
                XmlUtils.WriteElement("Dot", String.Format("{0},{1}", m_planes[planeIndex].DotPosition.X.ToString(CultureInfo.InvariantCulture), m_planes[planeIndex].DotPosition.Y.ToString(CultureInfo.InvariantCulture)));

                // write automation
                XmlUtils.WriteElement("Automation", m_inspectors[planeIndex].Automation.ToString());
                foreach (KeyValuePair<string, float> pair in m_inspectors[planeIndex].AutomationParameters)
                {
                    // The "N2" format keeps two decimals, so 0.125 is stored as "0.13" and a
                    // reload is not exact.
                    XmlUtils.WriteElement(pair.Key.Replace(" ", ""), pair.Value.ToString("N2", CultureInfo.InvariantCulture));
                }

                writer.WriteEndElement();
            }

            XmlUtils.WriteEndMetaPlanesXmlFile(ref writer);
        }

        #endregion

        /// <summary>
        /// toggles play/stop from a single plane
        /// </summary>
        #region trigger play/stop

        public void TriggerPlay()
        { 
            // Only starts from an idle button, so repeated triggers from a plane do not restart
            // the engine or create a second timer.
            if (m_btnPlay.ButtonState == MPButton.State.Normal)
            {
                m_btnPlay.IsPushed = true;
                m_btnPlay.ButtonState = MPButton.State.Selected;
                Refresh();

                m_bSinglePlanePlayback = true;
                Globals.APIClient.SendCommand("play");

                StartAutomation();
            }
        }

        public void TriggerStop()
        {
            // Stop from a plane only applies to playback that a plane started; playback begun by
            // the main play button is left running.
            if (m_bSinglePlanePlayback)
            {
                m_btnPlay.IsPushed = false;
                m_btnPlay.ButtonState = MPButton.State.Normal;
                Refresh();

                m_bSinglePlanePlayback = false;
                Globals.APIClient.SendCommand("stop");
                StopAutomation();
            }
        }

        #endregion

        /// <summary>
        /// called when clicking the play button
        /// </summary>
        /// <param name="button"></param>
        #region play
        
        private void Play(MPButton button)
        {
            // play button has been pushed by the user
            if (m_btnPlay.ButtonState == MPButton.State.Selected)
            {
                m_btnPlay.IsPushed = true;
                Refresh();

                Globals.APIClient.SendCommand("play");

                StartAutomation();
            }
            else if (m_btnPlay.ButtonState == MPButton.State.Normal)
            {
                m_btnPlay.IsPushed = false;
                Refresh();
                m_bSinglePlanePlayback = false;
                Globals.APIClient.SendCommand("stop");

                StopAutomation();
            }
        }

        #endregion

        /// <summary>
        /// starts/stops the automation
        /// </summary>
        #region automation

        private void StartAutomation()
        {
            // A new timer is created on each start with a 20 ms tick, about 50 updates per second;
            // StopAutomation disposes it.
            m_automationTimer = new System.Timers.Timer(20);
            m_automationTimer.Elapsed += OnTimedEvent;
            m_automationTimer.AutoReset = true;
            m_automationTimer.Enabled = true;
            m_automationStart = DateTime.Now;
            foreach(Plane plane in m_planes)
            {
                plane.StartAutomation();
            }
        }

        private void StopAutomation()
        {
            if (m_automationTimer != null)
            {
                m_automationTimer.Stop();
                m_automationTimer.Dispose();                
            }

            foreach (Plane plane in m_planes)
            {
                plane.StopAutomation();
            }
        }

        private DateTime m_automationStart = DateTime.Now;

        /// <summary>
        /// Runs on a thread pool thread, so plane updates are marshalled to the UI thread with
        /// Invoke.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (Globals.IsClosing == false)
            {
                // send command to refresh the UI slider
                try
                {
                    // Start minus signal time gives a negative span, so time falls as playback
                    // goes on, for example -1.5 after one and a half seconds.
                    TimeSpan span = m_automationStart - e.SignalTime;
                    double time = span.TotalSeconds;
                    this.Invoke(new MethodInvoker(() =>
                    {
                        // Running on the UI thread
                        foreach (Plane plane in m_planes)
                        {
                            plane.UpdateAutomation(time);
                        }
                    }));
                }
                catch (Exception) { }
            }
        }


        #endregion

        /// <summary>
        /// refresh the playback parameters
        /// </summary>
        /// <param name="button"></param>
        #region refresh

        private void Refresh(MPButton button)
        {
            // refresh MetaParameters
            Globals.APIClient.GetMetaParameters();
            // MetaParameters are fetched once, before any inspector reloads its list from them.
            foreach (Inspector inspector in m_inspectors)
            {
                inspector.RefreshMetaParameters();
            }
       }
      #endregion
        #endregion

        #region additional functions
        /// <summary>
        /// called when clicking the close button
        /// </summary>
        /// <param name="button"></param>
        private void CloseProgram(MPButton button)
        {
            if (DisplayConfirmation("Confirmation", "Are you sure you want to exit MetaPlanes?") == DialogResult.Yes)
                Close();
        }

        /// <summary>
        /// called when clicking the GameSynth API logo button
        /// </summary>
        /// <param name="button"></param>
        private void GameSynthAPILogo(MPButton button)
        {
            if(CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja")
                System.Diagnostics.Process.Start("http://docs.example/web/synth/api/jp/index.html");
            else
                System.Diagnostics.Process.Start("http://docs.example/web/synth/api/en/index.html");

        }

        /// <summary>
        /// called when clicking the MetaPlanes logo button
        /// </summary>
        /// <param name="button"></param>
        private void MetaPlanesLogo(MPButton button)
        {
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja")
                System.Diagnostics.Process.Start("http://docs.example/web/synth/api/jp/examples.html#metaplanes");
            else
                System.Diagnostics.Process.Start("http://docs.example/web/synth/api/en/examples.html#metaplanes");
        }

        /// <summary>
        /// occurs when a key is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    CloseProgram(null);
                    break;
                case Keys.N:
                    if (e.Modifiers == Keys.Control)
                        NewSession(null);
                    break;
                case Keys.O:
                    if (e.Modifiers == Keys.Control)
                        LoadSession(null);
                    break;
                case Keys.S:
                    if (e.Modifiers == Keys.Control)
                        SaveSession(null);
                    break;
                case Keys.Space:
                    // Space follows the plane-driven path when a plane started playback; otherwise
                    // it toggles the button state itself and then calls Play, which reads that
                    // state.
                    if (m_bSinglePlanePlayback)
                    {
                        if (IsPlaying)
                            TriggerStop();
                        else
                            TriggerPlay();
                    }
                    else
                    {

                        if (m_btnPlay.IsPushed == false)
                        {
                            m_btnPlay.ButtonState = MPButton.State.Selected;
                            m_btnPlay.IsPushed = true;
                        }
                        else
                        {
                            m_btnPlay.ButtonState = MPButton.State.Normal;
                            m_btnPlay.IsPushed = false;
                        }
                        Play(null);
                    }
                    break;
                case Keys.F5:
                    Refresh(null);
                    break;
            }
        }

        /// <summary>
        /// occurs when clicking the mouse, used to move the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            m_formLastPoint = new Point(e.X, e.Y);
            m_bMovingWindow = true;

            Cursor = Cursors.SizeAll;
        }

        /// <summary>
        /// occurs when moving the mouse, used to move the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMovingWindow)
            {
                // The mouse offset from the press point moves the borderless window, since it has
                // no title bar to drag.
                Left += e.X - m_formLastPoint.X;
                Top += e.Y - m_formLastPoint.Y;
            }

        }

        /// <summary>
        /// occurs when clicking the mouse ends, used to move the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            m_bMovingWindow = false;

            
            Cursor = Cursors.Default;

        }

        #region Message dialogs
        /// <summary>
        /// display an information dialog
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void DisplayInformation(string title, string message)
        {
            MessageForm dialog = new MessageForm(title, message, MessageForm.MessageType.Info, MessageForm.MessageButtons.Ok);
            dialog.ShowDialog();
        }

        /// <summary>
        /// display a warning dialog
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void DisplayWarning(string title, string message)
        {
            MessageForm dialog = new MessageForm(title, message, MessageForm.MessageType.Warning, MessageForm.MessageButtons.Ok);
            dialog.ShowDialog();
        }

        /// <summary>
        /// display an error dialog
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void DisplayError(string title, string message)
        {
            MessageForm dialog = new MessageForm(title, message, MessageForm.MessageType.Error, MessageForm.MessageButtons.Ok);
            dialog.ShowDialog();
        }

        /// <summary>
        /// display a confirmation dialog
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public DialogResult DisplayConfirmation(string title, string message)
        {
            MessageForm dialog = new MessageForm(title, message, MessageForm.MessageType.Question, MessageForm.MessageButtons.YesNo);
            return dialog.ShowDialog();
        }

        #endregion

        #endregion
    }
}
