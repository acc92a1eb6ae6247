/*
 * Helpers for rounding amounts to two decimals, parsing typed amounts, and reading a result file
 * without its blank and comment lines.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Globalization;


namespace DebtAversion
{
    class Utils
    {
        public static double getTwoDecimalDouble(double number)
        {
            double returnDouble = number;
            // "N2" formats with the current culture, including group separators, and double.Parse
            // reads it back with that same culture; 1234.567 becomes 1234.57, and a string that
            // fails to parse returns -1.0.
            string buildNumber = string.Format("{0:N2}", returnDouble);

            try
            {
                returnDouble = double.Parse(buildNumber);
            }
            catch (Exception)
            {
                Debug.Print("# Invalid input in function getTwoDecimalDouble(num) fixed string was " + buildNumber);
                return -1.0;
            }
            return returnDouble;
        }

        public static double getTwoDecimalDoubleOfStr(String str)
        {

            double returnDouble = -1.0;

            // Commas become dots before an invariant-culture parse, so "12,5" reads as 12.5; if
            // TryParse fails it leaves 0, which is then rounded.
            string buildStr = str.Replace(",", ".");
            

            try
            {
                double.TryParse(buildStr, NumberStyles.Any, CultureInfo.InvariantCulture, out returnDouble);

            }
            catch (Exception)
            {
                Debug.Print("Invalid input probably in amount to pay field.. the test that was tried to parse as double was " + buildStr);
            }
            return getTwoDecimalDouble(returnDouble);
        }


        public static string getFileStr(String filePath, String commentMarker)
        {
            String strBuilder = "";

            string[] lines = File.ReadAllLines(filePath);


            foreach (String line in lines)
            {
                // Keeps lines that are non-empty and do not start with "#", each ended with a
                // newline.
                if (line.Length > 0)
                {
                    if (line.IndexOf("#") != 0)
                        strBuilder =  strBuilder + line + Environment.NewLine;
                }
            }

            return strBuilder;
        }

    }


}
