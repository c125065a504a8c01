// Stand-in for Unity's WWWForm and WWW.EscapeURL/UnEscapeURL: plain, only what the game calls.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        // application/x-www-form-urlencoded body.
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in _fields)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('&');
                    }
                    sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public static class WWW
    {
        // Percent-escapes all but A-Z a-z 0-9 - _ . ~ (uppercase hex); a space becomes '+'.
        public static string EscapeURL(string s)
        {
            return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
