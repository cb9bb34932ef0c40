/*
 * Keeps one process-wide list of components that Get searches by name and Load fills once. Load
 * builds seven components, runs each one's Constructor and adds them in a fixed order, then
 * ComponentSort reorders them by Priority, highest first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiviLor.Components;
using MiviLor.Controls;

namespace MiviLor.Framework
{
    public class TCComponentLoader
    {
        public static List<TCComponent> Components = new List<TCComponent>();

        /// <summary>
        /// Linear scan that returns the first component whose Name compares equal to name, or null
        /// when none does; before Load the list is empty, so every lookup gives null.
        /// </summary>
        public static TCComponent Get(string name)
        {
            for (int i = 0; i < Components.Count; i++)
            {
                TCComponent component = Components[i];
                if (component.Name.CompareTo(name) == 0)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// The path is only checked for existence; the components are created in code, not read
        /// from it.
        /// </summary>
        public void Load(string directoryPath)
        {
            // Checks that the directory exists.
            if (directoryPath == null || !System.IO.Directory.Exists(directoryPath))
            {
                return;
            }

            // Avoid double load
            if (Components.Count != 0)
            {
                return;
            }

            FilterNumber filterNumber   = new FilterNumber();
            History history             = new History();
            LocateNumberMap locateNumberMap = new LocateNumberMap();
            LogoDownloader logoDownloader = new LogoDownloader();
            PhoneNumberSearch numberSearch = new PhoneNumberSearch();
            Twitter twitter             = new Twitter();
            Facebook facebook           = new Facebook();

            filterNumber.Constructor();
            history.Constructor();
            locateNumberMap.Constructor();
            logoDownloader.Constructor();
            numberSearch.Constructor();
            twitter.Constructor();
            facebook.Constructor();

            Components.AddRange(new TCComponent[] { facebook, twitter, locateNumberMap, logoDownloader,
                                                    filterNumber, history, numberSearch });
            ComponentSort();
        }


        /// <summary>
        /// Bubble sort on a copy: each pass moves the highest remaining Priority to the front,
        /// swapping only on strictly greater, so equal priorities keep insertion order. E.g.
        /// priorities [1,3,2] become [3,1,2] after the first pass and [3,2,1] after the second.
        /// </summary>
        private static void ComponentSort()
        {
            TCComponent[] tempList = Components.ToArray();

            int n = tempList.Length;
            TCComponent temp;
            for (int i = 1; i < n; i++)
            {
                for (int j = n - 1; j >= i; j--)
                {
                    if (tempList[j].Priority > tempList[j - 1].Priority)
                    {
                        temp = tempList[j];
                        tempList[j] = tempList[j - 1];
                        tempList[j - 1] = temp;
                    }
                }
            }

            // A new list replaces the field, so a reference to the old list taken earlier stays
            // unsorted.
            Components = new List<TCComponent>(tempList);
        }
    }
}
