/*
 * Validates characters typed into a TextMeshPro input field for a phone-number layout. Any
 * non-digit is rejected by returning char 0. A digit is appended according to the current text
 * length, with the bracket, space and hyphen separators added at fixed lengths, and pos is set to
 * a value chosen by that same length. Typing ten digits from empty builds "(123) 456-7890",
 * fourteen characters long.
 */
using System;
using UnityEngine;
using TMPro;


namespace TMPro
{
    /// <summary>
    /// Validator to restrict input to phone number format (000) 000 - 000.
    /// 
    /// Example of how to use
    /// 
    /// data_InputField.onValidateInput += delegate (string txt, int pos, char ch) { return MyValidate(ch); };
    ///
    /// private char MyValidate(char charToValidate){
    ///   if (charToValidate >= '0' && charToValidate <= '9'){ charToValidate = '*'; }
    ///     return charToValidate;
    /// }
    /// </summary>

    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {

            Debug.Log("Trying to validate...");
            // A rejected character leaves both text and pos untouched.
            if (ch < '0' || ch > '9')
                return (char)0;
            else
            {
                int len = text.Length;
                // The loop visits every case from 0 up to len, but only the case equal to len
                // appends. pos is overwritten on each pass, so its final value also comes from
                // case len. At 14 or more characters no case equals len: text is left as is and
                // pos ends at 14, the value set by case 13.
                for (int i = 0; i < len + 1; i++)
                {
                    switch (i)
                    {
                        case 0:
                            if (i == len)
                            {
                                // Length 0 replaces the text with an opening bracket before the
                                // digit, so "" and '5' give "(5".
                                text = "(" + ch;
                            }
                            pos = 2;
                            break;
                        case 1:
                            if(i == len)
                            {
                                text += ch;
                            }
                            pos = 2;
                            break;
                        case 2:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 3;
                            break;
                        case 3:
                            
                            if (i == len)
                            {
                                // The third digit closes the area code, so "(12" plus '3' gives
                                // "(123) " with length 6.
                                text += ch + ") ";
                            }
                            pos = 6;
                            break;
                        case 4:
                            if (i == len)
                            {
                                // Lengths 4 and 5 fall inside the ") " separator. These cases add
                                // the missing part of it before the digit, for example "(123" plus
                                // '4' gives "(123) 4".
                                text += ") " + ch;
                            }
                            pos = 7;
                            break;
                        case 5:
                            if (i == len)
                            {
                                text += " " + ch;
                            }
                            pos = 7;
                            break;
                        case 6:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 7;
                            break;
                        case 7:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 8;
                            break;
                        case 8:
                            if (i == len)
                            {
                                // The sixth digit adds the hyphen, so "(123) 45" plus '6' gives
                                // "(123) 456-".
                                text += ch + "-";
                            }
                            pos = 10;
                            break;
                        case 9:
                            if (i == len)
                            {
                                // Length 9 means the hyphen is missing, so it is added before the
                                // digit.
                                text += "-" + ch;
                            }
                            pos = 11;
                            break;
                        case 10:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 11;
                            break;
                        case 11:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 12;
                            break;
                        case 12:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 13;
                            break;
                        case 13:
                            if (i == len)
                            {
                                text += ch;
                            }
                            pos = 14;
                            break;

                    }
                }


                // The digit is returned even at 14 or more characters, where nothing was appended.
                return ch;
            }
        }
    }
}
