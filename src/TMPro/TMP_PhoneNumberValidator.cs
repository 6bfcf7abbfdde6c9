/*
 * Builds a phone number from digits, one at a time: each accepted digit is appended to text with
 * the brackets, space and dash the current length calls for, and pos is moved past it. Typing ten
 * digits gives "(555) 555-5555", which is fourteen characters. Characters other than digits are
 * refused before text or pos changes.
 */
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator 
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Returns the null character for anything other than '0' to '9', leaving text and pos
            // unchanged.
            if (ch < '0' || ch > '9') return (char)0;

            int length = text.Length;
            // The loop runs for every i up to the current length. Each case sets pos, but only the
            // case where i equals the length appends, so the final pos comes from case length. At
            // length 14 or more, pos ends at 14 and nothing is appended.
            for (int i = 0; i <= length; i++)
            {
                switch (i)
                {
                    // '(XXX) XXXX-XXXX
                    case 0:
                        if (i == length) text = "(" + ch; pos = 2; break;
                    case 1:
                        if (i == length) text = text + ch; pos = 2; break;
                    case 2:
                        if (i == length) text = text + ch; pos = 3; break;
                    case 3:
                        // The third digit closes the area code: "(55" becomes "(555) ", and pos
                        // becomes 6.
                        if (i == length) text = text + ch + ") "; pos = 6; break;
                    case 4:
                        if (i == length) text = text + ") " + ch; pos = 7; break;
                    case 5:
                        if (i == length) text = text + " " + ch; pos = 7; break;
                    case 6:
                        if (i == length) text = text + ch; pos = 7; break;
                    case 7:
                        if (i == length) text = text + ch; pos = 8; break;
                    case 8:
                        if (i == length) text = text + ch + "-"; pos = 10; break;
                    case 9:
                        if (i == length) text = text + "-" + ch; pos = 11; break;
                    case 10:
                        if (i == length) text = text + ch; pos = 11; break;
                    case 11:
                        if (i == length) text = text + ch; pos = 12; break;
                    case 12:
                        if (i == length) text = text + ch; pos = 13; break;
                    case 13:
                        if (i == length) text = text + ch; pos = 14; break;
                }
            }

            return ch;
        }
    }
}
