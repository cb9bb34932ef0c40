/*
 * Main window of a Windows Mobile app. It hosts a tab strip and turns phone-state changes and
 * incoming SMS into calls on the shared PopUp singleton. The constructor subscribes to
 * system-state notifications for incoming, outgoing and active calls, plus an SMS interceptor.
 * Each handler records the caller number in Tools.TCSettings.V and then asks PopUp.Instance to
 * show, clear or close a view chosen by PopUpType. Load builds the tabs: settings first, then one
 * per loaded component that supplies a tab. Closing the form minimizes it instead, unless the Exit
 * menu item asked for a real close.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using MiviLor.Framework;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Globalization;
using MiviLor.Gui;
using Microsoft.WindowsMobile.Telephony;
using Microsoft.WindowsMobile.PocketOutlook.MessageInterception;
using System.Threading;
using MiviLor.Components;

namespace MiviLor
{
    public class FormContent : Form
    {
        #region VARIABLES

        /// <summary>
        /// Win32 ShowWindow command that minimizes a window; every minimize path in this form
        /// passes it.
        /// </summary>
        private const int SW_MINIMIZE = 6;

        /// <summary>
        /// Native ShowWindow from the Windows CE core library, used because the form's MinimizeBox
        /// is turned off.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem btnExit;
        private System.Windows.Forms.MenuItem btnMinimize;
        private System.Windows.Forms.Panel panel;
        private MiviLor.Controls.TCTabControl tabControl;

        private Microsoft.WindowsMobile.Status.SystemState phoneIncomingCall;
        private Microsoft.WindowsMobile.Status.SystemState phoneCallCalling;
        private Microsoft.WindowsMobile.Status.SystemState phoneCallTalking;
        /// <summary>
        /// With the Notify action the message still reaches the inbox; the true argument asks for
        /// MessageReceived to be raised on the form's thread.
        /// </summary>
        public Microsoft.WindowsMobile.PocketOutlook.MessageInterception.MessageInterceptor phoneSMSReceived;
        private const String SMSPersistentID = "MiviLor.Messaging";
        internal DirectoryAssistance DirAssistance;

        internal MiviLor.Gui.SettingsTab settingTab;

        /// <summary>
        /// Only btnExit_Click sets this; while it is false, FormContent_Closing cancels the close
        /// and minimizes instead.
        /// </summary>
        bool realClose = false;

        #endregion VARIABLES



        #region CONSTRUCTOR()

        /// <summary>
        /// When minimized is true, a background thread minimizes the window shortly after
        /// construction instead of doing it inline.
        /// </summary>
        public FormContent(bool minimized)
        {
            InitializeComponent();

            phoneIncomingCall = new Microsoft.WindowsMobile.Status.SystemState(Microsoft.WindowsMobile.Status.SystemProperty.PhoneIncomingCall);
            phoneCallCalling = new Microsoft.WindowsMobile.Status.SystemState(Microsoft.WindowsMobile.Status.SystemProperty.PhoneCallCalling);
            phoneCallTalking = new Microsoft.WindowsMobile.Status.SystemState(Microsoft.WindowsMobile.Status.SystemProperty.PhoneCallTalking);
            phoneSMSReceived = new MessageInterceptor(InterceptionAction.Notify, true);
            phoneIncomingCall.Changed += new Microsoft.WindowsMobile.Status.ChangeEventHandler(phoneIncomingCall_Changed);
            phoneCallCalling.Changed += new Microsoft.WindowsMobile.Status.ChangeEventHandler(phoneCallCalling_Changed);
            phoneCallTalking.Changed += new Microsoft.WindowsMobile.Status.ChangeEventHandler(phoneCallTalking_Changed);
            phoneSMSReceived.MessageReceived += new MessageInterceptorEventHandler(phoneSMSReceived_MessageReceived);

            // Creating and then closing the popup means PopUp.Instance already exists, hidden,
            // before any phone or SMS handler calls into it.
            PopUp.Create();
            PopUp.Instance.Close();

            if (minimized)
            {
                // The worker waits briefly so the form can come up first, then marshals the
                // minimize back to the UI thread.
                System.Threading.ThreadManager.StartThread(new System.Threading.Thread(new System.Threading.ThreadStart(WaitingForMinimized)));                
            }
        }

        #endregion CONSTRUCTOR()

        #region DESIGNER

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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.btnExit = new System.Windows.Forms.MenuItem();
            this.btnMinimize = new System.Windows.Forms.MenuItem();
            this.panel = new System.Windows.Forms.Panel();
            this.tabControl = new MiviLor.Controls.TCTabControl();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.btnExit);
            this.mainMenu1.MenuItems.Add(this.btnMinimize);
            // 
            // btnExit
            // 
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Text = "Minimize";
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // panel
            // 
            this.panel.Controls.Add(this.tabControl);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(240, 268);
            // 
            // tabControl
            // 
            this.tabControl.BackColor = System.Drawing.Color.White;
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedItem = -1;
            this.tabControl.Size = new System.Drawing.Size(240, 268);
            this.tabControl.TabIndex = 0;
            this.tabControl.Click += new System.EventHandler(this.tabControl_Click);
            // 
            // FormContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.panel);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "FormContent";
            this.Text = "MiviLor";
            this.Load += new System.EventHandler(this.FormContent_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormContent_Closing);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion DESIGNER

        #region EVENTS

        private void FormContent_Load(object sender, EventArgs e)
        {
            // The calling and talking handlers call methods on this instance.
            DirAssistance = new DirectoryAssistance();
            
            //Fixar tabarna
            this.SuspendLayout();
            Panel p;

            //Apply other projects gui
            p = new Panel();
            // The settings tab is added before any component tab, so it sits at index 0.
            this.tabControl.AddTab(p, MiviLor.Properties.Resources.btnSettings_se, MiviLor.Properties.Resources.btnSettings_us, null, L.e("Settings"));
            this.settingTab = new MiviLor.Gui.SettingsTab(this);
            settingTab.Parent = p;

            //Fixar tabarna
            for (int i = 0; i < TCComponentLoader.Components.Count; ++i)
            {
                // Each loaded component builds its GUI. Only components that expose a TabControl
                // get a tab, and tabs follow the loader's list order.
                TCComponent c = TCComponentLoader.Components[i];
                c.ConstructorGui();
                if (c.TabControl != null)
                {
                    p = new Panel();
                    this.tabControl.AddTab(p, c.TabControl.TabImageSelected, c.TabControl.TabImageUnselected, c.Help, c.TabControl.TabName);
                    c.TabControl.Parent = p;
                }
            }
            // Selects the last tab. For example, settings plus two component tabs gives Count 3,
            // so index 2 is selected; with no component tabs, the settings tab at 0 is selected.
            this.tabControl.SelectedItem = this.tabControl.Count - 1;
            this.ResumeLayout(false);
            // The popup is flagged ready only after all tabs exist.
            PopUp.Instance.Ready = true;
            SettingsTab.showFirstTime = false;
        }

        void phoneSMSReceived_MessageReceived(object sender, MessageInterceptorEventArgs e)
        {
            // The cast expects every intercepted message to be an SmsMessage.
            Tools.TCSettings.V.LastSmsMessage = (SmsMessage)e.Message;

            // Pulls a plus sign followed by digits out of the sender address, and that text is
            // what the popup shows.
            String number = new Tools.RegularExpressions(Tools.TCSettings.V.LastSmsMessage.From.Address).Extract(@"\+\d+", true);
            PopUp.Instance.Clear();
            PopUp.Instance.Execute(PopUpType.MessageReceived, number);
        }

        #region PHONE-CHANGED

        /// <summary>
        /// Fires on changes to the outgoing-call state, both when dialing starts and when it stops.
        /// </summary>
        private void phoneCallCalling_Changed(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            String number = (String)Microsoft.WindowsMobile.Status.SystemState.GetValue(Microsoft.WindowsMobile.Status.SystemProperty.PhoneCallerNumber);
            Tools.TCSettings.V.LastNumberToShow = number;

            try
            {
                // Keeps only word characters and dots, so "+1 (555) 010" becomes "1555010". A null
                // number makes Regex.Replace throw, which leaves an empty comparison value.
                Tools.TCSettings.V.LastNumberToCompare = System.Text.RegularExpressions.Regex.Replace(number, @"[^\w\.]", "");
            }
            catch (Exception)
            {
                Tools.TCSettings.V.LastNumberToCompare = "";
            }

              // When no call state is active, the popup is closed, using the number stored from
              // the last event.
              if (!Microsoft.WindowsMobile.Status.SystemState.PhoneIncomingCall
                && (!Microsoft.WindowsMobile.Status.SystemState.PhoneCallCalling)
                && (!Microsoft.WindowsMobile.Status.SystemState.PhoneCallTalking))
            {
                PopUp.Instance.Execute(PopUpType.Close, Tools.TCSettings.V.LastNumberToShow);
            }
            else if (Microsoft.WindowsMobile.Status.SystemState.PhoneCallCalling)
            {
               
                // Directory assistance numbers skip the Calling popup on the first dial and hand
                // over to DirAssistance instead. A redial, marked by StartSecondTime, falls
                // through to the normal popup.
                if (!String.IsNullOrEmpty(number))
                {
                    //If its Directory Assistance number we need to catch the correct number that user is calling
                    //When its started from another call (redirected)
                    if(DirectoryAssistance.IsDANumber() && !DirectoryAssistance.StartSecondTime)
                    {
                        DirAssistance.OnPhoneCallCalling();
                        return;
                    }
                    
                    PopUp.Instance.Clear();
                    PopUp.Instance.Execute(PopUpType.Calling, number);
                }
            }
            
        }

        /// <summary>
        /// Reacts to the talking state going on or off.
        /// </summary>
        private void phoneCallTalking_Changed(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            // The call has ended. Directory assistance cleanup runs only if either of its stored
            // numbers is set, and then the popup closes.
            if (!Microsoft.WindowsMobile.Status.SystemState.PhoneCallTalking)
            {
                //If it was a call from Directory Assistance and the call was closed
                if (!String.IsNullOrEmpty(DirectoryAssistance.RedirectedFromNumber)
                    || !String.IsNullOrEmpty(DirectoryAssistance.CallingNumber))
                {
                    DirAssistance.OnPhoneCallClose();
                }

                PopUp.Instance.Execute(PopUpType.Close, Tools.TCSettings.V.LastNumberToShow);
            }

            else
            {
                // Talking has started. StartSecondTime is cleared in both branches, so the redial
                // marker lasts only until a conversation begins.
                if (DirectoryAssistance.IsDANumber())
                {
                    DirAssistance.onPhoneStartRedirectTalking();

                    if (DirectoryAssistance.StartSecondTime)
                    {
                        DirectoryAssistance.StartSecondTime = false;
                    }
                }
                else if (DirectoryAssistance.StartSecondTime)
                {
                    DirectoryAssistance.StartSecondTime = false;
                }
                // Closing before Execute drops whatever Calling or IncomingCall view was showing,
                // so the Talking view replaces it.
                PopUp.Instance.Close();
                PopUp.Instance.Execute(PopUpType.Talking, Tools.TCSettings.V.LastNumberToShow);
            }
        }


        /// <summary>
        /// Same number capture and normalisation as the calling handler, but it reads the incoming
        /// caller property.
        /// </summary>
        private void phoneIncomingCall_Changed(object sender, Microsoft.WindowsMobile.Status.ChangeEventArgs args)
        {
            String number = (String)Microsoft.WindowsMobile.Status.SystemState.GetValue(Microsoft.WindowsMobile.Status.SystemProperty.PhoneIncomingCallerNumber);
            Tools.TCSettings.V.LastNumberToShow = number;
            try
            {
                Tools.TCSettings.V.LastNumberToCompare = System.Text.RegularExpressions.Regex.Replace(number, @"[^\w\.]", "");
            }
            catch (Exception)
            {
                Tools.TCSettings.V.LastNumberToCompare = "";
            }

            // Any remaining active state, such as talking, leaves the popup as it is unless the
            // incoming flag is set.
            if (!Microsoft.WindowsMobile.Status.SystemState.PhoneIncomingCall
                && (!Microsoft.WindowsMobile.Status.SystemState.PhoneCallCalling)
                && (!Microsoft.WindowsMobile.Status.SystemState.PhoneCallTalking))
            {
                PopUp.Instance.Execute(PopUpType.Close, Tools.TCSettings.V.LastNumberToShow);
            }

            else if (Microsoft.WindowsMobile.Status.SystemState.PhoneIncomingCall)
            {
                if (!String.IsNullOrEmpty(number))
                {
                    PopUp.Instance.Clear();
                    PopUp.Instance.Execute(PopUpType.IncomingCall, number);
                }
            }


            
        }

        #endregion PHONE-CHANGED








        #endregion EVENTS

        #region PRIVATE METHODS

        /// <summary>
        /// Runs on the worker thread started by the constructor, so the window handle is touched
        /// only through Invoke.
        /// </summary>
        private void WaitingForMinimized()
        {
            Thread.Sleep(500);
            this.Invoke(new EventHandler(WaitingForMinimizedInvoke));
        }

        private void WaitingForMinimizedInvoke(object sender, EventArgs e)
        {
            ShowWindow(this.Handle, SW_MINIMIZE);
        }

        #endregion PRIVATE METHODS











        #region FORM - EVENTS


        private void btnExit_Click(object sender, EventArgs e)
        {
            this.realClose = true;
            this.Close();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            ShowWindow(this.Handle, SW_MINIMIZE);
        }

        /// <summary>
        /// ShowWindow runs even when realClose lets the close go ahead.
        /// </summary>
        private void FormContent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !this.realClose;
            ShowWindow(this.Handle, SW_MINIMIZE);
        }
        #endregion FORM - EVENTS

        private void tabControl_Click(object sender, EventArgs e)
        {

        }
    }
}
