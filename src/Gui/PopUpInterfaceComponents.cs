/*
 * Carries the content for one update of the pop-up and is passed as the EventArgs of
 * PopUp.UpdateInterface. Any text, image or font left null keeps what the pop-up already shows.
 * ButtomVisible, however, is always applied to the sending component's button.
 */
using System;
using MiviLor.Properties;
using MiviLor.Components;
using System.Drawing;

namespace MiviLor.Gui
{
    //Classe auxiliar per definir les características de visualització d'un pop-up
    public class PopUpInterfaceComponents : EventArgs
    {
        public bool ButtomVisible;            //buttons
        public string Title;                  //title
        public string Description;            //description
        public string Message;                //message
        public Image Face;                    //Caller. image of the person who call
        public Image OperatorLogo;            //OperatorLogo
        public Image FaceLogo;                //Logo near Caller

        public Image DALogo;
        public string DADescription;

        //si estan a null agafen el valor per defecte de les fonts
        public FontProperties titleFont;
        public FontProperties descriptionFont;
        public FontProperties messageFont;

        /// <summary>
        /// Leaves all three fonts null, so the labels keep their current fonts and colours.
        /// </summary>
        public PopUpInterfaceComponents(bool buttomVisible, string title, string description, string message, Image face, Image operatorLogo, Image faceLogo)
        {
            ButtomVisible = buttomVisible;
            Title = title;
            Description = description;
            Message = message;
            Face = face;
            FaceLogo = faceLogo;
            this.OperatorLogo = operatorLogo;
        }

        public PopUpInterfaceComponents(bool buttomVisible, string title, string description, string message, Image face, Image operatorLogo, Image faceLogo, FontProperties titleFont)
        {
            this.ButtomVisible = buttomVisible;
            this.Title = title;
            this.Description = description;
            this.Message = message;
            this.Face = face;
            this.FaceLogo = faceLogo;
            this.OperatorLogo = operatorLogo;
            // The field is already null by default, so a null argument gives the same result as
            // skipping the assignment.
            if (titleFont != null)
                this.titleFont = titleFont;
        }

        /// <summary>
        /// Each font is applied independently; for example, giving only messageFont changes the
        /// message label and leaves the title and description as they are.
        /// </summary>
        public PopUpInterfaceComponents(bool buttomVisible, string title, string description, string message, Image face, Image operatorLogo, Image faceLogo, FontProperties titleFont, FontProperties descriptionFont, FontProperties messageFont)
        {
            this.ButtomVisible = buttomVisible;
            this.Title = title;
            this.Description = description;
            this.Message = message;
            this.Face = face;
            this.FaceLogo = faceLogo;
            this.OperatorLogo = operatorLogo;

            if (titleFont != null)
                this.titleFont = titleFont;
            if (descriptionFont != null)
                this.descriptionFont = descriptionFont;
            if (messageFont != null)
                this.messageFont = messageFont;
        }

        /// <summary>
        /// Sets only the two DA fields and leaves ButtomVisible false and every other field null.
        /// Passed to UpdateInterface, it would hide the sender's button and change nothing else.
        /// </summary>
        public PopUpInterfaceComponents(string DADescription, Image DALogo)
        {
            this.DALogo = DALogo;
            this.DADescription = DADescription;
        }
    }
}
