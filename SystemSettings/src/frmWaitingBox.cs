/*
 * Shows a borderless modal box from its constructor, starts the given handler asynchronously once
 * the box is shown, and closes the box when a 500 ms timer sees that the call has completed.
 * Because ShowDialog blocks, the constructor returns only after the work ends.
 */
using System;
using System.Windows.Forms;

namespace SystemSettings
{
    public class frmWaitingBox : Form
    {
        private Timer timer1;
        private PictureBox pbProcess;

        /// <summary>
        /// Poll interval in milliseconds; Initialize sets it to 500 and copies it into the timer,
        /// replacing the designer's 1000.
        /// </summary>
        public int TimeSpan { get; set; }

        public bool FormEffectEnable { get; set; }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Any exception the handler throws is rethrown here after the box closes, with its
        /// original stack trace kept by ExceptionDispatchInfo.
        /// </summary>
        public frmWaitingBox(EventHandler<EventArgs> method)
        {
            Initialize(method);
            ShowDialog();
            if (_Exception != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(_Exception).Throw();
            }
        }

        private void Initialize(EventHandler<EventArgs> method)
        {
            InitializeComponent();
            Opacity = 1;
            TimeSpan = 500;
            _Method = method;
            // The timer starts before ShowDialog, so any tick that comes before Shown finds no
            // async result and does nothing.
            timer1.Interval = TimeSpan;
            timer1.Start();
        }

        IAsyncResult _AsyncResult;
        EventHandler<EventArgs> _Method;
        Exception _Exception;
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_AsyncResult != null)
            {
                if (_AsyncResult.IsCompleted)
                {
                    timer1.Stop();
                    try
                    {
                        // EndInvoke rethrows an exception the handler raised on the pool thread;
                        // storing it lets the constructor rethrow it once ShowDialog returns.
                        _Method.EndInvoke(_AsyncResult);
                    }
                    catch (Exception ex)
                    {
                        _Exception = ex;
                    }
                    // Closing ends the modal loop, so ShowDialog in the constructor returns.
                    Close();
                }
            }
        }

        private void frmWaitingBox_Shown(object sender, EventArgs e)
        {
            // BeginInvoke runs the handler on a pool thread with a null sender and null arguments,
            // which leaves the UI thread free to draw the box.
            _AsyncResult = _Method.BeginInvoke(null, null, null, null);
        }

        /// <summary>
        /// The timer was created with components as its container, so disposing components also
        /// disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pbProcess = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbProcess)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pbProcess
            // 
            this.pbProcess.BackColor = System.Drawing.Color.Transparent;
            this.pbProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbProcess.Image = SystemSettings.Properties.Resources.process;
            this.pbProcess.Location = new System.Drawing.Point(0, 0);
            this.pbProcess.Name = "pbProcess";
            this.pbProcess.Size = new System.Drawing.Size(280, 24);
            this.pbProcess.TabIndex = 4;
            this.pbProcess.TabStop = false;
            // 
            // frmWaitingBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(280, 24);
            this.Controls.Add(this.pbProcess);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmWaitingBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmWaitingBox";
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.Shown += new System.EventHandler(this.frmWaitingBox_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pbProcess)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
