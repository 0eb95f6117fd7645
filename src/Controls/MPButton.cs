/*
 * Draws a button from three resource bitmaps, one per State, and switches between them on mouse
 * events. PictureName loads the bitmaps, and Initialize also sets the Type and the two callbacks.
 * The mouse handlers change ButtonState, whose setter repaints. A Normal button shows Selected
 * only while pressed, and calls onClick when the left button is released inside it. A Push button
 * toggles m_bPushed on each release inside it, stays Selected while pushed, and calls onClick or
 * onRelease to match.
 */
namespace MetaPlanes.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A button drawn with the resource pictures MP_[PictureName]_BTN_[STATE].
    /// </summary>
    public class MPButton : UserControl
    {
        #region Types

        public enum Type
        {
            Normal,
            Push
        }

        public enum State
        {
            Normal,
            Hover,
            Selected
        }

        public delegate void ButtonDelegate(MPButton button);

        #endregion

        #region Attributes

        private Type m_type = Type.Normal;
        private State m_state = State.Normal;
        private bool m_bPushed = false;
        private string m_pictureName = "";
        /// <summary>
        /// Indexed by (int)State, so it relies on the three State values being 0, 1 and 2; a null
        /// entry makes OnPaint draw nothing for that state.
        /// </summary>
        private Bitmap[] m_pictures = new Bitmap[3];
        private ButtonDelegate m_onClick;
        private ButtonDelegate m_onRelease;

        #endregion

        #region Properties

        /// <summary>
        /// Setting the state repaints the button.
        /// </summary>
        public State ButtonState
        {
            get
            {
                return m_state;
            }
            set
            {
                m_state = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Setting IsPushed only stores the flag; it changes neither ButtonState nor the picture,
        /// and calls no delegate.
        /// </summary>
        public bool IsPushed
        {
            get
            {
                return m_bPushed;
            }
            set
            {
                m_bPushed = value;
            }
        }

        public string PictureName
        {
            get
            {
                return m_pictureName;
            }
            set
            {
                // the three state pictures are loaded once, not on every paint
                m_pictureName = value;
                // Builds names such as MP_[name]_BTN_NORMAL, _HOVER and _SELECTED;
                // ResourceManager.GetObject returns null for a name it lacks.
                foreach (State state in System.Enum.GetValues(typeof(State)))
                {
                    m_pictures[(int)state] = (Bitmap)Properties.Resources.ResourceManager.GetObject("MP_" + m_pictureName + "_BTN_" + state.ToString().ToUpper());
                }
                Invalidate();
            }
        }

        #endregion

        #region Constructor

        public MPButton()
        {
            // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, and
            // SupportsTransparentBackColor lets callers set a transparent BackColor.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
            | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// onClick runs on a click (a Push button: when it becomes pushed), onRelease when a
        /// pushed Push button is clicked again; either may be null.
        /// </summary>
        public void Initialize(string pictureName, Type type, ButtonDelegate onClick, ButtonDelegate onRelease)
        {
            PictureName = pictureName;
            m_type = type;
            m_onClick = onClick;
            m_onRelease = onRelease;
        }

        #endregion

        #region Events processing

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap picture = m_pictures[(int)m_state];
            if (picture != null)
            {
                e.Graphics.DrawImage(picture, ClientRectangle);
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            // Only the Normal state turns to Hover, so a pushed Push button keeps its Selected
            // picture while the mouse is over it.
            if (m_state == State.Normal)
            {
                ButtonState = State.Hover;
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            // A Normal button that is pressed and then dragged off goes back to Normal; a pushed
            // Push button stays Selected.
            if (m_state == State.Hover || (m_type == Type.Normal && m_state == State.Selected))
            {
                ButtonState = State.Normal;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A Push button does not change on press; it toggles on release.
            if (e.Button == MouseButtons.Left && m_type == Type.Normal)
            {
                ButtonState = State.Selected;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;

            // e.Location is in client coordinates, so releasing outside the bounds cancels the
            // click: no delegate runs, and a Push button keeps its pushed state.
            bool inside = ClientRectangle.Contains(e.Location);
            if (m_type == Type.Normal)
            {
                ButtonState = inside ? State.Hover : State.Normal;
                if (inside && m_onClick != null)
                    m_onClick(this);
            }
            else if (inside && !m_bPushed)
            {
                // Example: a Push button's first release inside sets pushed and Selected and calls
                // onClick; the second release inside clears it, shows Normal and calls onRelease.
                m_bPushed = true;
                ButtonState = State.Selected;
                if (m_onClick != null)
                    m_onClick(this);
            }
            else if (inside)
            {
                m_bPushed = false;
                ButtonState = State.Normal;
                if (m_onRelease != null)
                    m_onRelease(this);
            }
        }

        #endregion
    }
}
