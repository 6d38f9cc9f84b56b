/*
 * Cuts fixed character ranges from raw scale replies, then drops leading characters until no space
 * remains.
 */
namespace ER_JR_Test
{
    class StringHandler
    {
        public static string DC1Handler(string DC1)
        {
            // Keeps indices 4–9; each pass drops the first character, so "  1.25" gives "1.25" and
            // a middle space also removes what precedes it.
            DC1 = DC1.Remove(10).Remove(0, 4);
            while (DC1.IndexOf(' ') > -1)
            {
                DC1 = DC1.Remove(0, 1);
            }
            return DC1;
        }
        public static string[] DC2Handler(string DC2)
        {
            string[] strs = new string[4];
            // Ranges 2–9, 15–20 and 25–33; strs[3] stays null.
            strs[0] = DC2.Remove(10).Remove(0, 2);
            while (strs[0].IndexOf(' ') > -1)
            {
                strs[0] = strs[0].Remove(0, 1);
            }
            strs[1] = DC2.Remove(21).Remove(0, 15);
            while (strs[1].IndexOf(' ') > -1)
            {
                strs[1] = strs[1].Remove(0, 1);
            }
            strs[2] = DC2.Remove(34).Remove(0, 25);
            while (strs[2].IndexOf(' ') > -1)
            {
                strs[2] = strs[2].Remove(0, 1);
            }
            return strs;
        }
    }
}
