using System;

namespace MiviLor.Tools
{
    public class RegularExpressions
    {
        private System.Text.RegularExpressions.Regex ex;
        private string regex = string.Empty;
        public string text = string.Empty;
        public RegularExpressions(string text)
        {
            this.text = text;
            ex = new System.Text.RegularExpressions.Regex(regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// The lookbehind allows any attributes on the opening tag, and because the capture is
        /// greedy it spans from the first opening tag to the last closing tag; no match returns an
        /// empty string.
        /// </summary>
        public string Extract(string tagName)
        {
            regex = @"(?<=<" + tagName + @".*>)([\s\S]*)(?=</" + tagName + ">)";
            ex = new System.Text.RegularExpressions.Regex(regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return ex.Match(text).Value.Trim();
        }
        /// <summary>
        /// The pattern is used as given with IgnoreCase; usepattern only selects this overload.
        /// </summary>
        public string Extract(string pattern, bool usepattern)
        {
            regex = pattern;
            ex = new System.Text.RegularExpressions.Regex(regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return ex.Match(text).Value.Trim();
        }
    }
}
