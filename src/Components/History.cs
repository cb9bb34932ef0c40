/*
 * Declares a component marked free, usable offline, with priority 20, and with all of its phone,
 * SMS and number-operation event flags turned off. Its GUI setup assigns an HTabControl before the
 * base setup runs.
 */
using System.Windows.Forms;
using System.Data.SqlServerCe;
using MiviLor.Tools;
using MiviLor.Gui;
using MiviLor.Components.Auxiliaries;
using MiviLor.Framework;

namespace MiviLor.Components
{
    public class History : TCComponent
    {
        public override void Constructor()
        {
            this.name = typeof(History).FullName;
            this.free = true;
            this.needOnline = false;
            this.priority = 20;
            this.useNumberOperation = false;
            this.usePhoneCallCalling = false;
            this.usePhoneCallTalking = false;
            this.usePhoneIncommingCall = false;
            this.useSMSMessageReceived = false;
            this.usePhoneCallClose = false;
        }

        public override void ConstructorGui()
        {
            this.tabControl = new HTabControl();
            base.ConstructorGui();
        }
    }
}
