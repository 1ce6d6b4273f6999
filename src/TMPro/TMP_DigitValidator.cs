using System;
using UnityEngine;
using TMPro;


namespace TMPro
{
    /// <summary>
    /// Digit validator that only allows the digits 0 to 9.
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
    public class TMP_DigitValidator : TMP_InputValidator
    {
        /// <summary>
        /// The validator appends the digit and advances pos itself through ref. Returning (char)0
        /// rejects the character and leaves both unchanged.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Only ASCII '0' to '9' pass; other Unicode digits are rejected.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }
            return (char)0;
        }

    }
}
