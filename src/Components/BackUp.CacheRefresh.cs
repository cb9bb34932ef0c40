using System;
using Microsoft.WindowsMobile.PocketOutlook;
using MiviLor.Framework;
using MiviLor.Tools;

namespace MiviLor.Components
{
    /// <summary>
    /// Walks the address book and looks up every stored number that has no confirmed cache entry,
    /// then stamps the time of this run so the weekly refresh in Search waits another seven days.
    /// </summary>
    public partial class BackUp
    {
        public void UpdateCache()
        {
            try
            {
                OutlookSession session = new OutlookSession();

                for (int i = 0; i < session.Contacts.Items.Count; i++)
                {
                    Contact c = session.Contacts.Items[i];
                    // Each of the three phone fields is checked separately, so a contact with
                    // several numbers can start several online lookups in one pass.
                    if (c.BusinessTelephoneNumber != String.Empty)
                    {
                        if (!ExistInCache(c.BusinessTelephoneNumber))
                            CreateJob(c.BusinessTelephoneNumber);
                    }
                    if (c.MobileTelephoneNumber != String.Empty)
                    {
                        if (!ExistInCache(c.MobileTelephoneNumber))
                            CreateJob(c.MobileTelephoneNumber);
                    }
                    if (c.HomeTelephoneNumber != String.Empty)
                    {
                        if (!ExistInCache(c.HomeTelephoneNumber))
                            CreateJob(c.HomeTelephoneNumber);
                    }
                }
                // Settings are reloaded before the timestamp is written, so whatever else is in
                // the settings file is saved back along with it.
                TCSettings.Download();
                TCSettings.V.LastBackUpTime = DateTime.Now;
                TCSettings.Upload();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Only successful lookups are cached here, so a number the service cannot resolve is
        /// looked up again on every weekly run.
        /// </summary>
        private void CreateJob(string number)
        {
            try
            {
                SearchResponse sr = new PhoneNumberSearch().Search(number);
                if (sr.FoundResult)
                {
                    new PhoneNumberSearch().SaveInCache(sr);
                }
            }
            catch 
            {
            }
        }

        private bool ExistInCache(string phoneNumber)
        {
            String escaped = Escape(phoneNumber);
            // The match is a substring match on both number and name, and only an exact count of
            // one confirmed row counts as cached; two or more matching rows give false and trigger
            // a lookup.
            SQLHelperRow[] rows = SQLHelper.Select(String.Concat("SELECT [Name] FROM [Contacts] WHERE ([Number] LIKE '%", escaped, "%' OR [Name] LIKE '%", escaped, "%') AND [Founded] = 1;"));
            if (rows.Length == 1)
            {
                return true;
            }
            return false;
        }

        private static String Escape(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
