/*
 * Provides one borderless, topmost Windows Mobile form that shows caller and message details for
 * the loaded components. Create builds the single instance, lets each component add its own
 * controls, and places each component's pop-up button in a bottom row. Execute starts one worker
 * thread per subscribed component for a phone, SMS or number event. Those handlers fill the form
 * through UpdateInterface, which moves the work onto the UI thread. Show and Close reveal and hide
 * the same window, and a one-second timer pushes it back to the top while it is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using OpenNETCF.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using Microsoft.WindowsMobile.PocketOutlook.MessageInterception;
using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsMobile.Telephony;
using MiviLor.Properties;
using MiviLor.Tools;
using MiviLor.Gui.UIWidgets;
using System.Threading;

namespace MiviLor.Gui
{
    public class PopUp : Form
    {
        [DllImport("coredll.dll", EntryPoint = "ShowWindow")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// Passed to ShowWindow by the minimize pass to minimize the form's native window.
        /// </summary>
        private const int SW_MINIMIZE = 6;

        public const int HWND_TOPMOST = -1;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004, SWP_NOREDRAW = 0x0008;
        public const int SWP_SHOWWINDOW = 0x0040;
        /// <summary>
        /// The flags combine to 0x2 | 0x1 | 0x8 | 0x40 = 0x4B, so SetWindowPos keeps position and
        /// size, skips the redraw and shows the window; only the z-order changes.
        /// </summary>
        private const uint TOPMOST_FLAGS = (SWP_NOMOVE | SWP_NOSIZE | SWP_NOREDRAW | SWP_SHOWWINDOW);

        [DllImport("coredll.dll", EntryPoint = "SetWindowPos", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, Int32 hWndInsertAfter, Int32 x, Int32 y, Int32 cx, Int32 cy, uint uFlags);

        /// <summary>
        /// Shared single form, assigned by Create; the static helpers and other classes reach the
        /// form through it.
        /// </summary>
        public static PopUp Instance;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblTitle;
        private ImageViewer pbFace;
        private System.Windows.Forms.Label lblDescription;
        /// <summary>
        /// Holds the flag passed to Show so that ShowInvoke, which receives only event arguments,
        /// can read it after being marshalled to the UI thread.
        /// </summary>
        private bool clear = false;
        private System.Windows.Forms.PictureBox pbFaceLogo;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.Panel panelBorder;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Show, Close, Execute and UpdateInterfaceInvoke return without doing anything while this
        /// is false.
        /// </summary>
        public bool Ready = false;

        /// <summary>
        /// Cached in the constructor so the timer tick can pass it to SetWindowPos without touching
        /// Handle.
        /// </summary>
        public IntPtr hWnd;

        private System.Windows.Forms.PictureBox btnExit;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Timer onTopTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Fires every 1000 ms while the form is shown and raises it back to topmost with the flags
        /// above.
        /// </summary>
        private void onTopTimer_Tick(object sender, EventArgs e)
        {
            SetWindowPos(this.hWnd, HWND_TOPMOST, 0, 0, 0, 0, TOPMOST_FLAGS);
        }

        /// <summary>
        /// Private, so the form can only be obtained through Create and Instance.
        /// </summary>
        private PopUp()
        {
           

            InitializeComponent();
            this.Visible = false;

            // Windows OnTop activity timer
            this.onTopTimer.Interval = 1000;
            this.onTopTimer.Tick += new System.EventHandler(this.onTopTimer_Tick);

            // Reading Handle forces the native window to be created, so the cached handle is valid
            // before the timer or the minimize pass uses it.
            this.hWnd = this.Handle;

            // Start auto minimize thread
            System.Threading.ThreadManager.StartThread(new System.Threading.Thread(WaitingForMinimized));
        }

        /// <summary>
        /// Runs on a worker thread: waits 500 ms, then marshals through Invoke because ShowWindow
        /// must run on the thread that owns the form; it reads the static Instance, so Instance
        /// must be assigned by then.
        /// </summary>
        private static void WaitingForMinimized()
        {
            System.Threading.Thread.Sleep(500);
            PopUp.Instance.Invoke(new EventHandler(WaitingForMinimizedInvoke));
        }

        private static void WaitingForMinimizedInvoke(object sender, EventArgs e)
        {
            ShowWindow(PopUp.Instance.Handle, SW_MINIMIZE);
        }

        /// <summary>
        /// A second call returns at once, so controls and buttons are added only on the first call.
        /// </summary>
        public static void Create()
        {
            if (PopUp.Instance != null)
               return;
            else
                PopUp.Instance = new PopUp();

            PopUp.Instance.SuspendLayout();
            // Each component may add controls through ConstructorPopUp; if it exposes a button, a
            // 5-pixel spacer and then the button are docked right in the bottom button panel.
            for (int i = 0; i < Framework.TCComponentLoader.Components.Count; i++)
            {
                Framework.TCComponent c = Framework.TCComponentLoader.Components[i];
                c.ConstructorPopUp(PopUp.Instance);
                if (c.PopUpButton != null)
                {
                    Panel p = new Panel();
                    p.Size = new Size(5, PopUp.Instance.panelButtons.Size.Height);
                    p.Dock = DockStyle.Right;
                    p.Parent = PopUp.Instance.panelButtons;
                    c.PopUpButton.Dock = DockStyle.Right;
                    c.PopUpButton.Parent = PopUp.Instance.panelButtons;
                }
            }

            Panel pp = new Panel();
            pp.Size = new Size(5, PopUp.Instance.panelButtons.Size.Height);
            pp.Dock = DockStyle.Right;
            pp.Parent = PopUp.Instance.panelButtons;
            PopUp.Instance.btnExit.Image = Properties.Resources.btClose_pu;
            PopUp.Instance.btnExit.Click += new EventHandler(btnExit_Click);

            PopUp.Instance.ResumeLayout(false);

            // Starts a second minimize pass after the button row has been built.
            System.Threading.ThreadManager.StartThread(new System.Threading.Thread(WaitingForMinimized));
        }

        /// <summary>
        /// Calls PopUp's own Close, which hides the form instead of closing it.
        /// </summary>
        private static void btnExit_Click(object sender, EventArgs e)
        {
            PopUp.Instance.Close();
        }

        /// <summary>
        /// When called off the UI thread, Show re-enters through ShowInvoke. Height is forced to
        /// 260, and content is reset before the form appears when clear is true.
        /// </summary>
        public void Show(bool clear)
        {
            if (!this.Ready)
                return;
            this.clear = clear;
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(ShowInvoke));
            }
            else
            {
                this.Height = 260;
                this.Visible = true;
                if (clear)
                    Clear();
                onTopTimer.Enabled = true;
            }
        }

        public void ShowInvoke(object sender, EventArgs e)
        {
            this.Height = 260;
            this.Visible = true;
            if (clear)
                Clear();
            onTopTimer.Enabled = true;
        }

        /// <summary>
        /// This Close hides Form.Close. It only hides the form and stops the timer, so the window
        /// stays alive for the next Show.
        /// </summary>
        public void Close()
        {
            if (!this.Ready)
                return;
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(CloseInvoke));
            }
            else
            {
                this.Visible = false;
                onTopTimer.Enabled = false;
            }
        }

        public void CloseInvoke(object sender, EventArgs e)
        {
            this.Visible = false;
            onTopTimer.Enabled = false;
        }

        /// <summary>
        /// Checks neither Ready nor InvokeRequired, so the caller must already be on the UI thread.
        /// </summary>
        public void ExternalClose()
        {
            onTopTimer.Enabled = false;
            this.Visible = false;
        }

        /// <summary>
        /// The number is stored in shared settings before any handler thread starts, so handlers
        /// can read it. Components whose flag is off are skipped with continue. For example, with
        /// three components where two handle incoming calls, two threads start.
        /// </summary>
        public void Execute(PopUpType popUpType, string number)
        {
            if (!this.Ready)
                return;
            TCSettings.V.LastNumberToShow = number;
            for (int i = 0; i < Framework.TCComponentLoader.Components.Count; i++)
            {
                Framework.TCComponent c = Framework.TCComponentLoader.Components[i];
                switch (popUpType)
                {
                    case PopUpType.IncomingCall:
                        if (!c.UsePhoneIncommingCall)
                            continue;
                        // The title is taken from the system PhoneMessage property and is set
                        // again for each subscribed component.
                        lblTitle.Text = (string)SystemState.GetValue(SystemProperty.PhoneMessage);
                        System.Threading.ThreadManager.StartThread(new System.Threading.Thread(c.OnPhoneIncomingCall));
                        break;
                    case PopUpType.Calling:
                        if (!c.UsePhoneCallCalling)
                            continue;
                        System.Threading.ThreadManager.StartThread(new System.Threading.Thread(c.OnPhoneCallCalling));
                        break;
                    case PopUpType.Talking:
                        if (!c.UsePhoneCallTalking)
                            continue;
                        System.Threading.ThreadManager.StartThread(new System.Threading.Thread(c.OnPhoneCallTalking));
                        break;
                    case PopUpType.MessageReceived:
                        if (!c.UseSMSMessageReceived)
                            continue;
                        System.Threading.ThreadManager.StartThread(new System.Threading.Thread(c.OnSMSMessageReceived));
                        break;
                    case PopUpType.NumberOperation:
                        if (!c.UseNumberOperation)
                            continue;
                        System.Threading.ThreadManager.StartThread(new System.Threading.Thread(c.OnNumberOperation));
                        break;
                    case PopUpType.Close:
                        // This case uses an if instead of continue, with the same effect: a
                        // component without the flag gets no thread.
                        if (c.UsePhoneCallClose)
                            System.Threading.ThreadManager.StartThread(new System.Threading.Thread(c.OnPhoneCallClose));
                        break;
                }
            }
        }

        /// <summary>
        /// A null argument, or a null field inside it, leaves the current value on screen. sender
        /// is cast to TCComponent, so any other sender throws InvalidCastException.
        /// </summary>
        private void UpdateInterfaceInvoke(object sender, PopUpInterfaceComponents pic)
        {
            if (!this.Ready)
                return;
            if (pic == null)
                return;
            this.SuspendLayout();

            if (pic.titleFont != null)
            {
                // Keeps the current font family and takes only the size, always in bold; lblColor
                // gets the same background so the title strip reads as one colour.
                this.lblTitle.Font = new Font(this.lblTitle.Font.Name, pic.titleFont.Size, FontStyle.Bold);
                this.lblTitle.BackColor = pic.titleFont.BackColor;
                this.lblColor.BackColor = pic.titleFont.BackColor;
                this.lblTitle.ForeColor = pic.titleFont.ForeColor;
            }
            if (pic.descriptionFont != null)
            {
                this.lblDescription.Font = new Font(this.lblDescription.Font.Name, pic.descriptionFont.Size, FontStyle.Regular);
                this.lblDescription.BackColor = pic.descriptionFont.BackColor;
                this.lblDescription.ForeColor = pic.descriptionFont.ForeColor;
            }
            if (pic.messageFont != null)
            {
                this.lblMessage.Font = new Font(this.lblMessage.Font.Name, pic.messageFont.Size, FontStyle.Regular);
                this.lblMessage.BackColor = pic.messageFont.BackColor;
                this.lblMessage.ForeColor = pic.messageFont.ForeColor;
            }

            // ButtomVisible is always applied, so a caller that leaves it false hides its button.
            if (((Framework.TCComponent)sender).PopUpButton != null)
                ((Framework.TCComponent)sender).PopUpButton.Visible = pic.ButtomVisible;

            if (pic.Title != null)
                this.lblTitle.Text = pic.Title;
            if (pic.Description != null)
                this.lblDescription.Text = pic.Description;
            if (pic.Message != null)
                this.lblMessage.Text = pic.Message;
            // Images are made visible only when supplied, and they stay visible until Clear hides
            // them.
            if (pic.Face != null)
            {
                this.pbFace.Image = pic.Face;
                this.pbFace.Visible = true;
            }
            if (pic.FaceLogo != null)
            {
                this.pbFaceLogo.Image = pic.FaceLogo;
                this.pbFaceLogo.Visible = true;
            }
            if (pic.OperatorLogo != null)
            {
                this.pbLogo.Image = pic.OperatorLogo;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Invoke runs UpdateInterfaceInvoke on the UI thread and waits for it, passing sender and
        /// arguments as the delegate's two parameters.
        /// </summary>
        public void UpdateInterface(object sender, PopUpInterfaceComponents popUpInterfaceComponents)
        {
            if (this.InvokeRequired)
                this.Invoke(new EventHandler<PopUpInterfaceComponents>(this.UpdateInterfaceInvoke), new object[] { sender, popUpInterfaceComponents });
            else
                this.UpdateInterfaceInvoke(sender, popUpInterfaceComponents);
        }

        /// <summary>
        /// Cancelling the close and hiding the form keeps the window and its controls alive for
        /// reuse.
        /// </summary>
        public void PopUp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            onTopTimer.Enabled = false;
            this.Hide();
        }

        /// <summary>
        /// Restores the default colours, fonts and logo, and hides the caller images. Every
        /// component's button is also hidden, so only the buttons re-enabled through
        /// UpdateInterface appear.
        /// </summary>
        public void Clear()
        {
            this.CreateControlsInstance();
            this.SuspendLayout();

            this.lblTitle.Text = string.Empty;
            this.lblTitle.BackColor = Color.White;
            this.lblColor.BackColor = Color.White;
            this.lblTitle.ForeColor = Color.Black;
            this.lblTitle.Font = new Font(this.lblTitle.Font.Name, 10, FontStyle.Bold);

            this.lblDescription.Text = string.Empty;
            this.lblDescription.BackColor = Color.White;
            this.lblDescription.ForeColor = Color.FromArgb(66, 66, 66);
            this.lblDescription.Font = new Font(this.lblDescription.Font.Name, 9, FontStyle.Regular);

            this.lblMessage.Text = string.Empty;
            this.lblMessage.BackColor = Color.White;
            this.lblMessage.ForeColor = Color.FromArgb(66, 66, 66);
            this.lblMessage.Font = new Font(this.lblMessage.Font.Name, 9, FontStyle.Regular);

            this.pbFace.Visible = false;
            this.pbFace.Image = null;
            this.pbLogo.Image = global::MiviLor.Properties.Resources.mivilor;
            this.pbFaceLogo.Visible = false;

            for (int i = 0; i < Framework.TCComponentLoader.Components.Count; i++)
            {
                if (Framework.TCComponentLoader.Components[i].PopUpButton != null)
                    Framework.TCComponentLoader.Components[i].PopUpButton.Visible = false;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Pins the height to 260 on every resize, the same value Show sets.
        /// </summary>
        private void PopUp_Resize(object sender, EventArgs e)
        {
            this.Height = 260;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The bottom panel1, 31 px high, holds the exit button, the 200-px button panel and a 1-px
        /// black border docked at its bottom. The designed client height of 130 is replaced by the
        /// 260 that Show and Resize set.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pbFace = new ImageViewer();
            this.lblDescription = new System.Windows.Forms.Label();
            this.pbFaceLogo = new System.Windows.Forms.PictureBox();
            this.lblColor = new System.Windows.Forms.Label();

            this.panelBorder = new System.Windows.Forms.Panel();

            this.panel1 = new System.Windows.Forms.Panel();

            this.btnExit = new System.Windows.Forms.PictureBox();
            this.panelButtons = new System.Windows.Forms.Panel();

            this.panel1.SuspendLayout();
            this.SuspendLayout();


            // 
            // pbLogo
            // 
            this.pbLogo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.pbLogo.Location = new System.Drawing.Point(184, 82);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(55, 15);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.lblMessage.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular);
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblMessage.Location = new System.Drawing.Point(3, 66);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(234, 29);
            this.lblMessage.Text = "\r\n\r\n            Message";
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblTitle.Location = new System.Drawing.Point(30, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(209, 25);
            this.lblTitle.Text = "fddf";
            // 
            // pbFace
            // 
            this.pbFace.AutoScroll = true;
            this.pbFace.BackColor = System.Drawing.SystemColors.Control;
            this.pbFace.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pbFace.Image = null;
            this.pbFace.Location = new System.Drawing.Point(0, 0);
            this.pbFace.Name = "pbFace";
            this.pbFace.Size = new System.Drawing.Size(25, 25);
            this.pbFace.TabIndex = 7;
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.White;
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.lblDescription.Location = new System.Drawing.Point(31, 25);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(206, 44);
            this.lblDescription.Text = "Description\r\nDescription\r\nDescription";
            // 
            // pbFaceLogo
            // 
            this.pbFaceLogo.Location = new System.Drawing.Point(0, 25);
            this.pbFaceLogo.Name = "pbFaceLogo";
            this.pbFaceLogo.Size = new System.Drawing.Size(25, 10);
            this.pbFaceLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblColor
            // 
            this.lblColor.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblColor.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.lblColor.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblColor.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.lblColor.Location = new System.Drawing.Point(0, 0);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(42, 25);
            this.lblColor.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            //
            // panelBorder
            //
            this.panelBorder.BackColor = System.Drawing.Color.Black;
            this.panelBorder.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBorder.Location = new System.Drawing.Point(0, 30);
            this.panelBorder.Name = "panelBorder";
            this.panelBorder.Size = new System.Drawing.Size(240, 1);

            //
            // panel1
            //
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.panelButtons);
            this.panel1.Controls.Add(this.panelBorder);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 99);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 31);


            // 
            // btnExit
            // 
            this.btnExit.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnExit.Location = new System.Drawing.Point(200, 0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(40, 30);
            this.btnExit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;

            //
            //panelButtons
            //
            this.panelButtons.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(200, 30);




            // 
            // PopUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 130);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbFaceLogo);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.pbFace);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "PopUp";
            this.Text = "MiviLor";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PopUp_Closing);
            this.Resize += new System.EventHandler(this.PopUp_Resize);

            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
