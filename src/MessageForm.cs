/*
 * Builds a fixed-width borderless dialog whose height fits the wrapped message, then adds
 * MPButtons along the bottom right that set DialogResult. The constructor measures the text and
 * sizes the window before placing the buttons, because AddButton reads ClientSize.Height. OnPaint
 * draws the title bar, title, icon, message and a one-pixel frame itself, since the form has no
 * system border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MetaPlanes.Controls;

namespace MetaPlanes
{
    /// <summary>
    /// The program's borderless message dialog: an icon, a title, a text and OK or Yes/No buttons.
    /// </summary>
    public class MessageForm : Form
    {
        public enum MessageType { Info, Warning, Error, Question }
        public enum MessageButtons { Ok, YesNo }

        private static readonly int FORM_WIDTH = 420;
        private static readonly int TITLE_HEIGHT = 30;
        private static readonly int BORDER = 16;
        private static readonly int ICON_SIZE = 32;
        private static readonly int BUTTON_WIDTH = 80;
        private static readonly int BUTTON_HEIGHT = 24;

        #region Attributes

        private string m_title;
        private string m_message;
        private Bitmap m_icon;
        private Rectangle m_textRect;

        #endregion

        #region Initialization

        public MessageForm(string title, string message, MessageType type, MessageButtons buttons)
        {
            m_title = title;
            m_message = message;
            // Loads the picture named from the type in capitals, such as MP_MB_ICON_WARNING.
            m_icon = (Bitmap)Properties.Resources.ResourceManager.GetObject("MP_MB_ICON_" + type.ToString().ToUpper());

            Text = title;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            DoubleBuffered = true;
            BackColor = Colors.MainformBackground;

            // the text wraps beside the icon and the window grows with it
            int textX = BORDER * 2 + ICON_SIZE;
            Size textSize = TextRenderer.MeasureText(message, Font, new Size(FORM_WIDTH - textX - BORDER, 0), TextFormatFlags.WordBreak);
            m_textRect = new Rectangle(textX, TITLE_HEIGHT + BORDER, FORM_WIDTH - textX - BORDER, Math.Max(ICON_SIZE, textSize.Height));
            ClientSize = new Size(FORM_WIDTH, m_textRect.Bottom + BORDER + BUTTON_HEIGHT + BORDER);

            if (buttons == MessageButtons.Ok)
            {
                AddButton("OK", DialogResult.OK, 1);
            }
            else
            {
                // Place 1 is the rightmost, so No sits to the right of Yes.
                AddButton("NO", DialogResult.No, 1);
                AddButton("YES", DialogResult.Yes, 2);
            }
        }

        /// <summary>
        /// Adds a button at the given place counted from the right; a click closes the dialog
        /// with its result.
        /// </summary>
        private void AddButton(string pictureName, DialogResult result, int place)
        {
            MPButton button = new MPButton();
            // Setting DialogResult on a form shown modally closes it with that result.
            button.Initialize(pictureName, MPButton.Type.Normal, (MPButton b) => { DialogResult = result; }, null);
            // The button's Name is its picture name, which lets callers find a button by name.
            button.Name = pictureName;
            button.Size = new Size(BUTTON_WIDTH, BUTTON_HEIGHT);
            // Place 1 gives x = 420-88-8 = 324, so the button ends 16 pixels from the right edge;
            // place 2 gives 236, leaving an 8-pixel gap between the buttons.
            button.Location = new Point(FORM_WIDTH - (BUTTON_WIDTH + BORDER / 2) * place - BORDER / 2, ClientSize.Height - BORDER - BUTTON_HEIGHT);
            button.BackColor = Color.Transparent;
            Controls.Add(button);
        }

        #endregion

        #region Events processing

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Colors.MainformBackground);

            using (SolidBrush titleBrush = new SolidBrush(Colors.MainformTitlebar))
                g.FillRectangle(titleBrush, 0, 0, Width, TITLE_HEIGHT);
            using (Font titleFont = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(g, m_title, titleFont, new Rectangle(BORDER, 0, Width - BORDER * 2, TITLE_HEIGHT),
                    Color.White, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);

            g.DrawImage(m_icon, BORDER, TITLE_HEIGHT + BORDER, ICON_SIZE, ICON_SIZE);
            // Uses the same WordBreak flag and width as the measurement, so the text fits the
            // height computed for it.
            TextRenderer.DrawText(g, m_message, Font, m_textRect, Color.White, TextFormatFlags.WordBreak | TextFormatFlags.Left);

            // Width-1 and Height-1 are used because DrawRectangle covers one pixel more than the
            // size it is given.
            using (Pen borderPen = new Pen(Colors.TitleLine, 1))
                g.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
        }

        #endregion
    }
}
