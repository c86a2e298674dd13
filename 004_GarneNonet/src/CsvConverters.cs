/*
 * Converts between CSV text and nested ArrayList records. CsvCombine writes one line from a list
 * whose items are strings or lists of strings, and uses CsvValidation to quote each field.
 * CsvParser reads text back with a table-driven state machine: GetInputID classifies each
 * character, aActionDecider picks the next state, and PerformAction acts on that state. Both
 * directions share the separator held in _arrForbidden[0] and _arrStateKeys[1], which cSep keeps
 * in step. A list of strings is written as one quoted field whose items are joined by CRLF, and
 * the parser splits such a field back into a list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace GarneNo.net
{
    /// <summary>
    /// Csv converters
    /// </summary>
    public class CsvConverters
    {

        /// <summary>
        /// Delimiter
        /// </summary>
        /// <remarks>
        ///  Csv delimiter.
        ///  Default is ';'
        /// </remarks>
        public static char cSep
        {
            get
            {
                return _arrForbidden[0];
            }
            set
            {
                // Both arrays must hold the new separator. _arrForbidden decides which fields get
                // quoted on output, and _arrStateKeys makes the parser treat the separator as a
                // field break.
                _arrForbidden[0] = value;
                _arrStateKeys[1] = _arrForbidden[0];
            }
        }

        /// <summary>
        /// Валидация строки
        /// </summary>
        private static string CsvValidation(string sField)
        {
            // A field is quoted only when it holds the separator, CR or LF; any inner quotes are
            // then doubled, e.g. x"y;z becomes "x""y;z".
            if (sField.IndexOfAny(_arrForbidden) != -1)
            {
                sField = sField.Replace("\"", "\"\"");
                sField = sField.Insert(0, "\"");
                sField = sField.Insert(sField.Length, "\"");
            }

            // CRLF is reduced to LF even inside quoted text, so the only CRLF left in a quoted
            // field is the one CsvCombine puts between list items, which the parser reads as an
            // item split.
            sField = sField.Replace("\r\n", "\n");
            return sField;
        }
        /// <summary>
        /// Комбинирование
        /// </summary>
        public static string CsvCombine(ArrayList alSource)
        {
            StringBuilder sbResult = new StringBuilder();
            StringBuilder sbSub = new StringBuilder();
            // bGo turns true after the first field so that the separator goes only between fields;
            // an empty list gives an empty string.
            bool bGo = false;
            string sTemp = string.Empty;

            foreach (Object objField in alSource)
            {
                // If element is simple string
                if (objField.GetType() == typeof(String))
                {
                    sTemp = CsvValidation(objField as string);
                }
                else         // If element is subfield
                {
                    // Any item that is not a string is taken as an ArrayList of strings; sbSub is
                    // reused and emptied for each one.
                    ArrayList alSubField = objField as ArrayList;
                    sbSub.Remove(0, sbSub.Length);
                    sbSub.Append("\"");

                    for (int i = 0; i < alSubField.Count; i++)
                    {
                        sbSub.Append(CsvValidation(alSubField[i] as string));
                        // if it is not last subfield, then add delimiter
                        if (i < alSubField.Count - 1)
                        {
                            sbSub.Append("\r\n");
                        }
                    }
                    // E.g. items a and b become a quote, a, CRLF, b and a closing quote, all
                    // written as a single field.
                    sTemp = sbSub.ToString() + "\"";
                }

                if (bGo)
                {
                    sbResult.AppendFormat("{0}{1}", _arrForbidden[0], sTemp);
                }
                else
                {
                    bGo = true;
                    sbResult.Append(sTemp);
                }
            }
            return sbResult.ToString();
        }
        /// <summary>
        /// Зарезервированные символы
        /// </summary>
        private static char[] _arrStateKeys = new char[] { '"', ';', '\n', '\r' };

        /// <summary>
        /// Зарезервированные символы
        /// </summary>
        private static char[] _arrForbidden = new char[] { ';', '\r', '\n' };


        /// <summary>
        /// State matrix.
        /// First index = state, second = input character, value = next state
        /// </summary>
        private static int[][] aActionDecider = new int[][]{
                                                               new int[] { 2, 5, 0, 0, 1, 0 },
                                                               new int[] { 1, 5, 0, 5, 1, 0 },
                                                               new int[] { 4, 3, 6, 2, 3, 8 },
                                                               new int[] { 4, 3, 3, 6, 3, 8 },
                                                               new int[] { 3, 5, 0, 5, 6, 0 },

                                                               new int[] { 2, 5, 0, 5, 1, 8 },
                                                               new int[] { 8, 8, 7, 8, 8, 8 },
                                                               new int[] { 3, 3, 3, 8, 3, 8 },
                                                               new int[] { 8, 8, 8, 8, 8, 8 }
                                                           };

        /// <summary>
        /// Парсинг
        /// </summary>
        public static bool CsvParser(string sInput, ref ArrayList alParsedCsv, ref string sErr)
        {
            bool bSuccessFinish = true;
            int iCurrPos = 0;
            int iStateNum = 0;
            int iLength;
            ArrayList alRecord = new ArrayList();
            ArrayList alSubField = new ArrayList();
            StringBuilder sbBuff = new StringBuilder(string.Empty);

            iLength = sInput.Length;
            iStateNum = 0;
            iCurrPos = 0;
            // E.g. for a;b: a moves state 0 to 1 and is kept, the separator moves 1 to 5 and
            // stores field a, b moves 5 to 1, and end of input moves 1 to 0, which stores b and
            // emits the record [a, b].
            while (iCurrPos < iLength)
            {
                // Columns are 0 quote, 1 separator, 2 LF, 3 CR, 4 any other character and 5 end of
                // input. The state changes before PerformAction runs, so the action is the one
                // bound to the state just entered.
                int iInputNum = GetInputID(sInput[iCurrPos]);
                iStateNum = aActionDecider[iStateNum][iInputNum];

                if (!PerformAction(
                    ref iStateNum,
                    sInput[iCurrPos],
                    ref sbBuff,
                    ref alSubField,
                    ref alRecord,
                    ref alParsedCsv))
                {
                    // On a fault before the end of input, the message gives the position and, past
                    // position 100, the 100 characters just before it. The results are cleared and
                    // an ApplicationException is thrown rather than false returned.
                    int iPrev = 100;
                    sErr = "CSV format syntax error, pos." + iCurrPos.ToString();
                    if (iCurrPos > 0)
                        if (iCurrPos - iPrev > 0)
                            try
                            {
                                string sTmp = sInput.Substring(iCurrPos - iPrev, iPrev);
                                sErr += " :" + sTmp;
                            }
                            catch (Exception) { }
                    alParsedCsv.Clear();
                    throw new ApplicationException(sErr);
                }
                iCurrPos++;
            }

            // End of input is fed through the end-of-input column, so the final field gets flushed
            // or an unclosed quote is detected.
            iStateNum = aActionDecider[iStateNum][5];
            // Ending inside quotes, as in an unclosed "ab, reaches state 8 and returns false
            // instead of throwing. Empty input moves from state 0 to 0 and yields one record
            // holding one empty field.
            if (!PerformAction(
                ref iStateNum,
                '\0',
                ref sbBuff,
                ref alSubField,
                ref alRecord,
                ref alParsedCsv))
            {
                sErr = "CSV format syntax error, field is truncated";
                alParsedCsv.Clear();
                bSuccessFinish = false;
            }
            return bSuccessFinish;
        }

        /// <summary>
        /// Precessor for PerformAction()
        /// </summary>
        static int GetInputID(char chrInput)
        {
            int iRetValue;
            // Characters not in _arrStateKeys map to column 4, one past its last index; column 5
            // is never returned here and is used only for end of input.
            if ((iRetValue = Array.IndexOf(_arrStateKeys, chrInput)) == -1)
                iRetValue = _arrStateKeys.Length;
            return iRetValue;
        }

        /// <summary>
        /// Actions performing
        /// </summary>
        static private bool PerformAction(
            ref int intCurrState,
            char chrInputChar,
            ref StringBuilder strElem,
            ref ArrayList alSubField,
            ref ArrayList alRecord,
            ref ArrayList alParsedCsv)
        {
            bool bSuccessParse = true;
            // Items collected since the last field mean the current field is a subfield list.
            bool bNotSubField = alSubField.Count == 0;

            // State 0 ends a record, 1 and 3 keep the character, 5 ends a field, 7 ends a list
            // item and 8 is a fault; states 2, 4 and 6 take no action.
            switch (intCurrState)
            {
                // Next Element as scalar
                case 0:
                    // The pending field is closed together with the record, and the record is
                    // stored as a shallow Clone so that the following Clear does not empty the
                    // stored copy.
                    if (bNotSubField)
                        alRecord.Add(strElem.ToString());
                    else
                    {
                        alSubField.Add(strElem.ToString());
                        alRecord.Add(alSubField.Clone());
                        alSubField.Clear();
                    }
                    strElem.Clear();
                    alParsedCsv.Add(alRecord.Clone() as ArrayList);
                    alRecord.Clear();

                    strElem.Remove(0, strElem.Length);
                    bNotSubField = true;
                    break;
                case 1: // As is
                    strElem.Append(chrInputChar); break;
                // State 3 is also entered from state 4 on a second quote, so a doubled quote
                // inside quotes is kept as one quote character.
                case 3: // As is
                    strElem.Append(chrInputChar); break;
                // Add Element to current sub-field
                case 5:
                    // The field is closed without ending the record; a pending item list receives
                    // the buffer as its last item and is added to the record as one field.
                    if (bNotSubField)
                        alRecord.Add(strElem.ToString().Clone());
                    else
                    {
                        alSubField.Add(strElem.ToString().Clone());
                        alRecord.Add(alSubField.Clone());
                        alSubField.Clear();
                    }

                    strElem.Remove(0, strElem.Length);
                    break;

                // Next Sub-Element
                case 7:
                    if (bNotSubField) bNotSubField = false;
                    // This state is reached after CR then LF inside quotes (through state 6), so
                    // the buffered text becomes one list item; e.g. quoted x CRLF y yields the
                    // field [x, y] once the closing quote flushes y.
                    if (strElem.Length != 0)
                    {
                        alSubField.Add(strElem.ToString().Clone());
                        strElem.Remove(0, strElem.Length);
                    }
                    else
                    {
                        alSubField.Add(string.Empty);
                    }
                    break;
                // Parser fault
                case 8: bSuccessParse = false; break;
            }
            return bSuccessParse;
        }
    }
}
