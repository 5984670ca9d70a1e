/*
 * Names three time span units: hour, day and week.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace SelsaRen.Restore.Controls
{
    public enum TimeInterval
    {
        Hour,
        Day,
        Week
    }
}
