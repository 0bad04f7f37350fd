/*
 * A user control with two date pickers, qsrq on the left and zzrq on the right, kept so that qsrq
 * never passes zzrq. Each picker's change handler moves the other picker when needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using connect.gonggong;

namespace connect.kongjian
{
	public class onlydate : UserControl
	{
		private IContainer components = null;

		public DateTimePicker zzrq;

		public DateTimePicker qsrq;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			zzrq = new System.Windows.Forms.DateTimePicker();
			qsrq = new System.Windows.Forms.DateTimePicker();
			base.SuspendLayout();
			zzrq.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			zzrq.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			zzrq.Location = new System.Drawing.Point(236, 5);
			zzrq.Name = "zzrq";
			zzrq.Size = new System.Drawing.Size(198, 21);
			zzrq.TabIndex = 15;
			zzrq.ValueChanged += new System.EventHandler(zzrq_ValueChanged);
			qsrq.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			qsrq.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			qsrq.Location = new System.Drawing.Point(16, 5);
			qsrq.Name = "qsrq";
			qsrq.Size = new System.Drawing.Size(182, 21);
			qsrq.TabIndex = 14;
			qsrq.ValueChanged += new System.EventHandler(qsrq_ValueChanged);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(zzrq);
			base.Controls.Add(qsrq);
			base.Name = "onlydate";
			base.Size = new System.Drawing.Size(455, 33);
			base.Load += new System.EventHandler(onlydate_Load);
			base.ResumeLayout(false);
		}

		public onlydate()
		{
			InitializeComponent();
		}

		private void onlydate_Load(object sender, EventArgs e)
		{
			// The load step is skipped in the designer so that the date conversion helpers are not
			// run there.
			if (base.DesignMode)
			{
				return;
			}
			try
			{
				qsrq.Value = Convert.ToDateTime(connect.shij.shijzh.liutoshi(connect.shij.shijzh.shito6(DateTime.Today.ToShortDateString())));
				// zzrq is set after qsrq so that its handler lowers qsrq to today if the converted
				// date is later. Any failure is swallowed and the default dates stay.
				zzrq.Value = DateTime.Today;
			}
			catch
			{
			}
		}

		private void qsrq_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				// For example, if qsrq moves to the 5th while zzrq is on the 3rd, zzrq becomes the
				// 5th.
				zzrq.Value = ((qsrq.Value > zzrq.Value) ? qsrq.Value : zzrq.Value);
			}
			catch
			{
			}
		}

		private void zzrq_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				qsrq.Value = ((qsrq.Value <= zzrq.Value) ? qsrq.Value : zzrq.Value);
			}
			catch
			{
			}
		}
	}
}
