namespace MetaPlanes.Controls
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Defines the <see cref="Inspector" />
    /// </summary>
    public partial class Inspector
    {
        private static readonly int LABEL_WIDTH = 70;
        private static readonly Bitmap[] m_bmpHeaders =
            {
                MetaPlanes.Properties.Resources.MP_PLANE_HEADER1,
                MetaPlanes.Properties.Resources.MP_PLANE_HEADER2,
                MetaPlanes.Properties.Resources.MP_PLANE_HEADER3,
                MetaPlanes.Properties.Resources.MP_PLANE_HEADER4
            };

        #region Attributes

        private System.ComponentModel.IContainer components = null;

        private MPButton[] m_btnModes;
        private MPButton[] m_btnAuto;
        private MPButton m_btnControl;
        private MPButton m_btnAutomation;
        private List<Label> m_mappingLabels;
        private List<MPComboBox> m_mappingComboBoxes;
        private List<MPHSlider> m_autoSliders;
        private List<Label> m_autoLabels;
        private List<Label> m_autoValues;
        private Dictionary<string, string> m_mappings = new Dictionary<string, string>
        {
            { "Pos X", "--- none ---" }, { "Pos Y", "--- none ---" }, { "Center", "--- none ---" },
            { "Angle", "--- none ---" }, { "Speed", "--- none ---" }, { "Top Left", "--- none ---" },
            { "Top Right", "--- none ---" }, { "Bottom Left", "--- none ---" }, { "Bottom Right", "--- none ---" },
        };
        private Dictionary<Plane.PlaneMode, List<string>> m_mappingsPerMode = new Dictionary<Plane.PlaneMode, List<string>>
        {
            { Plane.PlaneMode.Normal, new List<string> { "Pos X", "Pos Y", "Speed" } },
            { Plane.PlaneMode.VerticalLine, new List<string> { "Pos X", "Pos Y", "Speed", "Center" } },
            { Plane.PlaneMode.Sphere, new List<string> { "Pos X", "Pos Y", "Speed", "Angle", "Center" } },
            { Plane.PlaneMode.Up, new List<string> { "Pos X", "Pos Y", "Speed" } },
            { Plane.PlaneMode.Corner, new List<string> { "Pos X", "Pos Y", "Speed", "Top Right" } },
            { Plane.PlaneMode.Mixer, new List<string> { "Top Left", "Top Right", "Bottom Left", "Bottom Right", "Speed" } },
        };
        private Dictionary<string, float> m_automationParameters = new Dictionary<string, float>
        {
            { "Frequency", 50f }, { "Scale X", 100f }, { "Scale Y", 100f }, { "Random", 0f }
        };
        private Plane.PlaneMode m_selectedMode;
        private Plane.PlaneAuto m_selectedAutomation = Plane.PlaneAuto.Circle;
        private int m_plane = -1;

        private Font m_font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private Font m_fontHeader = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));

        #endregion

        #region Constructor

        public Inspector(int plane)
        {
            InitializeComponent();

            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;

            m_plane = plane;
            m_selectedMode = Plane.DEFAULT_MODES[m_plane];
            m_selectedAutomation = Plane.DEFAULT_AUTO[m_plane];
        }

        #endregion

        #region UI

        private void Inspector_Load(object sender, System.EventArgs e)
        {
            int x = 0;
            int y = 0;

            y += m_bmpHeaders[0].Height + 11;

            m_btnControl = new MPButton();
            m_btnControl.Initialize("PLANE_CONTROL", MPButton.Type.Push, ControlTabClick, null);
            m_btnControl.Location = new Point(x, y);
            m_btnControl.Size = new Size(115, 23);
            m_btnControl.IsPushed = true;
            m_btnControl.ButtonState = MPButton.State.Selected;
            Controls.Add(m_btnControl);
            x += m_btnControl.Size.Width;

            m_btnAutomation = new MPButton();
            m_btnAutomation.Initialize("PLANE_AUTOMATION", MPButton.Type.Push, AutomationTabClick, null);
            m_btnAutomation.Location = new Point(x, y);
            m_btnAutomation.Size = new Size(115, 23);
            m_btnAutomation.IsPushed = false;
            m_btnAutomation.ButtonState = MPButton.State.Normal;
            Controls.Add(m_btnAutomation);

            // Mode Buttons
            m_btnModes = new MPButton[6];
            x = (MainForm.INSPECTOR_WIDTH - (34 * 6) - 10) / 2;
            y += 34;
            for (uint i = 0; i < 6; ++i)
            {
                m_btnModes[i] = new MPButton();
                m_btnModes[i].Initialize("PLANE_MODE" + (i + 1).ToString(), MPButton.Type.Push, ModeClick, PushButtonRelease);
                m_btnModes[i].Location = new Point(x, y);
                m_btnModes[i].Size = new Size(34, 34);
                m_btnModes[i].Tag = i;
                m_btnModes[i].ButtonState = (i == (int)Plane.DEFAULT_MODES[m_plane]) ? MPButton.State.Selected : MPButton.State.Normal;
                m_btnModes[i].IsPushed = (i == (int)Plane.DEFAULT_MODES[m_plane]);
                m_btnModes[i].TabIndex = 2;
                m_btnModes[i].Name = System.Enum.GetName(typeof(Plane.PlaneMode), i);
                Controls.Add(m_btnModes[i]);

                x += m_btnModes[i].Size.Width + 2;
            }

            // Auto Buttons
            m_btnAuto = new MPButton[7];
            x = (MainForm.INSPECTOR_WIDTH - (34 * 7) - 10) / 2;
            for (uint i = 0; i < 7; ++i)
            {
                m_btnAuto[i] = new MPButton();
                m_btnAuto[i].Initialize("PLANE_AUTO" + i.ToString(), MPButton.Type.Push, AutoClick, PushButtonRelease);
                m_btnAuto[i].Location = new Point(x, y);
                m_btnAuto[i].Size = new Size(34, 34);
                m_btnAuto[i].Tag = i;
                m_btnAuto[i].ButtonState = (i == (int)Plane.DEFAULT_AUTO[m_plane]) ? MPButton.State.Selected : MPButton.State.Normal;
                m_btnAuto[i].IsPushed = (i == (int)Plane.DEFAULT_AUTO[m_plane]);
                m_btnAuto[i].TabIndex = 2;
                m_btnAuto[i].Name = System.Enum.GetName(typeof(Plane.PlaneAuto), i);
                m_btnAuto[i].Visible = false;
                Controls.Add(m_btnAuto[i]);

                x += m_btnAuto[i].Size.Width + 2;
            }

            m_mappingLabels = new List<Label>();
            m_mappingComboBoxes = new List<MPComboBox>();
            foreach (string mapping in m_mappings.Keys)
            {
                AddMetaParameter(mapping);
            }

            m_autoLabels = new List<Label>();
            m_autoValues = new List<Label>();
            m_autoSliders = new List<MPHSlider>();
            AddAutomationParameters();

            UpdateMappingControls();
        }

        private void AddMetaParameter(string name)
        {
            AddLabel(name);
            AddComboBox(name);
        }

        private void AddLabel(string name)
        {
            Label label = new Label();
            label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            label.Location = new Point(0, 0);
            label.Name = name;
            label.Size = new Size(LABEL_WIDTH, 20);
            label.Text = name;
            label.TextAlign = ContentAlignment.MiddleRight;
            label.Font = m_font;
            label.ForeColor = Color.White;
            label.BackColor = Colors.MainformBackground;
            Controls.Add(label);
            m_mappingLabels.Add(label);
        }

        private void AddComboBox(string name)
        {
            MPComboBox comboBox = new MPComboBox(new Point(0, 0), 150, ComboValueChanged);
            comboBox.Name = name;
            comboBox.BackColor = Colors.MainformBackground;
            comboBox.SelectedIndex = 0;
            comboBox.Items = Globals.APIClient.MetaParameters;
            Controls.Add(comboBox);
            m_mappingComboBoxes.Add(comboBox);
        }

        public void UpdateMappingControls()
        {
            int y = 116;
            for (int i = 0; i < m_mappingLabels.Count; ++i)
            {
                if (m_mappingsPerMode[m_selectedMode].Contains(m_mappingLabels[i].Name))
                {
                    m_mappingLabels[i].Location = new Point(0, y);
                    m_mappingComboBoxes[i].Location = new Point(LABEL_WIDTH + 10, y - 1);
                    m_mappingLabels[i].Visible = m_btnControl.IsPushed;
                    m_mappingComboBoxes[i].Visible = m_btnControl.IsPushed;
                    y += 30;
                }
                else
                {
                    m_mappingLabels[i].Visible = false;
                    m_mappingComboBoxes[i].Visible = false;
                }
            }
        }

        private void AddAutomationParameters()
        {
            int y = 116;
            foreach (string param in m_automationParameters.Keys)
            {
                Label label = new Label();
                label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                label.Location = new Point(0, y);
                label.Name = param;
                label.Size = new Size(LABEL_WIDTH, 20);
                label.Text = param;
                label.TextAlign = ContentAlignment.MiddleRight;
                label.Font = m_font;
                label.ForeColor = Color.White;
                label.BackColor = Colors.MainformBackground;
                label.Visible = false;
                Controls.Add(label);
                m_autoLabels.Add(label);

                MPHSlider slider = new MPHSlider(new Point(LABEL_WIDTH + 10, y - 1), 100,
                                                    (param == "Random") ? 0 : 1, 100f, SliderValueChanged);
                slider.Value = m_automationParameters[param];
                slider.Visible = false;
                slider.Text = param;
                Controls.Add(slider);
                m_autoSliders.Add(slider);

                Label value = new Label();
                value.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                value.Location = new Point(LABEL_WIDTH + 20 + 112, y);
                value.Name = param;
                value.Size = new Size(30, 20);
                value.Text = m_automationParameters[param].ToString("N0");
                value.TextAlign = ContentAlignment.MiddleLeft;
                value.Font = m_font;
                value.ForeColor = Color.White;
                value.BackColor = Colors.MainformBackground;
                value.Visible = false;
                Controls.Add(value);
                m_autoValues.Add(value);

                y += 30;
            }
        }

        public void UpdateAutomationControls()
        {
            bool visible = m_btnAutomation.IsPushed;
            foreach (var btn in m_btnAuto)
            {
                btn.Visible = visible;
            }

            for (int i = 0; i < m_autoSliders.Count; ++i)
            {
                m_autoLabels[i].Visible = visible;
                m_autoSliders[i].Visible = visible;
                m_autoValues[i].Visible = visible;
            }
        }

        public void UpdateAutomation()
        {
            m_btnControl.IsPushed = true;
            m_btnControl.ButtonState = MPButton.State.Selected;
            ControlTabClick(null);

            for (int i = 0; i < m_autoSliders.Count; ++i)
            {
                MPHSlider slider = m_autoSliders[i];
                slider.Value = m_automationParameters[slider.Text];
                m_autoValues[i].Text = slider.Value.ToString("N0");
            }

            foreach (var autoButton in m_btnAuto)
            {
                if (autoButton.Name != m_selectedAutomation.ToString())
                {
                    autoButton.IsPushed = false;
                    autoButton.ButtonState = MPButton.State.Normal;
                }
                else
                {
                    autoButton.IsPushed = true;
                    autoButton.ButtonState = MPButton.State.Selected;
                }
            }
        }

        public void UpdateMode(Plane.PlaneMode mode)
        {
            m_selectedMode = mode;

            foreach (var modeButton in m_btnModes)
            {
                if (modeButton.Name != mode.ToString())
                {
                    modeButton.IsPushed = false;
                    modeButton.ButtonState = MPButton.State.Normal;
                }
                else
                {
                    modeButton.IsPushed = true;
                    modeButton.ButtonState = MPButton.State.Selected;
                }
            }

            UpdateMappingControls();

            List<string> mappingNames = new List<string>(m_mappings.Keys);
            for (int i = 0; i < m_mappingComboBoxes.Count; ++i)
            {
                if (m_mappings[mappingNames[i]] == "--- none ---")
                {
                    m_mappingComboBoxes[i].SelectedIndex = 0;
                }
                else
                {
                    m_mappingComboBoxes[i].SelectedIndex = Globals.APIClient.MetaParameters.IndexOf(m_mappings[mappingNames[i]]);
                }
                m_mappingComboBoxes[i].Refresh();
            }
        }

        public void RefreshMetaParameters()
        {
            foreach (MPComboBox comboBox in m_mappingComboBoxes)
            {
                string itemToSelect = comboBox.Items[comboBox.SelectedIndex];
                comboBox.Items = Globals.APIClient.MetaParameters;

                if (!comboBox.Items.Contains(m_mappings[comboBox.Name]))
                {
                    m_mappings[comboBox.Name] = "--- none ---";
                    comboBox.SelectedIndex = 0;
                }
                else
                {
                    comboBox.SelectedIndex = comboBox.Items.IndexOf(itemToSelect);
                }
                comboBox.Refresh();
            }
        }

        public bool IsMappingEnabled(string mapping)
        {
            foreach (MPComboBox comboBox in m_mappingComboBoxes)
            {
                if (m_mappingsPerMode[m_selectedMode].Contains(comboBox.Name) && comboBox.Name == mapping)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Delegates

        private void ModeClick(MPButton button)
        {
            foreach (var modeButton in m_btnModes)
            {
                if (modeButton.Name != button.Name)
                {
                    modeButton.IsPushed = false;
                    modeButton.ButtonState = MPButton.State.Normal;
                }
            }

            uint index = (uint)button.Tag;
            m_selectedMode = (Plane.PlaneMode)index;
            Globals.MainForm.Planes[m_plane].Mode = m_selectedMode;
            UpdateMappingControls();
        }

        private void PushButtonRelease(MPButton button)
        {
            if (!button.IsPushed)
            {
                button.IsPushed = true;
                button.ButtonState = MPButton.State.Selected;
            }
        }

        private void AutoClick(MPButton button)
        {
            foreach (var autoButton in m_btnAuto)
            {
                if (autoButton.Name != button.Name)
                {
                    autoButton.IsPushed = false;
                    autoButton.ButtonState = MPButton.State.Normal;
                }
            }

            uint index = (uint)button.Tag;
            m_selectedAutomation = (Plane.PlaneAuto)index;
            Globals.MainForm.Planes[m_plane].Automation = m_selectedAutomation;
            Globals.MainForm.Planes[m_plane].Refresh();

            UpdateAutomationControls();
        }

        private void ControlTabClick(MPButton button)
        {
            m_btnAutomation.IsPushed = false;
            m_btnAutomation.ButtonState = MPButton.State.Normal;
            m_btnAutomation.Refresh();
            SwitchControls();
        }

        private void AutomationTabClick(MPButton button)
        {
            m_btnControl.IsPushed = false;
            m_btnControl.ButtonState = MPButton.State.Normal;
            m_btnControl.Refresh();
            SwitchControls();
        }

        private void SwitchControls()
        {
            bool isControl = m_btnControl.IsPushed;

            foreach (var btn in m_btnModes)
            {
                btn.Visible = isControl;
            }

            foreach (var lbl in m_mappingLabels)
            {
                lbl.Visible = isControl;
            }

            foreach (var cmb in m_mappingComboBoxes)
            {
                cmb.Visible = isControl;
            }

            foreach (var btn in m_btnAuto)
            {
                btn.Visible = !isControl;
            }

            foreach (var sld in m_autoSliders)
            {
                sld.Visible = !isControl;
            }

            foreach (var lbl in m_autoLabels)
            {
                lbl.Visible = !isControl;
            }

            foreach (var lbl in m_autoValues)
            {
                lbl.Visible = !isControl;
            }

            if (isControl)
            {
                UpdateMappingControls();
            }
            else
            {
                UpdateAutomationControls();
            }
        }

        private void ComboValueChanged(MPComboBox comboBox)
        {
            m_mappings[comboBox.Name] = (comboBox.SelectedIndex == 0) ? "--- none ---" : comboBox.Items[comboBox.SelectedIndex];
        }

        private void SliderValueChanged(MPHSlider slider)
        {
            List<string> names = new List<string>(m_automationParameters.Keys);
            m_autoValues[names.IndexOf(slider.Text)].Text = slider.Value.ToString("N0");
            m_automationParameters[slider.Text] = slider.Value;
        }

        private void Inspector_Paint(object sender, PaintEventArgs e)
        {
            Graphics gPaint = e.Graphics;
            gPaint.Clear(Colors.MainformBackground);

            gPaint.DrawImage(m_bmpHeaders[m_plane], 0, 0, m_bmpHeaders[m_plane].Width, m_bmpHeaders[m_plane].Height);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Inspector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "Inspector";
            this.Load += new System.EventHandler(this.Inspector_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Inspector_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
