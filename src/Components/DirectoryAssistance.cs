/*
 * Intercepts a dialled number that differs from the directory-assistance service number and,
 * depending on the DAServiceRedirect setting, ends that call and dials the service instead, either
 * at once or after the user answers a pop-up. State is shared through static fields: CallingNumber
 * and CallingNumberShow hold the intercepted number, RedirectedFromNumber marks a redirect in
 * progress, and StartTime marks when the redirected call began talking. The expected order is
 * OnPhoneCallCalling, RedirectCall, onPhoneStartRedirectTalking, then OnPhoneCallClose, which logs
 * the redirect on a worker thread. Entries the service cannot store are kept in
 * TCSettings.V.DAServiceLog and resent as one batch by SendMultipleCallLog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiviLor.Tools;
using MiviLor.Framework;
using System.Threading;

namespace MiviLor.Components
{
    class DirectoryAssistance
    {
        #region VARIABLES
        
        /// <summary>
        /// Non-empty only between RedirectCall and ManageRedirectLog; OnPhoneCallClose uses it to
        /// tell a redirected call, which must be logged, from any other call.
        /// </summary>
        public static string RedirectedFromNumber = String.Empty;
        /// <summary>
        /// Comparison form of the intercepted number; the pop-up's No answer dials it back.
        /// </summary>
        public static string CallingNumber = String.Empty;
        /// <summary>
        /// Display form of the intercepted number, put into the pop-up text in place of %NR%.
        /// </summary>
        public static string CallingNumberShow = String.Empty;
        /// <summary>
        /// Set when a replacement call is being started; onPhoneStartRedirectTalking clears it, but
        /// only once SecondTime is set.
        /// </summary>
        public static bool StartSecondTime = false;
        /// <summary>
        /// Set after the replacement call (service or original number) has been dialled.
        /// </summary>
        public static bool SecondTime = false;
        /// <summary>
        /// Set when any call starts talking; ManageRedirectLog derives both the logged duration and
        /// the timestamp from it.
        /// </summary>
        static DateTime StartTime;

        DAPopUp DA_PopUP;
        Image DALogo;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public DirectoryAssistance()
        {
            this.DA_PopUP = new DAPopUp();
            this.UpdatePopUp();
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Atualiza o Pop Up com as informações previamente adicionadas.
        /// </summary>
        public void UpdatePopUp()
        {
            // Keeps the pop-up pinned to the top edge of the primary screen's working area.
            this.DA_PopUP.Top = Screen.PrimaryScreen.WorkingArea.Y;

            string message = TCSettings.V.DAServiceMessage;
            // %NR% becomes the shown number and each period gets a line break, so "Call %NR%.
            // Thanks." becomes "Call 555.\n Thanks.\n".
            if (!string.IsNullOrEmpty(message))
                message = message.Replace("%NR%", TCSettings.V.LastNumberToShow).Replace(".", ".\n");

            try
            {
                this.DA_PopUP.lblDescription.Text = message;
                // A value shorter than four characters throws here; the catch then leaves the old
                // logo in place while the text set above stays.
                if (TCSettings.V.DAServiceLogotype.Substring(0, 4) == "http")
                    TCSettings.DownloadLogo();
                // This is tested again after DownloadLogo. The image loads only if the value now
                // holds a local path.
                if (System.IO.Path.IsPathRooted(TCSettings.V.DAServiceLogotype))
                {
                    // Backslashes are swapped for the platform separator before the bitmap is
                    // loaded.
                    DALogo = new Bitmap(TCSettings.V.DAServiceLogotype.Replace('\\', System.IO.Path.DirectorySeparatorChar));
                    this.DA_PopUP.pbDALogo.Image = DALogo;
                }
            }
            catch (Exception)
            {
            }
        }

        public void OnPhoneCallCalling()
        {
            // Nothing happens when the dialled number is the service number itself or when no
            // number was captured.
            if (TCSettings.V.DAServiceNumber.CompareTo(TCSettings.V.LastNumberToCompare) != 0 && !String.IsNullOrEmpty(TCSettings.V.LastNumberToCompare))
            {
                DirectoryAssistance.CallingNumber = TCSettings.V.LastNumberToCompare;
                DirectoryAssistance.CallingNumberShow = TCSettings.V.LastNumberToShow;

                // Redirect ends the call and redirects without asking. Unclear ends it, plays a
                // sound and asks. NotRedirect lets the call through.
                if (TCSettings.V.DAServiceRedirect == (int)DAServiceRedirect.Redirect)
                {
                    // The intercepted call is ended before the service is dialled, with a
                    // one-second pause between the two steps.
                    Phone.StopCurrentCall();
                    Thread.Sleep(1000);
                    RedirectCall();
                }
                else if (TCSettings.V.DAServiceRedirect == (int)DAServiceRedirect.Unclear)
                {
                    Phone.StopCurrentCall();
                    StartSecondTime = true;
                    // The sound plays on its own thread because PopUpShow blocks this one with a
                    // modal dialog.
                    ThreadManager.StartThread(new Thread(new ThreadStart(this.PlaySound)));
                    this.PopUpShow();
                }
            }
        }

        /// <summary>
        /// Records the intercepted number as RedirectedFromNumber before dialling, so the close of
        /// the service call is logged; SecondTime is set only after the dial call returns.
        /// </summary>
        public void RedirectCall()
        {
            StartSecondTime = true;
            DirectoryAssistance.RedirectedFromNumber = DirectoryAssistance.CallingNumber;
            Phone.MakeCall(TCSettings.V.DAServiceNumber);
            Thread.Sleep(100);

            SecondTime = true;
        }

        /// <summary>
        /// StartTime is refreshed for every call, so the logged duration always measures from the
        /// most recent talking start.
        /// </summary>
        public void onPhoneStartRedirectTalking()
        {
            if (SecondTime)
                StartSecondTime = false;
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// A redirect in progress is logged on a worker thread; otherwise, after a call-back to the
        /// original number, the intercepted number and SecondTime are reset.
        /// </summary>
        public void OnPhoneCallClose()
        {
            if (!string.IsNullOrEmpty(DirectoryAssistance.RedirectedFromNumber))
            {
                ThreadManager.StartThread(new Thread(new ThreadStart(ManageRedirectLog)));
            }
            else if (SecondTime)
            {
                DirectoryAssistance.CallingNumber = string.Empty;
                SecondTime = false;
            }
        }

        /// <summary>
        /// Shows the pop-up modally: No dials the original number back, Yes redirects to the
        /// service, any other result does nothing. Exceptions are swallowed.
        /// </summary>
        void PopUpShow()
        {
            string message = TCSettings.V.DAServiceMessage;
            try
            {
                if (!string.IsNullOrEmpty(message))
                    message = message.Replace("%NR%", DirectoryAssistance.CallingNumberShow).Replace(".", ".\n");
                // The label text is reassigned only when the newly built message differs from what
                // is shown.
                if (message.CompareTo(DA_PopUP.lblDescription.Text) != 0)
                    DA_PopUP.lblDescription.Text = message;
                DialogResult dialogResult = DA_PopUP.ShowDialog();
                if (dialogResult == DialogResult.No)
                {
                    Phone.MakeCall(DirectoryAssistance.CallingNumber);
                    Thread.Sleep(100);
                    SecondTime = true;
                }
                else if (dialogResult == DialogResult.Yes)
                {
                    RedirectCall();
                }
            }
            catch (Exception)
            {
            }
        }

        public void PlaySound()
        {
            Sound.Play(TCSettings.V.ExecutablePath + "\\chord.wav");
        }

        /// <summary>
        /// Scans every entry of DAServiceList and returns true if any number equals the last
        /// dialled number exactly; an empty last number returns false without scanning.
        /// </summary>
        public static bool IsDANumber()
        {
            if (string.IsNullOrEmpty(TCSettings.V.LastNumberToCompare))
                return false;
            bool result = false;
            for (int i = 0; i < TCSettings.V.DAServiceList.Count; ++i)
            {
                if (TCSettings.V.LastNumberToCompare.CompareTo(TCSettings.V.DAServiceList[i].Number) == 0)
                    result = true;
            }
            return result;
        }

        /// <summary>
        /// Copies and clears the shared redirect fields before the network request, so a later
        /// OnPhoneCallClose does not log the same redirect again.
        /// </summary>
        private void ManageRedirectLog()
        {
            string redirectedFromNumber = DirectoryAssistance.RedirectedFromNumber;
            DirectoryAssistance.RedirectedFromNumber = string.Empty;
            DirectoryAssistance.CallingNumber = string.Empty;
            // Seconds as a fractional number formatted with the current culture, for example
            // "42.5".
            string duration = DateTime.Now.Subtract(DirectoryAssistance.StartTime).TotalSeconds.ToString();
            string timestamp = DirectoryAssistance.StartTime.ToString("yyyy-MM-dd HH:mm:ss");
            string url = Web.RequestURL2 + Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=dacaller&action=store_single_call_log&da_id=0" + "&call_duration=" + duration + "&call_timestamp=" + timestamp + "&redirected_from=" + redirectedFromNumber);
            try
            {
                string response = Web.GetPage(url);
                // An empty reply, as when the network is down, keeps the log locally like FALSE.
                XMLHelper helper = new XMLHelper(response);
                string savedCallLog = string.IsNullOrEmpty(response) ? "FALSE" : helper.Extract("SAVED_CALL_LOG");
                // Only an explicit TRUE with a stored backlog triggers the batch resend; a reply
                // without the tag does neither.
                if (savedCallLog == "FALSE")
                {
                    AddLogNode(new DAServiceLogNode(duration, timestamp, redirectedFromNumber));
                    Settings.Save(TCSettings.SettingsFile, TCSettings.V);
                }
                else if (savedCallLog == "TRUE" && TCSettings.V.DAServiceLogIndex > 0)
                {
                    SendMultipleCallLog();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the whole stored log in one request, retrying up to three times. When the service
        /// names failed entries, only those are resent on the next try. If the log is not saved
        /// after the three tries, the failed entries are kept the first time and the log is emptied
        /// from the second failing run on.
        /// </summary>
        public static void SendMultipleCallLog()
        {
            if (TCSettings.V.DAServiceLog.Count <= 0)
                return;
            string response = string.Empty;
            string savedCallLog = string.Empty;
            string failedIndexes = string.Empty;
            string callLogXml = string.Empty;
            try
            {
                callLogXml = XMLHelper.DALogConvertToXml(TCSettings.V.DAServiceLog);
            }
            catch (Exception)
            {
            }
            // When the log cannot be converted, nothing is sent and the stored log is left as it
            // was.
            if (string.IsNullOrEmpty(callLogXml))
                return;

            int triesLeft = 3;
            // Until the service names the failed entries, every entry of the batch counts as failed.
            List<DAServiceLogNode> failedNodes = new List<DAServiceLogNode>(TCSettings.V.DAServiceLog);
            // Starts as the live log itself, so the indexes in the first reply refer to positions
            // in the stored log.
            List<DAServiceLogNode> sentNodes = TCSettings.V.DAServiceLog;
            do
            {
                try
                {
                    string url = Web.RequestURL2 + Web.EncryptURLArgs("registerid=" + TCSettings.V.RegisterID + "&app=dacaller&action=store_multiple_call_log&multiple_call_log=" + callLogXml);
                    response = Web.GetPage(url);
                    if (!string.IsNullOrEmpty(response))
                    {
                        XMLHelper helper = new XMLHelper(response);
                        savedCallLog = helper.Extract("SAVED_CALL_LOG");
                        failedIndexes = helper.Extract("FAILED_TO_SAVE_MULTIPLE");
                        if (savedCallLog == "TRUE")
                        {
                            TCSettings.V.DAServiceLog.Clear();
                            Settings.Save(TCSettings.SettingsFile, TCSettings.V);
                            return;
                        }
                        // FAILED_TO_SAVE_MULTIPLE is a pipe-separated list of indexes into the batch
                        // just sent. For example, "0|3" resends entries 0 and 3 of that batch.
                        if (!string.IsNullOrEmpty(failedIndexes))
                        {
                            failedNodes = new List<DAServiceLogNode>();
                            foreach (string index in failedIndexes.Split('|'))
                            {
                                // For a batch of five with reply "1|4", the next try sends only
                                // those two entries, and indexes in the following reply refer to
                                // that two-entry batch. A non-numeric or out-of-range index throws
                                // into the catch below.
                                failedNodes.Add(sentNodes[int.Parse(index)]);
                            }
                            sentNodes = failedNodes;
                            callLogXml = XMLHelper.DALogConvertToXml(failedNodes);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // An empty reply or an exception still uses up one of the three tries, and the
                // same XML is sent again.
                triesLeft--;
            }
            while (triesLeft != 0 && savedCallLog != "TRUE");

            // From the second unsuccessful batch on, the stored log is dropped. Before that, only
            // the failed nodes are kept.
            TCSettings.V.DAServiceTriesToSendMultipleCallLog++;
            // With the counter at 0, a failed run raises it to 1 and keeps the failed entries; the
            // next failed run raises it to 2 and empties the log.
            if (TCSettings.V.DAServiceTriesToSendMultipleCallLog >= 2)
            {
                try
                {
                    if (TCSettings.V.DAServiceLog.Count > 0)
                    {
                        TCSettings.V.DAServiceLog.Clear();
                        Settings.Save(TCSettings.SettingsFile, TCSettings.V);
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // If no failed indexes were ever reported, failedNodes is still a copy of the
                // whole batch, so every entry is kept.
                TCSettings.V.DAServiceLog.Clear();
                if (failedNodes.Count > 0)
                {
                    for (int index = 0; index < failedNodes.Count; ++index)
                    {
                        TCSettings.V.DAServiceLog.Add(failedNodes[index]);
                    }
                    Settings.Save(TCSettings.SettingsFile, TCSettings.V);
                }
            }
        }

        /// <summary>
        /// Holds at most 11 entries: while there are 10 or fewer it appends, and at 11 the oldest
        /// entry is removed before appending.
        /// </summary>
        private void AddLogNode(DAServiceLogNode node)
        {
            if (TCSettings.V.DAServiceLog.Count <= 10)
            {
                TCSettings.V.DAServiceLog.Add(node);
            }
            else
            {
                TCSettings.V.DAServiceLog.RemoveAt(0);
                TCSettings.V.DAServiceLog.Add(node);
            }
        }

        #endregion
    }
}
