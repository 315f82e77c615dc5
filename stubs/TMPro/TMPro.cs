// Stand-in for TextMeshPro (TMPro): text components that keep their text; SetText formats as TMP does ({0}, {0:2} = 2 decimals).
using System;
using System.Globalization;
using System.Text;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Only keeps the string; unlike TextMeshPro, nothing here parses rich-text tags or lays
        /// out and renders the text.
        /// </summary>
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        string m_Text = "";

        public void SetText(string format) => text = format;
        public void SetText(string format, float arg0) => text = Format(format, arg0, 0, 0);
        public void SetText(string format, float arg0, float arg1, float arg2) => text = Format(format, arg0, arg1, arg2);

        // The characters up to the first '\0'.
        public void SetCharArray(char[] sourceText)
        {
            int n = sourceText == null ? 0 : Array.IndexOf(sourceText, '\0');
            text = sourceText == null ? "" : new string(sourceText, 0, n < 0 ? sourceText.Length : n);
        }

        static string Format(string format, float a0, float a1, float a2)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                int close = format[i] == '{' ? format.IndexOf('}', i) : -1;
                if (close < 0) { sb.Append(format[i]); continue; }
                var spec = format.Substring(i + 1, close - i - 1).Split(':');
                float v = spec[0] == "0" ? a0 : spec[0] == "1" ? a1 : a2;
                int decimals = spec.Length > 1 && int.TryParse(spec[1], out var d) ? d : 0;
                sb.Append(v.ToString("F" + decimals, CultureInfo.InvariantCulture));
                i = close;
            }
            return sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
