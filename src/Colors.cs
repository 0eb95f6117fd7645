using System.Drawing;

namespace MetaPlanes
{
    /// <summary>
    /// The program's palette; the plane tables are indexed by plane ID 0..3.
    /// </summary>
    public static class Colors
    {
        public static readonly Color MainformBackground = Color.FromArgb(38, 38, 42);
        public static readonly Color MainformTitlebar = Color.FromArgb(24, 24, 27);
        public static readonly Color TitleLine = Color.FromArgb(90, 90, 98);

        public static readonly Color[] PlaneColor =
        {
            Color.FromArgb(40, 70, 110),
            Color.FromArgb(40, 100, 60),
            Color.FromArgb(110, 80, 30),
            Color.FromArgb(100, 40, 90)
        };

        public static readonly Color[] DotColor =
        {
            Color.FromArgb(110, 180, 255),
            Color.FromArgb(110, 230, 140),
            Color.FromArgb(255, 190, 80),
            Color.FromArgb(240, 110, 220)
        };

        /// <summary>
        /// The dot's colour while the plane is automated.
        /// </summary>
        public static readonly Color DotColorAuto = Color.FromArgb(255, 70, 60);
    }
}
