/*
 * Shows a dot on a unit square and turns each dot position into control values sent as text
 * commands. The dot moves by a left-button drag, by the numpad keys, or through UpdateAutomation.
 * Each of these paths stores the point in m_newPoint and calls UpdateMetaParameters. That method
 * derives position, speed, closeness to the centre and corners, and angle, and sends each value
 * through SetMetaParameterValue when this plane's inspector maps it and has it enabled.
 * Coordinates run from 0 to 1 with Y pointing up, so screen Y is flipped both when reading the
 * mouse and when painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using MetaPlanes.Properties;
using static MetaPlanes.MainForm;

namespace MetaPlanes.Controls {
    public partial class Plane : UserControl {

        /// <summary>
        /// The values double as indexes into m_bmpMode, so their order must match the order of the
        /// background bitmaps.
        /// </summary>
        public enum PlaneMode {
            Normal,
            VerticalLine,
            Sphere,
            Up,
            Corner,
            Mixer,
        }

        /// <summary>
        /// None leaves the dot to the mouse and keys; any other value lets UpdateAutomation drive
        /// it, and the mouse handlers then do nothing.
        /// </summary>
        public enum PlaneAuto {
            None,
            LeftRight,
            Diagonal,
            Circle,
            SineLeftRight,
            SineUpDown,
            Lissajous,
        }

        public PlaneMode Mode {
            get {
                return m_mode;
            }
            set {
                m_mode = value;
                Refresh();
            }
        }

        public PlaneAuto Automation {
            get { return m_automation; }
            set { m_automation = value; }
        }

        /// <summary>
        /// Setting both points makes the next speed reading measure from here; this sends no
        /// parameters and only repaints.
        /// </summary>
        public PointF DotPosition   {
            get { return m_lastPoint; }
            set {
                m_lastPoint = value;
                m_newPoint = value;
                Refresh();
            }
        }

        /// <summary>
        /// Reference points in plane space, where Y grows upward, so TOP_LEFT is (0, 1).
        /// </summary>
        readonly PointF CENTER      = new PointF(0.5f, 0.5f);
        readonly PointF TOP_LEFT    = new PointF(  0f, 1.0f);
        readonly PointF TOP_RIGHT   = new PointF(1.0f, 1.0f);
        readonly PointF BOTTOM_LEFT = new PointF(  0f,   0f);
        readonly PointF BOTTOM_RIGHT = new PointF(1.0f, 0.0f);

        /// <summary>
        /// Dot diameter in pixels, as used by Plane_Paint.
        /// </summary>
        readonly float DOT_SIZE         = 20;

        /// <summary>
        /// Indexed by plane ID in the constructor, so only IDs 0 to 3 work; a larger ID throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static readonly PlaneMode[] DEFAULT_MODES = new PlaneMode[] {
            PlaneMode.Sphere,
            PlaneMode.Up,
            PlaneMode.Corner,
            PlaneMode.Mixer,
        };

        public static readonly PlaneAuto[] DEFAULT_AUTO = new PlaneAuto[] {
            PlaneAuto.None,
            PlaneAuto.None,
            PlaneAuto.None,
            PlaneAuto.None,
        };

        /// <summary>
        /// Loaded once for all planes and indexed by (Int16)PlaneMode, so entry n is the background
        /// for the mode with value n.
        /// </summary>
        static readonly Bitmap[] m_bmpMode = new Bitmap[] {
            (Bitmap)Resources.ResourceManager.GetObject("MP_PLANE_BKGND1"),
            (Bitmap)Resources.ResourceManager.GetObject("MP_PLANE_BKGND2"),
            (Bitmap)Resources.ResourceManager.GetObject("MP_PLANE_BKGND3"),
            (Bitmap)Resources.ResourceManager.GetObject("MP_PLANE_BKGND4"),
            (Bitmap)Resources.ResourceManager.GetObject("MP_PLANE_BKGND5"),
            (Bitmap)Resources.ResourceManager.GetObject("MP_PLANE_BKGND6"),
        };

        Int32               m_ID                    = -1;
        PlaneMode           m_mode                  = PlaneMode.Mixer;
        Plane.PlaneAuto     m_automation;
        /// <summary>
        /// True right after a press places the dot; UpdateMetaParameters then skips Speed, because
        /// m_lastPoint holds no real previous position.
        /// </summary>
        Boolean             m_bFirstPoint           = true;
        PointF              m_newPoint              = new PointF(0.5f, 0.5f);
        PointF              m_lastPoint             = new PointF(0.5f, 0.5f);
        Boolean             m_bDrawing              = false;
        /// <summary>
        /// Each plane seeds with the same value, so every plane starts from the same noise
        /// sequence.
        /// </summary>
        Random              m_random                = new Random(4568);
        /// <summary>
        /// m_autoStartY gives the fixed height for LeftRight automation and stays 0 until
        /// StartAutomation sets it to 0.5.
        /// </summary>
        float               m_autoStartX, m_autoStartY;

        public Plane(Int32 ID) {
            m_ID        = ID;
            m_mode      = DEFAULT_MODES[ID];

            InitializeComponent();
        }

        private void Plane_Paint(Object sender, PaintEventArgs e) {
            Graphics g  = e.Graphics;
            g.Clear( Colors.PlaneColor[m_ID] );
            // The background is drawn at its own pixel size from the top-left corner, not
            // stretched to the control.
            g.DrawImage( m_bmpMode[(Int16)m_mode], 0, 0, m_bmpMode[(Int16)m_mode].Width, m_bmpMode[(Int16)m_mode].Height );

            g.SmoothingMode     = SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // Plane Y is flipped to screen Y, and half the dot size is subtracted so the dot
            // centres on the point; at (0.5, 0.5) on a 200 by 200 control the rectangle starts at
            // (90, 90).
            RectangleF rect     = new RectangleF(m_newPoint.X * this.Width - DOT_SIZE / 2, (1 - m_newPoint.Y) * this.Height - DOT_SIZE / 2, DOT_SIZE, DOT_SIZE);
            Color color         = m_automation == PlaneAuto.None ? Colors.DotColor[m_ID] : Colors.DotColorAuto;        // change color if in auto mode
            using ( SolidBrush brush = new SolidBrush(color) )
                g.FillEllipse(brush, rect);
        }

        private void Plane_MouseDown(Object sender, MouseEventArgs e) {
            // A left press counts only while the plane is not automated, so a drag cannot compete
            // with the automation over the dot.
            if ( e.Button == MouseButtons.Left && m_automation == PlaneAuto.None ) {
                m_bFirstPoint   = true;
                // With m_bFirstPoint set, the press sends position and zone values but no Speed,
                // since there is no prior point to measure from.
                m_lastPoint     = PointF.Empty;
                float normX     = (float)e.X / PLANE_SIZEX;
                // Pixels are divided by PLANE_SIZEX and PLANE_SIZEY and Y is inverted, so the
                // bottom edge reads 0 and the top reads 1; the clamp keeps a drag outside the
                // control on the border.
                float normY     = 1 - (float)e.Y / PLANE_SIZEY;
                normX           = MathUtils.Clamp(normX, 0f, 1f);
                normY           = MathUtils.Clamp(normY, 0f, 1f);

                UpdateDot(normX, normY);
                Globals.MainForm.TriggerPlay();
                m_bDrawing = true;
                this.Refresh();
            }
        }

        private void Plane_MouseUp(Object sender, MouseEventArgs e) {
            if ( e.Button == MouseButtons.Left && m_automation == PlaneAuto.None ) {
                m_bFirstPoint   = false;
                m_bDrawing      = false;

                Globals.MainForm.TriggerStop();
            }
        }

        private void Plane_MouseMove(Object sender, MouseEventArgs e) {
            if ( m_automation == PlaneAuto.None ) {
                // A move counts only after a left press on this plane has set m_bDrawing, and only
                // while the left button is still held.
                if ( !m_bDrawing ) return;
                if ( e.Button != MouseButtons.Left ) return;

                // From the first move on, Speed is reported, measured from the previous point.
                m_bFirstPoint   = false;
                float normX     = (float)e.X / PLANE_SIZEX;
                float normY     = 1 - (float)e.Y / PLANE_SIZEY;
                normX           = MathUtils.Clamp(normX, 0f, 1f);
                normY           = MathUtils.Clamp(normY, 0f, 1f);

                m_newPoint = new PointF(normX, normY);
                UpdateMetaParameters();

                this.Refresh();
            }
        }

        protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData) {
            Boolean bControl = (keyData & Keys.Control) != 0;
            UInt16 numData  = (UInt16)keyData;
            // Casting to UInt16 drops the modifier bits, so a modified key still matches. The
            // keypad layout maps onto the square: NumPad1 gives number 0, which is (0, 0) at the
            // bottom left. NumPad5 gives 4, which is (0.5, 0.5). NumPad9 gives 8, which is (1, 1).
            if (numData >= (UInt16)Keys.NumPad1 && numData <= (UInt16)Keys.NumPad9) {
                int number  = numData - (UInt16)Keys.NumPad1;
                var x       = number % 3;
                var y       = number / 3;
                // With Ctrl held, every plane in the main form's list jumps to the same grid point
                // and sends its own mapped values.
                if (bControl) {
                    var planes  = Globals.MainForm.Planes;
                    foreach (var plane in planes) {
                        plane.UpdateDot(x * 0.5f, y * 0.5f);
                    }
                } else {
                    UpdateDot(x * 0.5f, y * 0.5f);
                }
                // Returning true marks the key as handled, so it is not passed on.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Used by mouse presses and keypad jumps; it sends the values at once instead of waiting
        /// for a move.
        /// </summary>
        public void UpdateDot(float x, float y) {
            m_newPoint = new PointF(x, y);
            UpdateMetaParameters();
            Refresh();
        }

        public void StartAutomation() {
            if ( m_automation == PlaneAuto.None ) return;
            m_autoStartX    = 0.5f;
            m_autoStartY    = 0.5f;
        }

        public void StopAutomation() {
        }

        public void UpdateAutomation(double time) {
            if ( m_automation == PlaneAuto.None ) return;
            float freqChange    = (101 - Globals.MainForm.Inspectors[m_ID].AutomationParameters["Frequency"]);
            float randomness    = Globals.MainForm.Inspectors[m_ID].AutomationParameters["Random"];
            float scaleX        = 102 - Globals.MainForm.Inspectors[m_ID].AutomationParameters["Scale X"];
            // The swing amplitude is 1 / scale. A Scale X of 100 gives s = 2 and scaleX of about
            // 2.0, so X swings about ±0.5. A Scale X of 0 gives 101.9, or about ±0.01.
            scaleX              = (float)(1.9 + 100 * Math.Exp(7 * scaleX / 102) / Math.Exp(7));
            float scaleY        = 102 - Globals.MainForm.Inspectors[m_ID].AutomationParameters["Scale Y"];
            scaleY              = (float)(1.9 + 100 * Math.Exp(7 * scaleY / 102) / Math.Exp(7));

            float autoX = 0, autoY = 0;

            // A higher Frequency makes freqMult smaller and the motion faster. Frequency 51 gives
            // freqChange 50 and freqMult 10^0 = 1, Frequency 1 gives 10, and Frequency 100 gives
            // about 0.105.
            float freqMult = (float)Math.Pow(10, (freqChange / 50) - 1);
            switch ( m_automation) {

                case PlaneAuto.LeftRight:
                autoX = 0.5f + (float)Math.Sin(time / freqMult) / scaleX;
                // Only X moves; Y stays at m_autoStartY.
                autoY = m_autoStartY;

                break;  // X axis swinging

                case PlaneAuto.Diagonal:
                autoX = 0.5f + (float)Math.Sin(time / freqMult) / scaleX;
                autoY = 0.5f + (float)Math.Sin(time / freqMult) / scaleY;

                break;  // X Y diagonal

                case PlaneAuto.Circle:
                autoX = 0.5f + (float)Math.Cos(time / freqMult) / scaleX;
                autoY = 0.5f + (float)Math.Sin(time / freqMult) / scaleY;

                break;  // Circular

                case PlaneAuto.SineLeftRight:
                // Doubling freqMult halves the base rate. The other axis runs five times faster,
                // and its quarter-cycle phase shift starts it at its peak.
                freqMult *= 2;
                autoX = 0.5f + (float)Math.Sin(5.0 * time / freqMult + Math.PI / 2) / scaleX;
                autoY = 0.5f + (float)Math.Sin(1.0 * time / freqMult) / scaleY;

                break;

                case PlaneAuto.SineUpDown:
                freqMult *= 2;
                autoX = 0.5f + (float)Math.Sin(1.0 * time / freqMult) / scaleX;
                autoY = 0.5f + (float)Math.Sin(5.0 * time / freqMult + Math.PI / 2) / scaleY;

                break;

                case PlaneAuto.Lissajous:
                // Rates in a 3 to 2 ratio trace a closed figure that repeats every 2π·freqMult of
                // time.
                autoX = 0.5f + (float)Math.Sin(3.0 * time / freqMult) / scaleX;
                autoY = 0.5f + (float)Math.Sin(2.0 * time / freqMult) / scaleY;

                break;  // Lissajous pattern
            }

            float noise = 0;
            // LeftRight leaves X without noise and without a clamp; every other mode jitters X and
            // clamps it to 0..1.
            if ( m_automation != PlaneAuto.LeftRight) {
                // The noise lies in [-0.005·Random, 0.005·Random), so a Random of 100 can shift a
                // coordinate by up to 0.5.
                noise       = 0.01f * randomness * ((float)m_random.NextDouble()-0.5f);
                autoX      += noise;
                if ( autoX < 0 ) autoX = 0;
                if ( autoX > 1 ) autoX = 1;
            }

            // Y always gets noise and a clamp, including the fixed height of LeftRight.
            noise       = 0.01f * randomness * ((float)m_random.NextDouble() - 0.5f);
            autoY      += noise;
            if ( autoY < 0 ) autoY = 0;
            if ( autoY > 1 ) autoY = 1;

            m_newPoint = new PointF(autoX, autoY);
            UpdateMetaParameters();

            Refresh();
        }

        /// <summary>
        /// Looks up the meta parameter that this plane's inspector maps to the given source name,
        /// and sends nothing if the source is unmapped or disabled. The value goes out with two
        /// decimals in invariant culture, so 0.456 becomes 0.46 whatever the system locale.
        /// </summary>
        private void SetMetaParameterValue( String mapping, float value ) {
            String metaParamName = Globals.MainForm.Inspectors[m_ID].Mappings[mapping];
            if ( metaParamName != "--- none ---" && Globals.MainForm.Inspectors[m_ID].IsMappingEnabled( mapping ) ) {
                String cmd = "set_metavalue" + " BY_NAME " +"\"" + metaParamName + "\" " + value.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
                Globals.APIClient.SendCommand(cmd);
            }
        }

        private void UpdateMetaParameters() {
            float x         = m_newPoint.X;
            float y         = m_newPoint.Y;

            // x/y position parameters
            SetMetaParameterValue("Pos X", x);
            SetMetaParameterValue("Pos Y", y);

            // speed-based parameters
            float speed     = 0f;
            if ( !m_bFirstPoint ) {
                float dist  = MathUtils.Distance(m_lastPoint, m_newPoint);
                float factor = 3f;
                // A step of 0.1 across the square gives a speed of 0.3; steps of a third or more
                // saturate at 1.
                speed       = dist * factor;
                speed       = MathUtils.Clamp(speed, 0f, 1f);
                SetMetaParameterValue("Speed", speed);
            }
            // This is overwritten only after Speed is computed, so the next call measures this
            // step.
            m_lastPoint     = m_newPoint;

            float center, topLeft, topRight, bottomLeft, bottomRight;
            // The corners lie sqrt(0.5) from CENTER, and scaling by 2/sqrt(2) maps that to 1, so
            // center runs from 1 at the middle to 0 at a corner.
            center          = MathUtils.Distance(m_newPoint, CENTER);
            center          *= 2 / (float)Math.Sqrt(2);
            center          = 1 - center;
            // Corner values start as raw distances: 0 at that corner and up to sqrt(2), about
            // 1.41, at the opposite one. Only the modes below turn them into closeness.
            topLeft         = MathUtils.Distance(m_newPoint, TOP_LEFT);
            topRight        = MathUtils.Distance(m_newPoint, TOP_RIGHT);
            bottomLeft      = MathUtils.Distance(m_newPoint, BOTTOM_LEFT);
            bottomRight     = MathUtils.Distance(m_newPoint, BOTTOM_RIGHT);

            // Scaling by sqrt(2)/2 and subtracting from 1 gives 1 at the corner and 0 at the
            // opposite corner. Corner mode converts only top right, while Mixer converts all four.
            if ( m_mode == PlaneMode.Corner ) {
                topRight    *= (float)Math.Sqrt(2) / 2;
                topRight    = 1 - topRight;
            } else if ( m_mode == PlaneMode.Mixer ) {
                topLeft     *= (float)Math.Sqrt(2) / 2;
                topLeft     = 1 - topLeft;
                topRight    *= (float)Math.Sqrt(2) / 2;
                topRight    = 1 - topRight;
                bottomLeft  *= (float)Math.Sqrt(2) / 2;
                bottomLeft  = 1 - bottomLeft;
                bottomRight *= (float)Math.Sqrt(2) / 2;
                bottomRight = 1 - bottomRight;
            } else if ( m_mode == PlaneMode.VerticalLine ) {
                // VerticalLine replaces center with a curve in X alone, peaking at 1 for x = 0.5
                // and falling to 0 at either edge; x = 0.25 gives 0.5^3 = 0.125.
                if (x <= 0.5f) {
                    center  = (float)Math.Pow(x * 2.0f, 3.0);
                } else {
                    center  = (float)Math.Pow((1.0f - x) * 2.0f, 3.0);
                }
            }

            SetMetaParameterValue("Center", center);
            SetMetaParameterValue("Top Left", topLeft);
            SetMetaParameterValue("Top Right", topRight);
            SetMetaParameterValue("Bottom Left", bottomLeft);
            SetMetaParameterValue("Bottom Right", bottomRight);

            float angle     = (float)Math.Atan2(m_newPoint.Y - 0.5f, m_newPoint.X - 0.5f);    // range +-180degs
            // Maps -π..π to 0..1: right of centre gives 0.5, straight up 0.75, left 1 and straight
            // down 0.25. The exact centre also gives 0.5, since Atan2(0, 0) is 0.
            angle           = ( angle / (float)Math.PI + 1 ) * 0.5f;
            SetMetaParameterValue("Angle", angle);
        }

    }
}
