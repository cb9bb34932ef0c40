using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using MiviLor.Gui;
using MiviLor.Tools;

namespace MiviLor.Framework
{
    /// <summary>
    /// Base for plug-in features. Subclasses fill the protected fields, and the On... hooks have
    /// empty defaults.
    /// </summary>
    public abstract class TCComponent : IComparer<TCComponent>
    {
        #region Properties
        /// <summary>
        /// Returns or sets the name of this component.
        /// </summary>
        public string Name
        {
            get { return name; }
            protected set { name = value; }
        }

        /// <summary>
        /// The component settings
        /// </summary>
        public Settings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// Put the component priority 0-255.
        /// </summary>
        public int Priority
        {
            // Documented as 0-255, but the setter stores any int, and Compare only uses the
            // relative order.
            get { return priority; }
            set { priority = value; }
        }
        #endregion

        // set true if you don't need the online server connection working
        protected bool free;
        // the parent settings
        protected Settings settings;
        // the priority
        protected int priority;
        // the tab control
        protected TCTab tabControl;
        // set null if not supported
        protected PictureBox popUpButton;
        // set null if not supported
        protected PopUp popUp;
        // set null if not supported
        protected String help;
        /// <summary>
        /// Name starts as an empty string rather than null.
        /// </summary>
        protected string name = String.Empty;
        protected bool needOnline = true;
        // specais settings
        protected bool usePhoneIncommingCall = true;
        protected bool usePhoneCallCalling = true;
        protected bool usePhoneCallTalking = true;
        protected bool usePhoneCallClose = true;
        protected bool useSMSMessageReceived = true;
        /// <summary>
        /// Only subclasses can change these flags, and all of them start true.
        /// </summary>
        protected bool useNumberOperation = true;

        /// <summary>
        /// Tab control for the main screen if you don't need any tab, 
        /// set null or keep empty.
        /// </summary>
        public TCTab TabControl
        {
            get { return tabControl; }
            protected set { tabControl = value; }
        }

        /// <summary>
        /// The picture box button on the pop up window,
        /// easer looking, set PictuerBox.Size=25x25
        /// </summary>
        public PictureBox PopUpButton
        {
            get { return popUpButton; }
            protected set { popUpButton = value; }
        }

        /// <summary>
        /// Set your pop up component,
        /// set null or keep empty if you support.
        /// </summary>
        public PopUp PopUp
        {
            get { return popUp; }
            protected set { popUp = value; }
        }
        /// <summary>
        /// Set your help file.
        /// </summary>
        public string Help
        {
            get { return help; }
            protected set { help = value; }
        }

        private EventHandler operationDoneHandler;
        /// <summary>
        /// Explicit accessors over a private delegate. It is raised only through OnOperationDone,
        /// which passes through any sender.
        /// </summary>
        public event EventHandler onOperationDone
        {
            add { operationDoneHandler += value; }
            remove { operationDoneHandler -= value; }
        }

        #region IComparer<TCComponent> Members
        /// <summary>
        /// Compare the priority for the pop ups.
        /// </summary>
        public int Compare(TCComponent obj1, TCComponent obj2)
        {
            // The arguments are swapped, so sorting puts higher priority first. With priorities 10
            // and 200, Compare(a10, b200) is 200.CompareTo(10) = 1, so the 200 component comes
            // first. Null arguments throw.
            return obj2.priority.CompareTo(obj1.priority);
        }

        public bool UsePhoneIncommingCall
        {
            get { return usePhoneIncommingCall; }
            protected set { usePhoneIncommingCall = value; }
        }

        public bool UsePhoneCallCalling
        {
            get { return usePhoneCallCalling; }
            protected set { usePhoneCallCalling = value; }
        }

        public bool UsePhoneCallTalking
        {
            get { return usePhoneCallTalking; }
            protected set { usePhoneCallTalking = value; }
        }

        public bool UsePhoneCallClose
        {
            get { return usePhoneCallClose; }
            protected set { usePhoneCallClose = value; }
        }

        public bool UseSMSMessageReceived
        {
            get { return useSMSMessageReceived; }
            protected set { useSMSMessageReceived = value; }
        }

        public bool UseNumberOperation
        {
            get { return useNumberOperation; }
            protected set { useNumberOperation = value; }
        }
        #endregion

        /// <summary>
        /// Every subclass must implement this. It is separate from the C# constructor, which does
        /// nothing here.
        /// </summary>
        public abstract void Constructor();

        protected TCComponent()
        {

        }

        /// <summary>
        /// The constructor for gui form.
        /// </summary>
        public virtual void ConstructorGui()
        {
            if (tabControl != null)
            {
                // Settings are assigned before Initialize, so they are already in place when it
                // runs.
                tabControl.Settings = this.Settings;
                tabControl.Initialize();
                tabControl.Dock = DockStyle.Fill;
            }

            // depend on the type of the control.
            // icons/buttons
            if (popUpButton != null)
            {
                // Each call adds another subscription. Calling ConstructorGui twice would run
                // OnPopUpButtomPressed twice per click.
                popUpButton.Click += new EventHandler(PopUpButton_Click);
            }
            // pop ups.
            PopUp = popUp;
        }

        /// <summary>
        /// The constructor for the pop up.
        /// </summary>
        public virtual void ConstructorPopUp(PopUp popUp)
        {
            // Only stores the reference. ConstructorGui later passes it back through the PopUp
            // property unchanged.
            this.popUp = popUp;
        }

        public virtual void DisposeGui()
        {
            // Drops the reference only; the tab control itself is not disposed here.
            tabControl = null;
        }

        public virtual void DisposePopUp()
        {

        }

        /// <summary>
        /// Release the PopUp control.
        /// only if the size is rearange.
        /// </summary>
        public void ReleasePopUpControl()
        {

        }

        /// <summary>
        /// Release the tab control.
        /// only if the size is rearange.
        /// </summary>
        public void ReleaseTabControl()
        {

        }

        /// <summary>
        /// Release the settings object -> set null
        /// </summary>
        public void ReleaseSettings()
        {

        }

        /// <summary>
        /// use if all the component is no need to be realese
        /// </summary>
        public void ReleaseAll()
        {

        }

        /// <summary>
        /// release all the setting for the tab -> set null
        /// </summary>
        public void ReleaseTabSettings()
        {

        }

        public virtual void OnPhoneIncomingCall()
        {

        }

        public virtual void OnPhoneCallCalling()
        {

        }

        public virtual void OnPhoneCallTalking()
        {

        }

        public virtual void OnPhoneCallClose()
        {

        }

        public virtual void OnSMSMessageReceived()
        {

        }

        public virtual void OnNumberOperation()
        {
            // By default a number operation runs the incoming-call hook, so a subclass that
            // overrides only OnPhoneIncomingCall handles both.
            OnPhoneIncomingCall();
        }

        public virtual void OnPopUpButtomPressed()
        {

        }

        private void PopUpButton_Click(object sender, EventArgs e)
        {
            OnPopUpButtomPressed();
        }

        public void OnOperationDone(object sender, EventArgs e)
        {
            // Does nothing when no handler is attached.
            if (operationDoneHandler != null)
                operationDoneHandler(sender, e);
        }
    }
}
