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
        // the pictures are loaded once for all sliders, not on every paint or move
        private static readonly Bitmap m_bmpLeft = Resources.MP_SLIDER_LEFT_NORMAL;
        private static readonly Bitmap m_bmpRight = Resources.MP_SLIDER_RIGHT_NORMAL;
        private static readonly Bitmap m_bmpKnobNormal = Resources.MP_KNOB_NORMAL;
        private static readonly Bitmap m_bmpKnobHover = Resources.MP_KNOB_HOVER;
        private static readonly Bitmap m_bmpKnobSelected = Resources.MP_KNOB_SELECTED;

        #region Attributes

        private float m_minimum;
        private float m_maximum;
        private float m_value;
        private Bitmap m_knob = m_bmpKnobNormal;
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
            int knobX = KnobLeft(m_knob.Width);
            int trackY = (Height - m_bmpLeft.Height) / 2;

            g.DrawImage(m_bmpLeft, 0, trackY, knobX + m_knob.Width / 2, m_bmpLeft.Height);
            g.DrawImage(m_bmpRight, knobX + m_knob.Width / 2, trackY, Width - knobX - m_knob.Width / 2, m_bmpRight.Height);
            g.DrawImage(m_knob, knobX, (Height - m_knob.Height) / 2, m_knob.Width, m_knob.Height);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            SetKnob(m_bDragging ? m_bmpKnobSelected : m_bmpKnobHover);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!m_bDragging)
                SetKnob(m_bmpKnobNormal);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;

            m_bDragging = true;
            SetKnob(m_bmpKnobSelected);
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
            SetKnob(ClientRectangle.Contains(e.Location) ? m_bmpKnobHover : m_bmpKnobNormal);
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
            int knobWidth = m_bmpKnobNormal.Width;
            float ratio = MathUtils.Clamp((float)(x - knobWidth / 2) / (Width - knobWidth), 0f, 1f);
            Value = m_minimum + ratio * (m_maximum - m_minimum);
            if (m_valueChanged != null)
                m_valueChanged(this);
        }

        private void SetKnob(Bitmap knob)
        {
            m_knob = knob;
            Invalidate();
        }

        #endregion
    }
}
