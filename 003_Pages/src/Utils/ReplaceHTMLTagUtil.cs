/*
 * Helpers that turn text holding simple HTML into WinUI inline content. They strip line breaks,
 * build a Hyperlink from an anchor tag, wrap plain text in a Run, and detect tags or breaks. Tag
 * detection reuses one compiled pattern held per instance.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Documents;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Hyperlink = Microsoft.UI.Xaml.Documents.Hyperlink;

namespace rallaLio.Utils;

public class ReplaceHTMLTagUtil
{
    /// <summary>
    /// The lazy match ends each tag at its first '&gt;', so "&lt;b&gt;x&lt;/b&gt;" matches
    /// "&lt;b&gt;" rather than the whole string.
    /// </summary>
    private Regex regex = new Regex("<.*?>", RegexOptions.Compiled);

    public string ReplaceBreaks(string value)
    {
        // <br> and CRLF are removed, not replaced with spaces, so the words on either side join.
        if (value.Contains("<br>"))
        {
            value = value.Replace("<br>", "");
        }

        if (value.Contains("\r\n"))
        {
            value = value.Replace("\r\n", "");
        }

        return value;
    }

    public Hyperlink ReplaceHyperLink(string value)
    {
        // Only the first anchor whose sole attribute is a double-quoted href, with tag-free text,
        // matches. Extra attributes or nested tags give null. new Uri throws on a relative or
        // malformed href.
        string pattern = "<a href=\"([^\"]+)\">([^<]+)</a>";
        Regex regex = new Regex(pattern);
        Match match = regex.Match(value);
        if (match.Success)
        {
            string url = match.Groups[1].Value;
            string linkText = match.Groups[2].Value;
            Hyperlink hyperlink = new Hyperlink();
            hyperlink.NavigateUri = new Uri(url);
            Run run = new Run
            {
                Text = linkText
            };
            hyperlink.Inlines.Add(run);
            return hyperlink;
        }

        return null;
    }

    public Run GetRunControl(string text)
    {
        Run run = new Run();
        run.Text = text;
        return run;
    }

    public bool ContainsHTMLTag(string text)
    {
        return regex.IsMatch(text);
    }

    public bool ContainsBreakLine(string text)
    {
        string[] words = SplitSpace(text);
        foreach (string word in words)
        {
            // Each space-separated word is checked, and lowercasing makes <BR> count too.
            if (word.ToLower().Contains("<br>") || word.ToLower().Contains("\r\n") || word.ToLower().Contains("\n"))
            {
                return true;
            }
        }

        return false;
    }

    public string[] SplitSpace(string val)
    {
        return val.Split(' ');
    }
}
