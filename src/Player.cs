/*
 * Parses a space-separated line into a player's slot, role, score and name, leaving every field
 * null when the line has fewer than eight tokens.
 */
using System;

namespace RemoteAdmin
{
    class Player
    {
        public string myName = null;
        public string mySlot = null;
        public string myRole = null;
        public string myScore = null;

        public Player(string aString)
        {
            string[] lTokens = aString.Split(' ');
            if (lTokens.Length > 7)
            {
                mySlot = lTokens[1];
                myRole = lTokens[3];
                myScore = lTokens[5];

                myName = lTokens[7];
                for (int i = 8; i < lTokens.Length; i++)
                {
                    myName += " " + lTokens[i];
                }
                // For "a 3 b admin c 12 d Bob Smith" this yields "Bob Smith (admin/12)".
                myName += " (" + myRole + "/" + myScore + ")";
            }
        }
    }
}
