/*
 * Loads a translation table from language files and looks up display text by key. Load picks the
 * file name for SelectedLanguage, clears Words and reads every "*.<name>.lng" file in the folder,
 * keeping lines of the form key|text. ChangeLanguage stores a new language and reloads from the
 * folder the last Load used. e returns the translation, or the key itself when none is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MiviLor.Globalization
{
    public class L
    {
        /// <summary>
        /// Display names; LanguageFileName holds the file name at the same index with accents
        /// dropped, so both arrays must keep the same order and length.
        /// </summary>
        public static List<string> Languages = new List<string>(new string[] { "Danske", "Deutsch", "English",
                                                                               "Español", "Français", "Islenska",
                                                                               "Italiano", "Norsk", "Svenska" });
        public static string[] LanguageFileName = new string[] { "Danske", "Deutsch", "English",
                                                                 "Espanol", "Francais", "Islenska",
                                                                 "Italiano", "Norsk", "Svenska" };
        
        private static string LanguageFolder = string.Empty;

        private static string SelectedLanguage = "English";
        private static Dictionary<string, string> Words = new Dictionary<string, string>();

        public static void Load(string languageFolder)
        {
            if (SelectedLanguage == null)
            {
                SelectedLanguage = "English";
            }
            if (Words == null)
            {
                Words = new Dictionary<string, string>();
            }

            try
            {
                LanguageFolder = languageFolder;

                string[] files = null;
                string lang = "English";
                if (SelectedLanguage.CompareTo(lang) != 0)
                {
                    // A language missing from Languages gives index -1, which throws; the outer
                    // catch swallows it before Words.Clear, so the previous table stays.
                    lang = LanguageFileName[Languages.IndexOf(SelectedLanguage)];
                }

                if (Directory.Exists(languageFolder))
                {
                    files = Directory.GetFiles(languageFolder, "*." + lang + ".lng");
                    Words.Clear();
                }
                else
                {
                    return;
                }

                for (int i = 0; i < files.Length; i++)
                {
                    StreamReader reader = new StreamReader(files[i], Encoding.Default);
                    string currentLine = string.Empty;

                    while ((currentLine = reader.ReadLine()) != null)
                    {
                        try
                        {
                            if (currentLine.IndexOf("|") != -1)
                            {
                                // Lines with more than one '|' are skipped; a repeated key makes
                                // Add throw, the inner catch ignores it, and the first entry wins.
                                if (currentLine.Split('|').Length == 2)
                                {
                                    string id = currentLine.Split('|')[0];
                                    string word = currentLine.Split('|')[1];
                                    Words.Add(id, word);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    reader.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public static void ChangeLanguage(string language)
        {
            // Before any Load the stored folder is empty, so the reload finds no directory and
            // leaves Words as it was.
            SelectedLanguage = language;
            Load(LanguageFolder);
        }

        public static string e(string key)
        {
            // Backslashes in the key are doubled for the lookup and doubled ones in the text are
            // collapsed, e.g. key a\b finds an entry stored as a\\b.
            if (Words.ContainsKey(key.Replace("\\", "\\\\")))
            {
                return Words[key.Replace("\\", "\\\\")].Replace("\\\\", "\\");
            }
            return key;
        }
    }
}
