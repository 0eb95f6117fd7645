/*
 * Provides two static float helpers: the straight-line distance between two points, and limiting a
 * value to a range.
 */
using System;
using System.Drawing;

namespace MetaPlanes
{
    // various helpful functions
    public class MathUtils
    {
        public static float Distance(PointF pt1, PointF pt2)
        {
            return (float)Math.Sqrt((pt2.X - pt1.X) * (pt2.X - pt1.X) + (pt2.Y - pt1.Y) * (pt2.Y - pt1.Y));
        }

        public static float Clamp(float value, float min, float max)
        {
            float newValue = value;
            if (newValue < min) newValue = min;
            // The upper bound is checked last, so when min exceeds max the result is max, e.g.
            // Clamp(5, 10, 0) gives 0.
            if (newValue > max) newValue = max;
            return newValue;
        }
    }
}
