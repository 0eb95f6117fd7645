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

        private static readonly int COMBO_HEIGHT = 22;

        #region Attributes

        private List<string> m_items;
        private int m_selectedIndex = 0;
        private string m_arrowState = "NORMAL";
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
            m_dropDown.Closed += (sender, e) => SetArrowState("NORMAL");
        }

        #endregion

        #region Events processing

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Bitmap left = Resources.MP_COMBO_LEFT_NORMAL;
            Bitmap right = Resources.MP_COMBO_RIGHT_NORMAL;
            Bitmap arrow = (Bitmap)Resources.ResourceManager.GetObject("MP_COMBO_ARROW_" + m_arrowState);
            int arrowX = Width - right.Width - arrow.Width;

            // the left picture is stretched under the text, the right one closes the box
            g.DrawImage(left, 0, 0, arrowX, Height);
            g.DrawImage(arrow, arrowX, 0, arrow.Width, Height);
            g.DrawImage(right, Width - right.Width, 0, right.Width, Height);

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
            SetArrowState("HOVER");
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!m_dropDown.Visible)
                SetArrowState("NORMAL");
        }

        /// <summary>
        /// Opens the list of Items below the box; picking one selects it and calls the delegate.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || m_items == null)
                return;

            m_dropDown.Items.Clear();
            for (int i = 0; i < m_items.Count; ++i)
            {
                int index = i;
                ToolStripMenuItem item = new ToolStripMenuItem(m_items[i]);
                item.Checked = (i == m_selectedIndex);
                item.Click += (sender, args) => PickItem(index);
                m_dropDown.Items.Add(item);
            }
            SetArrowState("SELECTED");
            m_dropDown.Show(this, new Point(0, Height));
        }

        private void PickItem(int index)
        {
            m_selectedIndex = index;
            Refresh();
            if (m_valueChanged != null)
                m_valueChanged(this);
        }

        private void SetArrowState(string state)
        {
            m_arrowState = state;
            Invalidate();
        }

        #endregion
    }
}
