/*
 * Paints a time axis and its marks onto a Graphics, one element per method, so the caller builds
 * the timeline by calling them in turn, later drawings over earlier ones. Every vertical
 * coordinate comes from Axis, which keeps the line, bands, markers, ticks and thumb on one
 * horizontal line. The methods keep no state, and each pen or font they make is disposed within
 * the call.
 */
using System;
using System.Drawing;
using System.Globalization;
using SelsaRen.Restore.Controls;

namespace SelsaRen.Restore.Helpers
{
    /// <summary>
    /// Draws the parts of the timeline. Positions are pixels from the timeline rectangle's left
    /// edge. Checkpoint markers are filled with their brush alone, as the timeline tells backup
    /// types apart by the colour under the mouse.
    /// </summary>
    public static class TimelineRenderer
    {
        private const int AxisOffset = 10;

        /// <summary>
        /// The axis sits 10 pixels below the rectangle's middle: for Top 0 and Height 60 it is at y
        /// 40, which leaves room above it for the thumb's handle.
        /// </summary>
        private static int Axis(Rectangle rectangle)
        {
            return rectangle.Top + rectangle.Height / 2 + AxisOffset;
        }

        public static void DrawBackground(Graphics g, Rectangle rectangle, Brush brush)
        {
            g.FillRectangle(brush, rectangle);
        }

        public static void DrawFlatTimeline(Graphics g, Rectangle rectangle, Brush brush)
        {
            using (var pen = new Pen(brush, 2))
            {
                // Leaves 30 pixels clear at each end of the rectangle.
                g.DrawLine(pen, rectangle.Left + 30, Axis(rectangle), rectangle.Right - 30, Axis(rectangle));
            }
        }

        /// <summary>The span that log backups cover, as a band along the axis.</summary>
        public static void DrawCheckSegment(Graphics g, Rectangle rectangle, int start, int end, Brush brush)
        {
            // The band spans axis-4 to axis+4, and its width is at least one pixel, so a span
            // whose end equals its start still shows.
            g.FillRectangle(brush, rectangle.Left + start, Axis(rectangle) - 4, Math.Max(1, end - start), 9);
        }

        public static void DrawFullBackupCheckpoint(Graphics g, Rectangle rectangle, int value, Brush brush)
        {
            // A 13 by 25 block centred on value: for value 100 it covers x 94 to 106, larger than
            // the 9 by 19 differential marker.
            g.FillRectangle(brush, rectangle.Left + value - 6, Axis(rectangle) - 12, 13, 25);
        }

        public static void DrawDifferentialBackupCheckpoint(Graphics g, Rectangle rectangle, int value, Brush brush)
        {
            g.FillRectangle(brush, rectangle.Left + value - 4, Axis(rectangle) - 9, 9, 19);
        }

        public static void DrawHourInterval(Graphics g, Rectangle rectangle, DateTime start, int count, int width, Brush brush)
        {
            // Integer arithmetic truncates each label to whole minutes: with count 7, tick 1 reads
            // start plus 8 minutes and tick 2 start plus 17.
            DrawTicks(g, rectangle, count, width, brush, i => start.AddMinutes(60 * i / count).ToString("HH:mm", CultureInfo.InvariantCulture));
        }

        public static void DrawDayInterval(Graphics g, Rectangle rectangle, DateTime start, int count, int width, Brush brush)
        {
            // Only the first tick shows the date, which keeps the later labels short; with count 6
            // they step by 4 hours.
            DrawTicks(g, rectangle, count, width, brush, i => start.AddHours(24 * i / count).ToString(i == 0 ? "ddd d MMM HH:mm" : "HH:mm", CultureInfo.InvariantCulture));
        }

        public static void DrawWeekInterval(Graphics g, Rectangle rectangle, DateTime start, int count, int width, Brush brush)
        {
            DrawTicks(g, rectangle, count, width, brush, i => start.AddDays(i).ToString("ddd d MMM", CultureInfo.InvariantCulture));
        }

        /// <summary>The selected moment: a line across the axis with a handle on top.</summary>
        public static void DrawThumb(Graphics g, Rectangle rectangle, int position, TimeInterval interval, Brush brush)
        {
            int x = rectangle.Left + position, axis = Axis(rectangle);
            using (var pen = new Pen(brush, 2))
            {
                // The line runs from axis-22 to axis+22, past the full backup marker's reach of
                // 12, so it stays visible where it crosses one.
                g.DrawLine(pen, x, axis - 22, x, axis + 22);
            }
            // The handle is a downward triangle 12 pixels wide, with its tip on the line's top.
            g.FillPolygon(brush, new[] { new Point(x - 6, axis - 30), new Point(x + 6, axis - 30), new Point(x, axis - 22) });
        }

        private static void DrawTicks(Graphics g, Rectangle rectangle, int count, int width, Brush brush, Func<int, string> label)
        {
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            using (var pen = new Pen(brush))
            {
                // count + 1 ticks close the last interval at count times width, and that closing
                // tick gets no label because no interval starts there.
                for (int i = 0; i <= count; i++)
                {
                    int x = rectangle.Left + i * width;
                    g.DrawLine(pen, x, Axis(rectangle) - 5, x, Axis(rectangle) + 5);
                    if (i < count)
                    {
                        // Each label sits 16 pixels below the axis and 2 to the right of its tick.
                        g.DrawString(label(i), font, brush, x + 2, Axis(rectangle) + 16);
                    }
                }
            }
        }
    }
}
