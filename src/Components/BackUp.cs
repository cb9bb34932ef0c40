/*
 * Keeps device contacts mirrored to a remote backup service and switches a server-side caller ID
 * feature on or off. Each contact's Body holds a small XML block under mivilor/backup with a
 * tcbid, a revision and, after an upload attempt, a vcard_stored flag, while the settings keep a
 * map from tcbid to the last uploaded revision. When a contact is edited, the ListChanged handler
 * stamps a new revision, so the next UpdateContacts pass sees it differs from the stored one and
 * sends the contact again. The static selfUpdate flag lets the handler skip the change event
 * raised by this class's own contact.Update calls.
 */
#region NAMESPACES

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Framework;
using MiviLor.Tools;
using MiviLor.Globalization;

#endregion

namespace MiviLor.Components
{
	partial class BackUp 
	{
		#region CONSTRUCTOR

		public BackUp() 
		{ 
			this.outlookSession = new OutlookSession();
		}

		/// <summary>
		/// Only this constructor sets parent, which Enable/DisableCallerID use to change the
		/// settings checkbox on the UI thread, and subscribes to contact list changes.
		/// </summary>
		public BackUp(MiviLor.Gui.SettingsTab parent) 
		{
			this.parent = parent;
			this.outlookSession = new OutlookSession();
			this.outlookSession.Contacts.Items.ListChanged +=
				new System.ComponentModel.ListChangedEventHandler(onContactsChanged);
		}

		#endregion

		#region EVENT HANDLER

		private void onContactsChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case System.ComponentModel.ListChangedType.ItemChanged:
					// selfUpdate is true when the change came from this class's own contact.Update
					// call; that event is consumed by clearing the flag instead of stamping again,
					// which would otherwise repeat, since stamping calls Update too.
					if (!selfUpdate) 
					{
						Contact contact = this.outlookSession.Contacts.Items[e.NewIndex];
						XMLHelper XmlHelper = new XMLHelper(contact.Body);
						// The existing tcbid is kept so the server record stays matched; only the
						// revision changes, which makes StoreSingleVcard's comparison with the
						// stored revision fail so the contact is sent again.
						String tcbid = XmlHelper.Extract("tcbid");
						String revision = DateTime.Now.ToString("yyyy0MMddHH");

						// An empty Body gets the whole wrapper; otherwise the tags go through
						// AppendContactNode under the backup node instead of replacing the Body.
						if (String.IsNullOrEmpty(contact.Body))
							contact.Body = "<mivilor><backup>" + 
											"<tcbid>" + tcbid + "</tcbid>" +
											"<revision>" + revision + "</revision>" +
											"</backup></mivilor>";
						else {
							String tag = 
								"<tcbid>" + tcbid + "</tcbid>" +
								"<revision>" + revision + "</revision>";											
							
							contact.Body = XmlHelper.AppendContactNode("backup", tag);
						}						

						// Set before Update so the ItemChanged event that Update raises is
						// skipped.
						selfUpdate = true;
						contact.Update();
					}
					else
						selfUpdate = false;
					break;
				default:
					selfUpdate = false;
					break;
			}
		}
		#endregion

		#region PUBLIC METHODS

		public void UpdateContacts()
		{
			// The time is recorded before the pass, and settings are saved once after it, so the
			// ContactBackUp entries added per contact are written together.
			TCSettings.V.LastBackUpTime = DateTime.Now;

			// With caller ID off, the loop uploads nothing, but the timestamp and the save still
			// happen.
			for (int i = 0; i < this.outlookSession.Contacts.Items.Count; i++)
			{
				Contact contact = this.outlookSession.Contacts.Items[i];

				if (TCSettings.V.EnableCallerID)
				{
					// store vcard string within contact
					StoreSingleVcard(contact, i);
				}
			}
			// save settings
			Settings.Save(TCSettings.SettingsFile, TCSettings.V);
		}

		public void StoreSingleVcard(Contact contact, int indx)
		{		
			XMLHelper XmlHelper = new XMLHelper(contact.Body);
			string tcbid = XmlHelper.Extract("tcbid");
			string rev = XmlHelper.Extract("revision");
			string storedRevision = String.Empty;
			
			// Verifica se ja esta na lista para adicao
			TCSettings.V.ContactBackUp.TryGetValue(tcbid, out storedRevision);
			
			// Caso contato esta na lista e nao foi alterado no WM...
			if ((!String.IsNullOrEmpty(tcbid)) && 
				(!String.IsNullOrEmpty(rev)) && 
				(storedRevision == rev))
			{					
				// Skipped only when the contact already has an id and a revision and that exact
				// revision was stored; a contact without a tcbid is always sent so the server can
				// assign one.
				return;
			}			

			// Contacts never stamped by the change handler get a revision built from the current
			// time, down to the hour.
			if (String.IsNullOrEmpty(rev))
			{
				rev = DateTime.Now.ToString("yyyy0MMddHH");
			}

			// Middle and last names are joined with a single space only when present, e.g. first
			// name A, no middle name and last name B gives "A B".
			string fullName = contact.FirstName +
				(String.IsNullOrEmpty(contact.MiddleName) ? "" : " " + contact.MiddleName) +
				(String.IsNullOrEmpty(contact.LastName) ? "" : " " + contact.LastName);

			fullName = Web.ConvertToURLFriendlyName(fullName);

			String tel_cell = contact.MobileTelephoneNumber;
			String tel_work = contact.BusinessTelephoneNumber;
			String tel_home = contact.HomeTelephoneNumber;

			// nao envia contatos sem telefone
			if (String.IsNullOrEmpty(tel_cell) && String.IsNullOrEmpty(tel_work) && String.IsNullOrEmpty(tel_home))
			{
				// Contacts with none of the three numbers are not sent and get no record, so they
				// are checked again on every pass.
				return;
			}

			// All arguments, including an empty tcbid for a new contact, are passed through
			// EncryptURLArgs as one string.
			String url = Web.RequestURL2 +
				Web.EncryptURLArgs(
				"registerid=" + TCSettings.V.RegisterID +
				"&app=backup&action=store_single_vcard&method=get" +
				"&ssv_fn=" + fullName +
				"&ssv_tel_cell=" + tel_cell +
				"&ssv_tel_work=" + tel_work +
				"&ssv_tel_home=" + tel_home +
				"&ssv_tcbid=" + tcbid +
				"&ssv_rev=" + rev +
				"&trial=0");

			// Any exception from the request, the parsing or the contact update is swallowed, so
			// that contact is simply tried again on a later pass.
			try
			{
				string response_string = Web.GetPage(url);

				if (!String.IsNullOrEmpty(response_string))
				{
					XmlHelper = new XMLHelper(response_string);
					// Only TRUE or FALSE change anything; any other value or an empty reply leaves
					// the contact untouched.
					string vcardStored = XmlHelper.Extract("VCARD_STORED");

					// Cadastro OK
					if (vcardStored == "TRUE")
					{
						// remove registro antigo
						try
						{
							// The old key is dropped before the new one is added, because the
							// server's TCBID can differ from the one sent, which is empty for a
							// new contact.
							TCSettings.V.ContactBackUp.Remove(tcbid);
						}
						catch (ArgumentNullException) { }

						// The id returned by the server replaces the local one in both the Body
						// and the map.
						tcbid = XmlHelper.Extract("TCBID");
						
						//Se body nao existe, cria do zero
						if (String.IsNullOrEmpty(contact.Body))
							contact.Body = "<mivilor><backup><vcard_stored>true</vcard_stored>" +
											"<tcbid>" + tcbid + "</tcbid>" +
											"<revision>" + rev + "</revision></backup></mivilor>";
						else
						{
							//Caso contrario, atualiza as tags do body
							XMLHelper xhelper = new XMLHelper(contact.Body);
							string tag =
								"<vcard_stored>true</vcard_stored>" +
								"<tcbid>" + tcbid + "</tcbid>" +
								"<revision>" + rev + "</revision>";

							contact.Body = xhelper.AppendContactNode("backup", tag);
						}
						
						//Atualiza no WM
						selfUpdate = true;
						// Update raises ItemChanged; the flag set just before makes the handler
						// ignore it rather than stamp a new revision.
						contact.Update();

						// sucesso! adiciona no dicionario
						TCSettings.V.ContactBackUp.Add(tcbid, rev);
					}
					else if (vcardStored == "FALSE")
					{
						// On FALSE the contact is marked FAILED but not added to the map, so the
						// revision check fails next time and it is sent again.
						if (String.IsNullOrEmpty(contact.Body))
							contact.Body = "<mivilor><backup><vcard_stored>FAILED</vcard_stored>" +
											"<tcbid>" + tcbid + "</tcbid>" +
											"<revision>" + rev + "</revision></backup></mivilor>";
						else
						{
							XMLHelper xhelper = new XMLHelper(contact.Body);
							string tag =
								"<vcard_stored>FAILED</vcard_stored>" +
								"<tcbid>" + tcbid + "</tcbid>" +
								"<revision>" + rev + "</revision>";

							contact.Body = xhelper.AppendContactNode("backup", tag);
						}

						selfUpdate = true;
						contact.Update();
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public void DisableCallerID()
		{
			//disable_callerid_plus
			string url = Web.RequestURL2 + Web.EncryptURLArgs(
					"registerid=" + TCSettings.V.RegisterID +
					"&mynumber=" + MiviLor.Framework.Security.GetUniqueDeviceID() +
					"&app=backup&action=disable_callerid_plus&trial=" +
					TCSettings.V.Trial);

			try
			{
				String response_string = Web.GetPage(url);

				if (!String.IsNullOrEmpty(response_string))
				{
					XMLHelper XmlHelper = new XMLHelper(response_string);

					string backupStatus = XmlHelper.Extract("BACKUP_STATUS");

					// Nao foi possivel desativar caller id+
					if (backupStatus == "ENABLED")
					{
						// The server still reports the service as on, so the checkbox is changed
						// through Invoke on the UI thread, the flag is saved as true and an error
						// dialog is shown.
						parent.Invoke(new EventHandler(parent.changeCbEnableCallerID));

						// Salva
						TCSettings.V.EnableCallerID = true;
						Settings.Save(TCSettings.SettingsFile, TCSettings.V);

						MiviLor.Controls.TCShowDialog.Instance.ShowDialog("MiviLor",
							L.e("Connection error"),
							L.e("It was not possible to disable CallerID+ service.") + " " + L.e("Please, try again."));
					}
					// Desativado com sucesso
					else if (backupStatus == "DISABLED")
					{
						// Salva
						TCSettings.V.EnableCallerID = false;
						// A successful disable only saves the flag; the Body tags and the
						// ContactBackUp map stay as they are.
						Settings.Save(TCSettings.SettingsFile, TCSettings.V);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same exchange as DisableCallerID, but trial is always sent as 0, and a confirmed ENABLED
		/// starts a full UpdateContacts pass so every changed contact is uploaded.
		/// </summary>
		public void EnableCallerID()
		{
			string url = Web.RequestURL2 + Web.EncryptURLArgs(
					"registerid=" + TCSettings.V.RegisterID +
					"&mynumber=" + MiviLor.Framework.Security.GetUniqueDeviceID() +
					"&app=backup&action=enable_callerid_plus&trial=0");

			try
			{
				String response_string = Web.GetPage(url);

				if (!String.IsNullOrEmpty(response_string))
				{
					XMLHelper XmlHelper = new XMLHelper(response_string);

					string backupStatus = XmlHelper.Extract("BACKUP_STATUS");

					// Nao foi possivel ativar caller id+
					if (backupStatus == "DISABLED")
					{
						parent.Invoke(new EventHandler(parent.changeCbEnableCallerID));

						// Salva
						TCSettings.V.EnableCallerID = false;
						Settings.Save(TCSettings.SettingsFile, TCSettings.V);

						MiviLor.Controls.TCShowDialog.Instance.ShowDialog("MiviLor",
							L.e("Connection error"),
							L.e("It was not possible to enable CallerID+ service.") + " " + L.e("Please, try again."));
					}
					// Ativado com sucesso
					else if (backupStatus == "ENABLED")
					{
						// Salva
						TCSettings.V.EnableCallerID = true;
						Settings.Save(TCSettings.SettingsFile, TCSettings.V);
						// Varredura de contatos para caller id
						UpdateContacts();
					}
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region PROPERTIES

		private OutlookSession outlookSession;
		private MiviLor.Gui.SettingsTab parent;

		/// <summary>
		/// Static, so every BackUp instance shares it; it acts as a one-shot marker that the next
		/// change event consumes.
		/// </summary>
		public static bool selfUpdate = false;

		#endregion
	}
}
