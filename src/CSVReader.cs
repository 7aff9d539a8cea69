/*
 * Splits CSV text into rows of string fields in one forward pass that switches between unquoted
 * and quoted modes. Commas end a field, and CR, LF or CRLF outside quotes end a row, while quote
 * characters themselves are dropped and a doubled quote inside quotes yields one quote. Whitespace
 * right after a line break is skipped, so blank lines and the leading spaces of a row vanish. The
 * last character gets its own handling because the loop peeks one character ahead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

public class CSVReader
{
    /// <summary>
    /// 解析モード
    /// </summary>
    enum ParsingMode
    {
        None,
        OutQuote, //CSVの引用符外配置であるモード
        InQuote   //CSVの引用符内配置であるモード
    }

    /// <summary>
    /// CSVの文字列を解析する
    /// </summary>
    /// <param name="src">CSVの全データ</param>
    /// <returns>CSVの全データ</returns>
    public static List<List<string>> ParseCSV(string src)
    {
        // dest holds finished rows, rowData the row being filled, and colData the field being
        // built.
        List<List<string>> dest = new List<List<string>>();
        List<string> rowData = new List<string>();
        StringBuilder colData = new StringBuilder();

        ParsingMode mode = ParsingMode.OutQuote;

        // Set after each line break so the whitespace run that follows, including further line
        // breaks, is skipped.
        bool skipFlag = false;
        Regex regex = new Regex(@"\s"); //空白文字

        int srcLength = src.Length;

        for (int i = 0; i < srcLength; i++)
        {
            //1文字の空白文字を飛ばす
            char c = src[i];
            if (skipFlag)
            {
                if (regex.IsMatch(c.ToString())) continue;
                else skipFlag = false;
            }

            //CSVの終端なら終了
            if (i + 1 == srcLength)
            {
                // Reached when c is the final character, where reading src[i + 1] would run past
                // the end; both modes return here.
                switch (mode)
                {
                    case ParsingMode.OutQuote:
                        // Example: "a," gives the row ["a", ""], keeping the empty trailing field.
                        if (c == ',')
                        {
                            rowData.Add(colData.ToString());
                            rowData.Add(string.Empty);
                            dest.Add(rowData);
                            return dest;
                        }
                        else if ((c == '\n' || c == '\r') && (rowData.Count > 0 || colData.Length > 0))
                        {
                            // A final line break closes the row without joining its last field.
                            rowData.Add(colData.ToString());
                            dest.Add(rowData);
                            return dest;
                        }
                        else if (rowData.Count == 0 &&
                            string.Empty.Equals(c.ToString().Trim()))
                        {
                            // A row that holds nothing but this whitespace is not added.
                            return dest;
                        }
                        else
                        {
                            // Example: "a,b" ends here with c = 'b', giving the single row ["a",
                            // "b"].
                            colData.Append(c);
                            rowData.Add(colData.ToString());
                            dest.Add(rowData);
                            return dest;
                        }
                    case ParsingMode.InQuote:
                        // An unclosed quote keeps its text, while a closing quote as the last
                        // character is dropped.
                        if (c != '\"') colData.Append(c);
                        rowData.Add(colData.ToString());
                        dest.Add(rowData);
                        return dest;
                }

            }

            //次の文字を取得する
            char nc = src[i + 1];

            switch (mode)
            {
                case ParsingMode.OutQuote:
                    {
                        //引用符外でダブルクォートを見つけたなら引用符内と判断する
                        if (c == '\"')
                        {
                            // The opening quote is not stored, and a quote can start quoted mode
                            // anywhere in a field, not only at its start.
                            mode = ParsingMode.InQuote;
                        }
                        else if (c == ',')
                        {
                            rowData.Add(colData.ToString());
                            colData.Remove(0, colData.Length);
                        }
                        else if (c == '\r' && nc == '\n')
                        {
                            //改行は無視される
                            rowData.Add(colData.ToString());
                            dest.Add(rowData);
                            rowData = new List<string>();
                            colData.Remove(0, colData.Length);
                            // Steps over the LF of a CRLF pair so it does not close a second,
                            // empty row. Example: "a\r\nb" gives [["a"], ["b"]].
                            i++;
                            skipFlag = true;
                        }
                        else if (c == '\n' || c == '\r')
                        {
                            //改行は無視される
                            rowData.Add(colData.ToString());
                            dest.Add(rowData);
                            rowData = new List<string>();
                            colData.Remove(0, colData.Length);
                            skipFlag = true;
                        }
                        else
                        {
                            colData.Append(c);
                        }
                        break;
                    }
                case ParsingMode.InQuote:
                    {
                        //引用符内でダブルクォートを見つけたなら引用符外と判断する
                        if (c == '\"' && nc != '\"')
                        {
                            // A lone quote closes the quoted part; any text after it in the same
                            // field is still appended.
                            mode = ParsingMode.OutQuote;
                        }
                        //引用符内で「""」が続いたら「""」の値として記録する
                        else if (c == '\"' && nc == '\"')
                        {
                            colData.Append('\"');
                            // Consumes the second quote of the pair so it is not read as a closing
                            // quote.
                            i++;
                        }
                        else
                        {
                            colData.Append(c);
                        }
                        break;
                    }
            }
        }
        // Reached for an empty src, or when the text ends in whitespace skipped after a line
        // break; the row in progress was then already stored.
        return dest;
    }
}
