/*
 * Lets the user pick the moment to restore to, on a timeline of the project's backups or in a
 * date-time picker, and stores it as the project's StopAt. The picker and the timeline update each
 * other, and m_selected holds the last moment either of them set; ValidateAndSaveData copies it
 * into the project.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Restore.Properties;

namespace SelsaRen.Restore.Controls
{
    /// <summary>The wizard's last step: the moment to restore to, picked on the timeline of the backups.</summary>
    public class PointInTime : WizardBase
    {
        private readonly Timeline m_timeline = new Timeline { Dock = DockStyle.Fill };
        private readonly ComboBox m_interval = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private readonly Button m_left = new Button { Image = Resources.Backward__medium, Width = 32, Height = 28 };
        private readonly Button m_right = new Button { Image = Resources.Forward_medium, Width = 32, Height = 28 };
        private readonly DateTimePicker m_moment = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Width = 170 };
        private DateTime m_selected;

        public PointInTime()
        {
            m_interval.Items.AddRange(new object[] { TimeInterval.Hour, TimeInterval.Day, TimeInterval.Week });
            // The default is chosen before the handler is attached, so construction doesn't push
            // an interval to the timeline.
            m_interval.SelectedItem = TimeInterval.Day;
            m_interval.SelectedIndexChanged += (sender, e) => { m_timeline.TimeInterval = (TimeInterval)m_interval.SelectedItem; UpdateButtons(); };
            // After every move the arrow buttons are enabled only while the timeline reports it
            // can still move that way.
            m_left.Click += (sender, e) => { m_timeline.GoLeft(); UpdateButtons(); };
            m_right.Click += (sender, e) => { m_timeline.GoRight(); UpdateButtons(); };
            // A moment chosen from the drop-down or typed in counts; the timeline moves it into the backups' reach.
            EventHandler takeMoment = (sender, e) => { m_selected = m_moment.Value; m_timeline.SetCurrentDateTime(m_moment.Value); };
            m_moment.CloseUp += takeMoment;
            m_moment.Validated += takeMoment;
            // Setting the picker's Value here raises neither CloseUp nor Validated, so the two
            // controls don't feed each other in a loop.
            m_timeline.DateTimeChanged += moment =>
            {
                m_selected = moment;
                m_moment.Value = moment;
            };

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[] { new Label { Text = GuiStrings.PointInTimeRestoreTo, AutoSize = true, Anchor = AnchorStyles.Left }, m_moment, m_interval, m_left, m_right });
            // The timeline, docked to fill, is added before the top bar, so the bar takes its
            // strip first and the timeline gets the rest.
            Controls.Add(m_timeline);
            Controls.Add(bar);
        }

        public override string HeaderText
        {
            get { return GuiStrings.PointInTimeHeader; }
        }

        protected override void Initialize()
        {
            m_timeline.Initialize(Model.Project.Backups, Model.Project.StopAt);
            UpdateButtons();
        }

        public override bool ValidateAndSaveData()
        {
            Model.Project.StopAt = m_selected;
            return true;
        }

        private void UpdateButtons()
        {
            m_left.Enabled = m_timeline.CanGoLeft();
            m_right.Enabled = m_timeline.CanGoRight();
        }
    }
}
