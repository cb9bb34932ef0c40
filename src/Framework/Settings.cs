using System;
using System.Collections.Generic;
using Polenter.Serialization;
using System.Threading;

namespace MiviLor.Framework
{
    /// <summary>
    /// Keeps integer-keyed values in memory and persists the whole dictionary to one file with
    /// SharpSerializer.
    /// </summary>
    public class Settings
    {
        public Dictionary<int, Object> List
        {
            get { return settings; }
        }
        private Dictionary<int, Object> settings = new Dictionary<int, Object>();
        private String file;
        public Settings(String file)
        {
            this.file = file;
        }

        /// <summary>
        /// Overwrites any existing value for the key instead of throwing on a duplicate.
        /// </summary>
        public void Add(int key, Object value)
        {
            if (settings.ContainsKey(key))
                settings.Remove(key);
            settings.Add(key, value);
        }

        public bool Save()
        {
            try
            {
                SharpSerializer serializer = new SharpSerializer();
                serializer.Serialize(file, settings);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        /// <summary>
        /// Saves on another thread without waiting; changes made while the save is running may or
        /// may not be written.
        /// </summary>
        public void BackgroundSave()
        {
            ThreadManager.StartThread(new Thread(SaveThread));
        }
        private void SaveThread()
        {
            Save();
        }

        /// <summary>
        /// On failure the current in-memory values stay unchanged and false is returned.
        /// </summary>
        public bool Load()
        {
            try
            {
                SharpSerializer serializer = new SharpSerializer();
                settings = (Dictionary<int, object>)serializer.Deserialize(file);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes any existing file first, so a failed serialization can leave no file at all.
        /// </summary>
        public static Boolean Save(string path, object obj)
        {
            try
            {
                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
                SharpSerializer serializer = new SharpSerializer();
                serializer.Serialize(path, obj);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static object Load(string path)
        {
            try
            {
                SharpSerializer serializer = new SharpSerializer();
                return serializer.Deserialize(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
