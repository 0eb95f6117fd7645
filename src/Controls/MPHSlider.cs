namespace MetaPlanes.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using MetaPlanes.Properties;

    /// <summary>
    /// A horizontal slider drawn with the MP_SLIDER_* pictures and an MP_KNOB_* knob; Text holds
    /// the name of the value it sets.
    /// </summary>
    public class MPHSlider : UserControl
    {
        public delegate void SliderDelegate(MPHSlider slider);

        private static readonly int SLIDER_HEIGHT = 22;

        #region Attributes

        private float m_minimum;
        private float m_maximum;
        private float m_value;
        private string m_knobState = "NORMAL";
        private bool m_bDragging = false;
        private SliderDelegate m_valueChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Setting the value repaints the slider without calling the delegate.
        /// </summary>
        public float Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                Invalidate();
            }
        }

        #endregion

        #region Constructor

        public MPHSlider(Point location, int width, float minimum, float maximum, SliderDelegate valueChanged)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
            | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);

            Location = location;
            Size = new Size(width, SLIDER_HEIGHT);
            m_minimum = minimum;
            m_maximum = maximum;
            m_value = minimum;
            m_valueChanged = valueChanged;
        }

        #endregion

        #region Events processing

        /// <summary>
        /// The knob travels between the two ends of the control; the track left of it is drawn
        /// with the LEFT picture and the rest with the RIGHT picture.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Bitmap left = Resources.MP_SLIDER_LEFT_NORMAL;
            Bitmap right = Resources.MP_SLIDER_RIGHT_NORMAL;
            Bitmap knob = (Bitmap)Resources.ResourceManager.GetObject("MP_KNOB_" + m_knobState);
            int knobX = KnobLeft(knob.Width);
            int trackY = (Height - left.Height) / 2;

            g.DrawImage(left, 0, trackY, knobX + knob.Width / 2, left.Height);
            g.DrawImage(right, knobX + knob.Width / 2, trackY, Width - knobX - knob.Width / 2, right.Height);
            g.DrawImage(knob, knobX, (Height - knob.Height) / 2, knob.Width, knob.Height);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            SetKnobState(m_bDragging ? "SELECTED" : "HOVER");
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!m_bDragging)
                SetKnobState("NORMAL");
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;

            m_bDragging = true;
            SetKnobState("SELECTED");
            MoveTo(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_bDragging)
                MoveTo(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;

            m_bDragging = false;
            SetKnobState(ClientRectangle.Contains(e.Location) ? "HOVER" : "NORMAL");
        }

        #endregion

        #region Helpers

        private int KnobLeft(int knobWidth)
        {
            float ratio = (m_value - m_minimum) / (m_maximum - m_minimum);
            return (int)(MathUtils.Clamp(ratio, 0f, 1f) * (Width - knobWidth));
        }

        /// <summary>
        /// Puts the knob's centre under x, within the range, and reports the new value.
        /// </summary>
        private void MoveTo(int x)
        {
            int knobWidth = Resources.MP_KNOB_NORMAL.Width;
            float ratio = MathUtils.Clamp((float)(x - knobWidth / 2) / (Width - knobWidth), 0f, 1f);
            Value = m_minimum + ratio * (m_maximum - m_minimum);
            if (m_valueChanged != null)
                m_valueChanged(this);
        }

        private void SetKnobState(string state)
        {
            m_knobState = state;
            Invalidate();
        }

        #endregion
    }
}
