using System;

namespace MiviLor.Tools
{
    public class RegularExpressions
    {
        private System.Text.RegularExpressions.Regex regex;
        private string pattern = string.Empty;
        public string text = string.Empty;
        public RegularExpressions(string text)
        {
            this.text = text;
            regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// The lookbehind allows any attributes on the opening tag, and because the capture is
        /// greedy it spans from the first opening tag to the last closing tag; no match returns an
        /// empty string.
        /// </summary>
        public string Extract(string tagName)
        {
            pattern = @"(?<=<" + tagName + @".*>)([\s\S]*)(?=</" + tagName + ">)";
            regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return regex.Match(text).Value.Trim();
        }
        /// <summary>
        /// The pattern is used as given with IgnoreCase; usepattern only selects this overload.
        /// </summary>
        public string Extract(string pattern, bool usepattern)
        {
            this.pattern = pattern;
            regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return regex.Match(text).Value.Trim();
        }
    }
}
