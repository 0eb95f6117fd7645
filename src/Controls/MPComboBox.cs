/*
 * Shows the selected string of Items in a box built from a stretched left bitmap, an arrow bitmap
 * and a right bitmap, and lets the user pick another string from a ContextMenuStrip. A left press
 * rebuilds the menu from Items and opens it below the box. Clicking an entry runs PickItem, which
 * stores the index, repaints and calls the delegate given to the constructor. The arrow picture
 * follows the mouse: hover on enter, selected while the list is open, and normal when the list
 * closes or the mouse leaves while the list is shut.
 */
namespace MetaPlanes.Controls
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using MetaPlanes.Properties;

    /// <summary>
    /// A drop-down list drawn with the MP_COMBO_* pictures; a click opens the list of Items.
    /// </summary>
    public class MPComboBox : UserControl
    {
        public delegate void ComboDelegate(MPComboBox comboBox);

        /// <summary>
        /// The constructor forces this height; only the width comes from the caller.
        /// </summary>
        private static readonly int COMBO_HEIGHT = 22;
        // the pictures are loaded once for all combo boxes, not on every paint
        private static readonly Bitmap m_bmpLeft = Resources.MP_COMBO_LEFT_NORMAL;
        private static readonly Bitmap m_bmpRight = Resources.MP_COMBO_RIGHT_NORMAL;
        private static readonly Bitmap m_bmpArrowNormal = Resources.MP_COMBO_ARROW_NORMAL;
        private static readonly Bitmap m_bmpArrowHover = Resources.MP_COMBO_ARROW_HOVER;
        private static readonly Bitmap m_bmpArrowSelected = Resources.MP_COMBO_ARROW_SELECTED;

        #region Attributes

        private List<string> m_items;
        /// <summary>
        /// Starts at 0; an index outside Items, or null Items, paints the box with no text.
        /// </summary>
        private int m_selectedIndex = 0;
        private Bitmap m_arrow = m_bmpArrowNormal;
        private ComboDelegate m_valueChanged;
        private ContextMenuStrip m_dropDown = new ContextMenuStrip();

        #endregion

        #region Properties

        public List<string> Items
        {
            get
            {
                return m_items;
            }
            set
            {
                m_items = value;
            }
        }

        /// <summary>
        /// Setting the index does not repaint; the callers call Refresh().
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return m_selectedIndex;
            }
            set
            {
                m_selectedIndex = value;
            }
        }

        #endregion

        #region Constructor

        public MPComboBox(Point location, int width, ComboDelegate valueChanged)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
            | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);

            Location = location;
            Size = new Size(width, COMBO_HEIGHT);
            m_valueChanged = valueChanged;
            // Closing the list, whether by a pick or by clicking elsewhere, brings the arrow back
            // to normal.
            m_dropDown.Closed += (sender, e) => SetArrow(m_bmpArrowNormal);
        }

        #endregion

        #region Events processing

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Example: with Width 150, a 6-pixel right bitmap and an 18-pixel arrow, arrowX is
            // 126; the left bitmap fills 0..126, the arrow 126..144, the right bitmap 144..150,
            // and the text box runs from 4 to 124.
            int arrowX = Width - m_bmpRight.Width - m_arrow.Width;

            // the left picture is stretched under the text, the right one closes the box
            g.DrawImage(m_bmpLeft, 0, 0, arrowX, Height);
            g.DrawImage(m_arrow, arrowX, 0, m_arrow.Width, Height);
            g.DrawImage(m_bmpRight, Width - m_bmpRight.Width, 0, m_bmpRight.Width, Height);

            if (m_items != null && m_selectedIndex >= 0 && m_selectedIndex < m_items.Count)
            {
                Rectangle textRect = new Rectangle(4, 0, arrowX - 6, Height);
                TextRenderer.DrawText(g, m_items[m_selectedIndex], Font, textRect, Color.White,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            SetArrow(m_bmpArrowHover);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            // While the list is open, the selected arrow stays even though the mouse has left the
            // box.
            if (!m_dropDown.Visible)
                SetArrow(m_bmpArrowNormal);
        }

        /// <summary>
        /// Opens the list of Items below the box; picking one selects it and calls the delegate.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || m_items == null)
                return;

            // The list is rebuilt on each press, so any change to Items since the last press shows
            // up.
            m_dropDown.Items.Clear();
            for (int i = 0; i < m_items.Count; ++i)
            {
                // Each lambda needs its own copy; capturing i would give every entry the loop's
                // final value.
                int index = i;
                ToolStripMenuItem item = new ToolStripMenuItem(m_items[i]);
                item.Checked = (i == m_selectedIndex);
                item.Click += (sender, args) => PickItem(index);
                m_dropDown.Items.Add(item);
            }
            SetArrow(m_bmpArrowSelected);
            m_dropDown.Show(this, new Point(0, Height));
        }

        private void PickItem(int index)
        {
            m_selectedIndex = index;
            // Refresh paints at once, before the delegate runs; the delegate is called even when
            // the already selected entry is picked again.
            Refresh();
            if (m_valueChanged != null)
                m_valueChanged(this);
        }

        private void SetArrow(Bitmap arrow)
        {
            m_arrow = arrow;
            Invalidate();
        }

        #endregion
    }
}
