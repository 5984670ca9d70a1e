/*
 * A WinForms timeline control that shows backup checkpoints inside an hour, day or week window
 * around a selected date, and lets the user pick a restore point by dragging a red thumb.
 * Initialize loads each backup set's date and type into a sorted map. Painting derives the window
 * from the current date via GetDateTimeNormalized and maps dates to pixels with
 * GetValueByDateTime, while mouse input maps pixels back with GetDateTimeByValue. Each selection
 * passes through OnDateTimeChanged, which stores the date, repaints and raises DateTimeChanged.
 * After a drag or a navigation step, the magnet methods snap the date to a checkpoint unless it
 * lies between the earliest full backup and the last transaction log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Engine;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using SelsaRen.Restore.Helpers;

namespace SelsaRen.Restore.Controls
{
    /// <summary>
    /// Holds one selected date; the visible window, the thumb pixel and the navigation checks are
    /// all recomputed from it and m_timeInterval each time they are used.
    /// </summary>
    public class Timeline : XtraUserControl
    {
        /// <summary>
        /// Horizontal inset in pixels on each side of the client area; the drawable strip starts
        /// this far from the left edge and is twice this narrower than the control.
        /// </summary>
        private const int XSIDEOFFSET = 30;

        /// <summary>
        /// Set when a left press starts outside the strip, so the following drag is ignored and the
        /// release skips snapping.
        /// </summary>
        private bool m_mouseDownOutOfClientRect;
        /// <summary>
        /// Thumb x in pixels relative to the strip's left edge, not to the control; each paint
        /// overwrites it from the current date.
        /// </summary>
        private int m_thumbPosition;
        /// <summary>
        /// Drawable strip in client coordinates; set on resize, and during each paint its width is
        /// rounded down to a whole number of interval columns.
        /// </summary>
        private Rectangle m_timelineRectangle;

        private IContainer components;

        /// <summary>
        /// The three backup colors are also compared against sampled screen pixels in OnMouseUp, so
        /// those literals must change together with these brushes.
        /// </summary>
        private Brush DifferentialBackupBrush = new SolidBrush(Color.FromArgb(77, 130, 184));
        private Brush FullBackupBrush = new SolidBrush(Color.FromArgb(104, 164, 144));
        /// <summary>
        /// One backup type per date, kept in ascending date order, which First, Last and the
        /// forward scans rely on.
        /// </summary>
        private SortedDictionary<DateTime, BackupType> m_checkPoints = new SortedDictionary<DateTime, BackupType>();
        private DateTime m_currentDateTime = DateTime.Now;

        private TimeInterval m_timeInterval = TimeInterval.Day;
        /// <summary>
        /// Shared system brush; Dispose leaves it alone because this control did not create it.
        /// </summary>
        private Brush ThumbBrush = Brushes.Red;
        private Brush TransactionLogBackupBrush = new SolidBrush(Color.FromArgb(179, 179, 179));

        public Timeline()
        {
            InitializeComponent();

            // Double buffering, with all painting done in WM_PAINT, keeps the frequent Refresh
            // calls during a drag from flickering.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Raised by OnDateTimeChanged with the chosen date, also when that date equals the current
        /// one.
        /// </summary>
        public event Action<DateTime> DateTimeChanged; 

        /// <summary>
        /// Changing the interval repaints a new window around the same date but raises no
        /// DateTimeChanged.
        /// </summary>
        public TimeInterval TimeInterval
        {
            get { return m_timeInterval; }
            set
            {
                m_timeInterval = value;
                Refresh();
            }
        }

        private DateTime CurrentDateTime
        {
            get { return m_currentDateTime; }
            set
            {
                // The equality check skips a repaint when the date does not move; this setter
                // itself raises no DateTimeChanged.
                if (m_currentDateTime == value)
                    return;

                m_currentDateTime = value;
                Refresh();
            }
        }

        private int ThumbPosition
        {
            get { return m_thumbPosition; }
            set
            {
                // Accepts only client x within [Left, Right) of the strip. Because the client
                // rectangle starts at 0, subtracting XSIDEOFFSET makes the value strip-relative
                // before it is turned into a date and announced.
                if (value < m_timelineRectangle.Left || value >= m_timelineRectangle.Right)
                    return;

                m_thumbPosition = value - XSIDEOFFSET;

                OnDateTimeChanged(GetDateTimeByValue(m_thumbPosition));
            }
        }

        /// <summary>
        /// True when some checkpoint lies before the start of the current window; for example, in
        /// Day view on Tuesday 14:00, any checkpoint before Tuesday 00:00.
        /// </summary>
        public bool CanGoLeft()
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            var previousCheckPoints = m_checkPoints.Where(c => c.Key < startDateTime);
            if (previousCheckPoints != null && previousCheckPoints.Count() > 0)            
                return true;

            return false;
        }

        /// <summary>
        /// True when some checkpoint lies strictly after the window end, which is the start of the
        /// next window.
        /// </summary>
        public bool CanGoRight()
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            var nextCheckPoints = m_checkPoints.Where(c => c.Key > endDateTime);
            if (nextCheckPoints != null && nextCheckPoints.Count() > 0)            
                return true;

            return false;
        }

        /// <summary>
        /// Steps back one interval. The shifted date is kept as it is when it falls strictly
        /// between the earliest full backup and the last transaction log; otherwise the date jumps
        /// to the latest checkpoint before the current window, and with none it snaps through
        /// MagnetThumb.
        /// </summary>
        public void GoLeft()
        {
            DateTime currentDateTime = m_currentDateTime;

            if(m_timeInterval == TimeInterval.Hour)
                currentDateTime = currentDateTime.Subtract(new TimeSpan(1, 0, 0));
            else if (m_timeInterval == TimeInterval.Day)
                currentDateTime = currentDateTime.Subtract(new TimeSpan(1, 0, 0, 0));
            else
                currentDateTime = currentDateTime.Subtract(new TimeSpan(7, 0, 0, 0));

            DateTime startDateTime;
            DateTime endDateTime;            
            GetDateTimeNormalized(currentDateTime, out startDateTime, out endDateTime);

            DateTime? latestFullDateTime = null;
            DateTime? latestTransactionLogDateTime = null;

            // In sorted order the first branch catches the earliest Database checkpoint, while the
            // second keeps overwriting and so ends on the last TransactionLog checkpoint.
            foreach (var checkPoint in m_checkPoints)
            {
                if (latestFullDateTime == null && checkPoint.Value == BackupType.Database)
                    latestFullDateTime = checkPoint.Key;
                else if (checkPoint.Value == BackupType.TransactionLog)
                    latestTransactionLogDateTime = checkPoint.Key;
            }

            if (latestFullDateTime != null && latestTransactionLogDateTime != null)
            {
                if (currentDateTime > latestFullDateTime && currentDateTime < latestTransactionLogDateTime)
                {
                    OnDateTimeChanged(currentDateTime);
                    return;
                }
            }

            // The fallback uses the window of the unshifted date. Example: in Day view on Tuesday
            // 09:00, with the shifted Monday 09:00 outside the log span and checkpoints on
            // Saturday and on Sunday 22:00, the date jumps to Sunday 22:00.
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            var previousCheckPoints = m_checkPoints.Where(c => c.Key < startDateTime);
            if (previousCheckPoints != null && previousCheckPoints.Count() > 0)
            {
                OnDateTimeChanged(previousCheckPoints.Last().Key);
                return;
            }

            MagnetThumb();
        }

        /// <summary>
        /// Mirror of GoLeft: one interval forward, else the earliest checkpoint after the current
        /// window, else MagnetThumb.
        /// </summary>
        public void GoRight()
        {
            DateTime currentDateTime = m_currentDateTime;

            if (m_timeInterval == TimeInterval.Hour)
                currentDateTime = currentDateTime.Add(new TimeSpan(1, 0, 0));
            else if (m_timeInterval == TimeInterval.Day)
                currentDateTime = currentDateTime.Add(new TimeSpan(1, 0, 0, 0));
            else
                currentDateTime = currentDateTime.Add(new TimeSpan(7, 0, 0, 0));

            DateTime startDateTime;
            DateTime endDateTime;
            GetDateTimeNormalized(currentDateTime, out startDateTime, out endDateTime);

            DateTime? latestFullDateTime = null;
            DateTime? latestTransactionLogDateTime = null;

            foreach (var checkPoint in m_checkPoints)
            {
                if (latestFullDateTime == null && checkPoint.Value == BackupType.Database)
                    latestFullDateTime = checkPoint.Key;
                else if (checkPoint.Value == BackupType.TransactionLog)
                    latestTransactionLogDateTime = checkPoint.Key;
            }

            if (latestFullDateTime != null && latestTransactionLogDateTime != null)
            {
                if (currentDateTime > latestFullDateTime && currentDateTime < latestTransactionLogDateTime)
                {
                    OnDateTimeChanged(currentDateTime);
                    return;
                }
            }

            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            var nextCheckPoints = m_checkPoints.Where(c => c.Key > endDateTime);
            if (nextCheckPoints != null && nextCheckPoints.Count() > 0)
            {
                OnDateTimeChanged(nextCheckPoints.First().Key);
                return;
            }

            MagnetThumb();
        }

        /// <summary>
        /// Rebuilds the checkpoint map from every backup set of every file; Enum.Parse throws
        /// ArgumentException when a set's type name is not a BackupType member.
        /// </summary>
        internal void Initialize(BackupFileCollection backups, DateTime? stopAt)
        {
            m_checkPoints = new SortedDictionary<DateTime, BackupType>();

            foreach (IBackupFile backupFile in backups)
            {
                foreach (IBackupsetInfo backupsetRow in backupFile.GetBackupsets())
                {
                    var type = (BackupType)Enum.Parse(typeof(BackupType), backupsetRow.BackupType);

                    // On a duplicate date the first backup set seen keeps its type and later ones
                    // are dropped.
                    if (m_checkPoints.ContainsKey(backupsetRow.Date) == false)
                        m_checkPoints.Add(backupsetRow.Date, type);
                }
            }

            // A requested stop time is shown first and then snapped; without one the newest
            // checkpoint is selected, and with no checkpoints the current time.
            if (stopAt != null)
            {
                OnDateTimeChanged(stopAt.Value);
                MagnetThumb();
            }
            else if (m_checkPoints.Count > 0)
                OnDateTimeChanged(m_checkPoints.Last().Key);
            else
                OnDateTimeChanged(DateTime.Now);            
        }

        /// <summary>
        /// Sets the date from outside without raising DateTimeChanged, repaints, waits 200 ms on
        /// the calling thread and then snaps; the snap raises the event whenever it picks a
        /// checkpoint.
        /// </summary>
        internal void SetCurrentDateTime(DateTime value)
        {
            if (CurrentDateTime == value)
                return;

            CurrentDateTime = value;

            System.Threading.Thread.Sleep(200);

            MagnetThumb();
        }

        /// <summary>
        /// A left press inside the strip moves the thumb at once; a press outside only marks the
        /// drag to be ignored.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                if (e.Location.X < m_timelineRectangle.Left || e.Location.X >= m_timelineRectangle.Right)
                {
                    m_mouseDownOutOfClientRect = true;
                    return;
                }

                ThumbPosition = e.Location.X;
            }
        }

        /// <summary>
        /// Dragging keeps updating the date, and ThumbPosition drops positions outside the strip,
        /// so the thumb stays at its last valid spot.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (e.Button == MouseButtons.Left)
            {
                if (m_mouseDownOutOfClientRect) return;
                ThumbPosition = e.Location.X;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                if (m_mouseDownOutOfClientRect)
                {
                    m_mouseDownOutOfClientRect = false;
                    return;
                }

                // The color under the cursor is read back from the screen to tell what the button
                // was released on. A full or differential marker snaps to that kind of backup,
                // transaction-log gray keeps the exact time, and anything else goes through
                // MagnetThumb.
                Color pixel = GetPixel(PointToScreen(e.Location));

                if (pixel == Color.FromArgb(104, 164, 144) /*full*/)
                    FullBackupMagnet();
                else if (pixel == Color.FromArgb(77, 130, 184) /*differential*/)
                    DiffBackupMagnet();
                else if (pixel != Color.FromArgb(179, 179, 179) /*transaction log*/)
                    MagnetThumb();

                Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // Interval rendering must run before the checkpoints and the thumb, because it trims
            // m_timelineRectangle.Width, which GetValueByDateTime uses for their x positions.
            RenderTimelineBase(e.Graphics);
            RenderTimelineIntervals(e.Graphics);
            RenderTimelineCheckpoints(e.Graphics);
            RenderTimelineThumb(e.Graphics);
        }

        /// <summary>
        /// Snaps to the latest differential backup within 7 px on either side of the thumb. In Day
        /// view with an 864 px strip (0.01 px per second) that band is 700 s, about 11.7 minutes
        /// each way; Enumerable.Last throws InvalidOperationException if none falls inside.
        /// </summary>
        private void DiffBackupMagnet()
        {
            var differentialBackups = m_checkPoints.Where(c => c.Value == BackupType.Differential).ToList();
            if (differentialBackups != null && differentialBackups.Count > 0)
            {
                var magnetFrom = GetDateTimeByValue(ThumbPosition - 7);
                var magnetTo = GetDateTimeByValue(ThumbPosition + 7);

                var diffBackupToReplace = differentialBackups.Where(c => c.Key > magnetFrom && c.Key < magnetTo).Last();
                OnDateTimeChanged(diffBackupToReplace.Key);
            }
        }

        /// <summary>
        /// Same as DiffBackupMagnet, but for Database backups and with a wider 9 px band, which is
        /// 900 s each way on the 864 px day strip.
        /// </summary>
        private void FullBackupMagnet()
        {
            var fullBackups = m_checkPoints.Where(c => c.Value == BackupType.Database).ToList();
            if (fullBackups != null && fullBackups.Count > 0)
            {
                var magnetFrom = GetDateTimeByValue(ThumbPosition - 9);
                var magnetTo = GetDateTimeByValue(ThumbPosition + 9);

                var fullBackupToReplace = fullBackups.Where(c => c.Key > magnetFrom && c.Key < magnetTo).Last();
                OnDateTimeChanged(fullBackupToReplace.Key);
            }
        }

        /// <summary>
        /// Turns a strip-relative x into a date in the current window by dividing by pixels per
        /// second. Example: Day view with width 864 gives 864 / 86400 = 0.01 px/s, so x 432 is
        /// 43200 s, which is noon; the seconds are truncated to whole numbers.
        /// </summary>
        private DateTime GetDateTimeByValue(int value)
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            long timelineTotalWidth = m_timelineRectangle.Width;
            TimeSpan intervalToNow = endDateTime - startDateTime;
            var timelineWidthPerSecond = timelineTotalWidth / intervalToNow.TotalSeconds;

            var valueInSeconds = value / timelineWidthPerSecond;

            return startDateTime + new TimeSpan(0,0,(int)valueInSeconds);
        }

        /// <summary>
        /// Finds the window that contains a date. Week goes back to Monday 00:00 and spans 7 days,
        /// Day truncates to midnight and spans 1 day, and any other interval truncates to the hour
        /// and spans 1 hour. Example: Wednesday 14:35 in Week view gives Monday 00:00 to the next
        /// Monday 00:00.
        /// </summary>
        private void GetDateTimeNormalized(DateTime currentDateTime, out DateTime startDateTime, out DateTime endDateTime)
        {
            startDateTime = currentDateTime;

            if (m_timeInterval == TimeInterval.Week)
            {
                while (startDateTime.DayOfWeek != DayOfWeek.Monday)
                    startDateTime = startDateTime - new TimeSpan(1, 0, 0, 0);

                startDateTime = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day, 0, 0, 0);
            }
            else if (m_timeInterval == TimeInterval.Day)
            {
                if(startDateTime.TimeOfDay != new TimeSpan(0,0,0))
                    startDateTime = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day, 0, 0, 0);
            }

            else if (startDateTime.TimeOfDay != new TimeSpan(startDateTime.Hour, 0, 0))
                startDateTime = new DateTime(startDateTime.Year, startDateTime.Month, startDateTime.Day, startDateTime.Hour, 0, 0);


            endDateTime = startDateTime;

            if (m_timeInterval == TimeInterval.Week)
                endDateTime = endDateTime + new TimeSpan(7, 0, 0, 0);
            else if (m_timeInterval == TimeInterval.Day)
                endDateTime = endDateTime + new TimeSpan(1, 0, 0, 0);
            else
                endDateTime = endDateTime + new TimeSpan(1, 0, 0);
        }

        /// <summary>
        /// Copies one screen pixel at the given screen point into a 1×1 bitmap, so it returns
        /// whatever is visible there, including other windows on top.
        /// </summary>
        private Color GetPixel(Point position)
        {
            using (var bmp = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(position, new Point(0, 0), new Size(1, 1));
                }
                return bmp.GetPixel(0, 0);
            }
        }

        /// <summary>
        /// Inverse of GetDateTimeByValue: seconds since the window start times pixels per second,
        /// so 18:00 on the 864 px day strip is 64800 × 0.01 = 648. Dates outside the window give
        /// values below 0 or beyond the width.
        /// </summary>
        private int GetValueByDateTime(DateTime checkPoint)
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            long timelineTotalWidth = m_timelineRectangle.Width;
            TimeSpan intervalToNow = endDateTime - startDateTime;
            
            var timelineWidthPerSecond = timelineTotalWidth / intervalToNow.TotalSeconds;

            return (int)((checkPoint - startDateTime).TotalSeconds * timelineWidthPerSecond);
        }

        /// <summary>
        /// Moves to the nearer of the last checkpoint strictly before the current date and the
        /// first strictly after it. A tie goes to the later one, a single side is taken as is, and
        /// with neither the date stays. Example: checkpoints at 10:00 and 13:00 around 11:00 pick
        /// 10:00.
        /// </summary>
        private void MagnetClosestBackup()
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            DateTime? magnetFrom = null;
            DateTime? magnetTo = null;

            foreach (var checkpoint in m_checkPoints)
            {
                if (checkpoint.Key < m_currentDateTime)
                    magnetFrom = checkpoint.Key;

                if (checkpoint.Key > m_currentDateTime)
                {
                    magnetTo = checkpoint.Key;
                    break;
                }
            }

            if (magnetFrom == null && magnetTo != null)
            {
                OnDateTimeChanged(magnetTo.Value);
                return;
            }
            else if (magnetTo == null && magnetFrom != null)
            {
                OnDateTimeChanged(magnetFrom.Value);
                return;
            }
            else if (magnetFrom != null && magnetTo != null)
            {
                var differenceFromLeft = m_currentDateTime - magnetFrom.Value;
                var differenceFromRight = magnetTo.Value - m_currentDateTime;

                if (differenceFromLeft < differenceFromRight)
                    OnDateTimeChanged(magnetFrom.Value);
                else
                    OnDateTimeChanged(magnetTo.Value);
            }
        }

        /// <summary>
        /// Dates before the first or after the last checkpoint are clamped to it. Inside that
        /// range, a date strictly between the earliest full backup and the last transaction log,
        /// both clipped to the window, is kept, and any other date goes to the closest checkpoint.
        /// Without any Database checkpoint, nothing moves.
        /// </summary>
        private void MagnetThumb()
        {
            if (m_checkPoints.Count > 0)
            {
                if (m_currentDateTime < m_checkPoints.First().Key)
                {
                    OnDateTimeChanged(m_checkPoints.First().Key);
                    return;
                }

                if (m_currentDateTime > m_checkPoints.Last().Key)
                {
                    OnDateTimeChanged(m_checkPoints.Last().Key);
                    return;
                }

                DateTime? latestFullDateTime = null;
                DateTime? latestTransactionLogDateTime = null;

                foreach (var checkPoint in m_checkPoints)
                {
                    if (latestFullDateTime == null && checkPoint.Value == BackupType.Database)
                        latestFullDateTime = checkPoint.Key;
                    else if (checkPoint.Value == BackupType.TransactionLog)
                        latestTransactionLogDateTime = checkPoint.Key;
                }

                if (latestFullDateTime != null)
                {
                    if (latestTransactionLogDateTime != null)
                    {
                        DateTime startDateTime, endDateTime;
                        GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

                        // Clipping example: in Day view on Tuesday, with the full backup on Monday
                        // and the last log on Wednesday, the kept span becomes Tuesday 00:00 to
                        // Wednesday 00:00.
                        if (latestFullDateTime < startDateTime)
                            latestFullDateTime = startDateTime;

                        if (latestTransactionLogDateTime > endDateTime)
                            latestTransactionLogDateTime = endDateTime;

                        if (m_currentDateTime > latestFullDateTime && m_currentDateTime < latestTransactionLogDateTime)
                            return;
                        MagnetClosestBackup();
                    }
                    else
                        MagnetClosestBackup();
                }
            }
        }

        /// <summary>
        /// Single path for selections: the date is stored and repainted when it differs, and
        /// listeners are notified every time.
        /// </summary>
        private void OnDateTimeChanged(DateTime value)
        {
            CurrentDateTime = value;

            if (DateTimeChanged != null)
                DateTimeChanged(value);
        }

        /// <summary>
        /// Returns a new brush on each call; callers dispose it through using.
        /// </summary>
        private Brush GetTextBrush()
        {
            return new SolidBrush(CommonSkins.GetSkin(LookAndFeel).TranslateColor(SystemColors.ControlText));
        }

        /// <summary>
        /// The background and base line span the whole client area, not only the inset strip.
        /// </summary>
        private void RenderTimelineBase(Graphics g)
        {            
            using (SolidBrush brush = new SolidBrush(CommonSkins.GetSkin(LookAndFeel)[CommonSkins.SkinButton].GetForeColor(DevExpress.Utils.Drawing.ObjectState.Normal)))
            using (Brush textBrush = GetTextBrush())
            {
                TimelineRenderer.DrawBackground(g, ClientRectangle, brush);
                TimelineRenderer.DrawFlatTimeline(g, ClientRectangle, textBrush);
            }
        }

        /// <summary>
        /// Draws one marker if the date lies within the window, ends included; transaction log
        /// checkpoints get no marker here, only the shaded segment.
        /// </summary>
        private void RenderTimelineCheckpoint(Graphics g, DateTime checkPoint, BackupType checkPointType)
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            if (checkPoint < startDateTime || checkPoint > endDateTime)
                return;

            var value = GetValueByDateTime(checkPoint);

            if (checkPointType == BackupType.Database)
                TimelineRenderer.DrawFullBackupCheckpoint(g, m_timelineRectangle, value, FullBackupBrush);
            else if (checkPointType == BackupType.Differential)
                TimelineRenderer.DrawDifferentialBackupCheckpoint(g, m_timelineRectangle, value, DifferentialBackupBrush);
        }

        private void RenderTimelineCheckpoints(Graphics g)
        {
            if (m_checkPoints == null) return;

            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            DateTime? latestFullDateTime = null;
            DateTime? latestTransactionLogDateTime = null;

            foreach (var checkPoint in m_checkPoints)
            {
                if (latestFullDateTime == null && checkPoint.Value == BackupType.Database)
                    latestFullDateTime = checkPoint.Key;
                else if (checkPoint.Value == BackupType.TransactionLog)
                    latestTransactionLogDateTime = checkPoint.Key;
            }

            // The shaded segment runs from the earliest full backup to the last transaction log,
            // clipped to the window. Comparisons with a null log date are false, so a missing log
            // stays null and no segment is drawn.
            if (latestFullDateTime != null)
            {
                if (latestFullDateTime < startDateTime)
                    latestFullDateTime = startDateTime;

                if (latestTransactionLogDateTime > endDateTime)
                    latestTransactionLogDateTime = endDateTime;

                if (latestFullDateTime != null && latestTransactionLogDateTime != null)
                {
                    int startPoint = GetValueByDateTime(latestFullDateTime.Value);
                    int endPoint = GetValueByDateTime(latestTransactionLogDateTime.Value);

                    TimelineRenderer.DrawCheckSegment(g, m_timelineRectangle, startPoint, endPoint, TransactionLogBackupBrush);
                }
            }

            // Full markers are drawn first and differential markers after them, so differentials
            // sit on top where they overlap.
            var checkpointKeyValuePairs = m_checkPoints.Where(c => c.Value == BackupType.Database);
            foreach (var fullBackupDateTime in checkpointKeyValuePairs.Select(c => c.Key).ToList())
                RenderTimelineCheckpoint(g, fullBackupDateTime, BackupType.Database);

            checkpointKeyValuePairs = m_checkPoints.Where(c => c.Value == BackupType.Differential);
            foreach (var differentialBackupDateTime in checkpointKeyValuePairs.Select(c => c.Key).ToList())
                RenderTimelineCheckpoint(g, differentialBackupDateTime, BackupType.Differential);
        }

        /// <summary>
        /// Splits the strip into 7 day columns for Week, 4 six-hour columns for Day and 4
        /// quarter-hour columns for Hour, and rounds the strip width down to a multiple of the
        /// column count. Example: width 1000 in Week view gives 142 px columns and a width of 994.
        /// </summary>
        private void RenderTimelineIntervals(Graphics g)
        {
            DateTime startDateTime, endDateTime;
            GetDateTimeNormalized(m_currentDateTime, out startDateTime, out endDateTime);

            int intervalCount, intervalWidth;

            if (m_timeInterval == TimeInterval.Week)
            {
                intervalCount = 7;
                intervalWidth = m_timelineRectangle.Width / intervalCount;
                m_timelineRectangle.Width = intervalCount * intervalWidth;
                
                using (Brush textBrush = GetTextBrush())
                    TimelineRenderer.DrawWeekInterval(g, m_timelineRectangle, startDateTime, intervalCount, intervalWidth, textBrush);
            }
            else if (m_timeInterval == TimeInterval.Day)
            {
                intervalCount = 4;
                intervalWidth = m_timelineRectangle.Width / intervalCount;
                m_timelineRectangle.Width = intervalCount * intervalWidth;

                using (Brush textBrush = GetTextBrush())
                    TimelineRenderer.DrawDayInterval(g, m_timelineRectangle, startDateTime, intervalCount, intervalWidth, textBrush);
            }
            else
            {
                intervalCount = 4;
                intervalWidth = m_timelineRectangle.Width / intervalCount;
                m_timelineRectangle.Width = intervalCount * intervalWidth;

                using (Brush textBrush = GetTextBrush())
                    TimelineRenderer.DrawHourInterval(g, m_timelineRectangle, startDateTime, intervalCount, intervalWidth, textBrush);
            }
        }

        private void RenderTimelineThumb(Graphics g)
        {
            // Recomputed from the date, so after a drag the thumb shows the snapped date rather
            // than the raw mouse x.
            m_thumbPosition = GetValueByDateTime(m_currentDateTime);

            TimelineRenderer.DrawThumb(g, m_timelineRectangle, m_thumbPosition, m_timeInterval, ThumbBrush);
        }

        private void Timeline_ClientSizeChanged(object sender, EventArgs e)
        {
            // Insets the strip by XSIDEOFFSET on both sides (width minus 60), then the thumb is
            // rescaled to the new width.
            m_timelineRectangle = new Rectangle(ClientRectangle.X + XSIDEOFFSET, ClientRectangle.Y, ClientRectangle.Width - 60, ClientRectangle.Height);

            m_thumbPosition = GetValueByDateTime(m_currentDateTime);

            Refresh();
        }

        /// <summary>
        /// Releases the designer container and the three brushes this control created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            if (disposing)
            {
                DifferentialBackupBrush.Dispose();
                FullBackupBrush.Dispose();
                TransactionLogBackupBrush.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooks the resize handler that sets m_timelineRectangle; until the first
        /// ClientSizeChanged the strip is an empty rectangle.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            ClientSizeChanged += new EventHandler(Timeline_ClientSizeChanged);

            ResumeLayout(false);
        }
    }
}
