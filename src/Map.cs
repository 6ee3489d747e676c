/*
 * Parses a space-separated line into a map slot and a multi-word name.
 */
using System;

namespace RemoteAdmin
{
    class Map
    {
        public string myName = null;
        public string mySlot = null;

        public Map(string aString)
        {
            string[] lTokens = aString.Split(' ');
            if (lTokens.Length > 2)
            {
                mySlot = lTokens[1];
                myName = lTokens[2];
                // Token zero is ignored, and tokens from index two onward are rejoined with single
                // spaces so names containing spaces survive the split.
                for (int i = 3; i < lTokens.Length; i++)
                {
                    myName += " " + lTokens[i];
                }
            }
        }
    }
}
