// Stand-in / replacement for the ArabicSupport asset's ArabicFixer, written from the
// game's calls (ArabicFixer.Fix(text, showTashkeel, useHinduNumbers)). It is not the
// original asset: it shapes Arabic letters into Unicode Arabic Presentation Forms-B
// (isolated / initial / medial / final, plus lam-alef ligatures) and reverses the
// result for left-to-right display, each run of digits or other letters keeping its
// reading order. Text without Arabic letters is returned unchanged.
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Isolated presentation form and number of forms (1 = non-joining, 2 = joins to the
        // previous letter only, 4 = dual-joining) for U+0621..U+063A and U+0641..U+064A.
        // Forms of a letter follow its isolated form: +1 final, +2 initial, +3 medial.
        private static readonly int[] Forms =
        {
            1, 2, 2, 2, 2, 4, 2, 4, 2, 4, 4, 4, 4, 4, 2, 2, 2, 2, 4, 4, 4, 4, 4, 4, 4, 4, // 0621..063A
            4, 4, 4, 4, 4, 4, 4, 2, 2, 4,                                                   // 0641..064A
        };

        private static int TableIndex(char c)
        {
            if (c >= '\u0621' && c <= '\u063A') return c - 0x0621;
            if (c >= '\u0641' && c <= '\u064A') return c - 0x0641 + 26;
            return -1;
        }

        // Number of forms for c: 0 = not an Arabic letter (breaks joining), tatweel counts as dual-joining.
        private static int FormCount(char c)
        {
            if (c == '\u0640') return 4;
            int i = TableIndex(c);
            return i < 0 ? 0 : Forms[i];
        }

        private static char IsolatedForm(char c)
        {
            int index = TableIndex(c), code = 0xFE80;
            for (int i = 0; i < index; i++) code += Forms[i];
            return (char)code;
        }

        private static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u0652') || c == '\u0670';
        }

        // Lam-alef ligature (isolated form) for the alef that follows a lam, or '\0'.
        private static char LamAlef(char alef)
        {
            switch (alef)
            {
                case '\u0622': return '\uFEF5';
                case '\u0623': return '\uFEF7';
                case '\u0625': return '\uFEF9';
                case '\u0627': return '\uFEFB';
                default: return '\0';
            }
        }

        private static bool IsRightToLeft(char c)
        {
            return (c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c)) || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        private static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || (char.IsLetter(c) && !IsRightToLeft(c));
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            bool hasArabic = false;
            foreach (char c in str)
                if (TableIndex(c) >= 0) { hasArabic = true; break; }
            if (!hasArabic) return str;

            var text = new StringBuilder(str.Length);
            foreach (char c in str)
                if (showTashkeel || !IsTashkeel(c)) text.Append(c);

            var shaped = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int forms = FormCount(c);
                if (forms < 2 || c == '\u0640')
                {
                    shaped.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)(c - '0' + 0x0660) : c);
                    continue;
                }

                int prev = i - 1;
                while (prev >= 0 && IsTashkeel(text[prev])) prev--;
                int next = i + 1;
                while (next < text.Length && IsTashkeel(text[next])) next++;
                bool joinsPrev = prev >= 0 && FormCount(text[prev]) == 4;
                char nextChar = next < text.Length ? text[next] : '\0';

                char ligature = c == '\u0644' ? LamAlef(nextChar) : '\0';
                if (ligature != '\0')
                {
                    shaped.Append((char)(ligature + (joinsPrev ? 1 : 0)));
                    for (int k = i + 1; k < next; k++) shaped.Append(text[k]); // tashkeel between lam and alef
                    i = next;
                    continue;
                }

                bool joinsNext = forms == 4 && FormCount(nextChar) >= 2;
                int offset = joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                shaped.Append((char)(IsolatedForm(c) + offset));
            }

            // Reverse by characters for left-to-right display, keeping surrogate pairs in order.
            char[] result = shaped.ToString().ToCharArray();
            System.Array.Reverse(result);
            // Runs of digits and other letters, with the spaces and punctuation inside them, keep their reading order.
            for (int i = 0; i < result.Length; i++)
            {
                if (!IsLeftToRight(result[i])) continue;
                int end = i;
                for (int k = i + 1; k < result.Length && !IsRightToLeft(result[k]); k++)
                    if (IsLeftToRight(result[k])) end = k;
                System.Array.Reverse(result, i, end - i + 1);
                i = end;
            }
            for (int i = 0; i + 1 < result.Length; i++)
            {
                if (char.IsLowSurrogate(result[i]) && char.IsHighSurrogate(result[i + 1]))
                {
                    char t = result[i]; result[i] = result[i + 1]; result[i + 1] = t; i++;
                }
            }
            return new string(result);
        }
    }
}
