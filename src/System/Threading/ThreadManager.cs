/*
 * Keeps one process-wide list of started threads so that all of them can be aborted together.
 */
using System;
using System.Collections.Generic;

namespace System.Threading
{
    public class ThreadManager
    {
        #region Members

        List<Thread> threads = new List<Thread>();

        #endregion
        
        #region Statics

        /// <summary>
        /// Threads are made background so they never keep the process alive, and are added to the
        /// list under its lock before Start.
        /// </summary>
        public static void StartThread(Thread thread)
        {
            thread.IsBackground = true;
            lock (Instance.threads)
            {
                // Finished threads are dropped so the list does not grow for the whole run.
                Instance.threads.RemoveAll(t => !t.IsAlive);
                Instance.threads.Add(thread);
            }
            thread.Start();
        }

        public static void StopThreads()
        {
			// A failure to abort one thread is ignored so the rest are still aborted.
			for (int i = 0; i < Instance.threads.Count; i++)
				try
				{
					Instance.threads[i].Abort();
				}
				catch (Exception) 
				{
				}
        }

        //.NET 1.0 singleton pattern
        public static ThreadManager Instance = new ThreadManager();  

        #endregion
    }
}
