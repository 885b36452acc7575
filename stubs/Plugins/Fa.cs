// Stands in for the third-party Persian text plug-in (Fa.faConvert): puts each Arabic-script
// letter in its joined presentation form and reverses each line, so a left-to-right text
// renderer shows Persian text the right way round.
using System.Collections.Generic;
using System.Text;

namespace System.Collections
{
    public static class Fa
    {
        // Base letter, then its isolated, final, initial and medial forms.
        // Initial 0: the letter joins only to the letter before it, never forward.
        static readonly int[,] Table =
        {
            { 'آ', 0xFE81, 0xFE82, 0, 0 }, { 'أ', 0xFE83, 0xFE84, 0, 0 }, { 'ؤ', 0xFE85, 0xFE86, 0, 0 },
            { 'إ', 0xFE87, 0xFE88, 0, 0 }, { 'ئ', 0xFE89, 0xFE8A, 0xFE8B, 0xFE8C }, { 'ا', 0xFE8D, 0xFE8E, 0, 0 },
            { 'ب', 0xFE8F, 0xFE90, 0xFE91, 0xFE92 }, { 'ة', 0xFE93, 0xFE94, 0, 0 }, { 'ت', 0xFE95, 0xFE96, 0xFE97, 0xFE98 },
            { 'ث', 0xFE99, 0xFE9A, 0xFE9B, 0xFE9C }, { 'ج', 0xFE9D, 0xFE9E, 0xFE9F, 0xFEA0 }, { 'ح', 0xFEA1, 0xFEA2, 0xFEA3, 0xFEA4 },
            { 'خ', 0xFEA5, 0xFEA6, 0xFEA7, 0xFEA8 }, { 'د', 0xFEA9, 0xFEAA, 0, 0 }, { 'ذ', 0xFEAB, 0xFEAC, 0, 0 },
            { 'ر', 0xFEAD, 0xFEAE, 0, 0 }, { 'ز', 0xFEAF, 0xFEB0, 0, 0 }, { 'س', 0xFEB1, 0xFEB2, 0xFEB3, 0xFEB4 },
            { 'ش', 0xFEB5, 0xFEB6, 0xFEB7, 0xFEB8 }, { 'ص', 0xFEB9, 0xFEBA, 0xFEBB, 0xFEBC }, { 'ض', 0xFEBD, 0xFEBE, 0xFEBF, 0xFEC0 },
            { 'ط', 0xFEC1, 0xFEC2, 0xFEC3, 0xFEC4 }, { 'ظ', 0xFEC5, 0xFEC6, 0xFEC7, 0xFEC8 }, { 'ع', 0xFEC9, 0xFECA, 0xFECB, 0xFECC },
            { 'غ', 0xFECD, 0xFECE, 0xFECF, 0xFED0 }, { 'ف', 0xFED1, 0xFED2, 0xFED3, 0xFED4 }, { 'ق', 0xFED5, 0xFED6, 0xFED7, 0xFED8 },
            { 'ك', 0xFED9, 0xFEDA, 0xFEDB, 0xFEDC }, { 'ل', 0xFEDD, 0xFEDE, 0xFEDF, 0xFEE0 }, { 'م', 0xFEE1, 0xFEE2, 0xFEE3, 0xFEE4 },
            { 'ن', 0xFEE5, 0xFEE6, 0xFEE7, 0xFEE8 }, { 'ه', 0xFEE9, 0xFEEA, 0xFEEB, 0xFEEC }, { 'و', 0xFEED, 0xFEEE, 0, 0 },
            { 'ى', 0xFEEF, 0xFEF0, 0, 0 }, { 'ي', 0xFEF1, 0xFEF2, 0xFEF3, 0xFEF4 }, { 'پ', 0xFB56, 0xFB57, 0xFB58, 0xFB59 },
            { 'چ', 0xFB7A, 0xFB7B, 0xFB7C, 0xFB7D }, { 'ژ', 0xFB8A, 0xFB8B, 0, 0 }, { 'ک', 0xFB8E, 0xFB8F, 0xFB90, 0xFB91 },
            { 'گ', 0xFB92, 0xFB93, 0xFB94, 0xFB95 }, { 'ی', 0xFBFC, 0xFBFD, 0xFBFE, 0xFBFF },
        };

        // Alefs that merge with a lam before them; their ligatures start at U+FEF5 (isolated, final).
        const string LamAlefs = "آأإا";
        const char Zwnj = '\u200C';

        static readonly Dictionary<char, int> rows = new Dictionary<char, int>();

        static Fa()
        {
            for (int i = 0; i < Table.GetLength(0); i++)
                rows[(char)Table[i, 0]] = i;
        }

        public static string faConvert(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            string[] lines = s.Split('\n');
            for (int i = 0; i < lines.Length; i++)
                lines[i] = Reverse(Shape(lines[i]));
            return string.Join("\n", lines);
        }

        static bool JoinsForward(char c)
        {
            int row;
            return rows.TryGetValue(c, out row) && Table[row, 3] != 0;
        }

        static string Shape(string line)
        {
            StringBuilder sb = new StringBuilder(line.Length);
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                int row;
                if (c == Zwnj)
                    continue;
                if (!rows.TryGetValue(c, out row))
                {
                    sb.Append(c);
                    continue;
                }
                bool prev = i > 0 && JoinsForward(line[i - 1]);
                int alef = c == 'ل' && i + 1 < line.Length ? LamAlefs.IndexOf(line[i + 1]) : -1;
                if (alef >= 0)
                {
                    sb.Append((char)(0xFEF5 + 2 * alef + (prev ? 1 : 0)));
                    i++;
                    continue;
                }
                bool next = Table[row, 3] != 0 && i + 1 < line.Length && rows.ContainsKey(line[i + 1]);
                int form = prev && next ? 4 : next ? 3 : prev ? 2 : 1;
                sb.Append((char)Table[row, form]);
            }
            return sb.ToString();
        }

        // Digits and Latin letters read left to right.
        static bool IsLtr(char c)
        {
            return char.IsDigit(c) || (c < 0x0250 && char.IsLetter(c));
        }

        // Reverses the line for the left-to-right renderer, keeping each digit/Latin run in reading
        // order. A run carries on over spaces and marks to more digits/Latin when it holds a Latin
        // letter ("Level 12"), or over one of . , : / between digits ("1.5").
        static string Reverse(string line)
        {
            List<string> parts = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (!IsLtr(line[i]))
                {
                    parts.Add(line[i++].ToString());
                    continue;
                }
                int j = i;
                bool latin = false;
                while (true)
                {
                    while (j < line.Length && IsLtr(line[j]))
                        latin |= !char.IsDigit(line[j++]);
                    int k = j;
                    while (k < line.Length && !IsLtr(line[k]) && line[k] < 0x0590)
                        k++;
                    bool joinsRun = k < line.Length && k > j && IsLtr(line[k]) && (latin
                        || (k == j + 1 && ".,:/".IndexOf(line[j]) >= 0 && char.IsDigit(line[k])));
                    if (!joinsRun)
                        break;
                    j = k;
                }
                parts.Add(line.Substring(i, j - i));
                i = j;
            }
            parts.Reverse();
            return string.Concat(parts);
        }
    }
}
