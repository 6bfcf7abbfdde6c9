/*
 * Accepts only the characters '0' to '9'; a digit is appended to text and pos advances by one, any
 * other character returns the null character and leaves both unchanged.
 */
using System;
using UnityEngine;


namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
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
