/*
 * Number-formatting and file-reading helpers. Two routines round floats to two decimals by
 * formatting and reparsing, returning -1 when parsing fails. getFileStr reads a text file and
 * drops blank lines and #-started lines, which is how Results strips per-session headers when
 * combining.
 */
using System;

namespace DeptAversion
{
    class Utils
    {
        //Why don't .Net contain a function that returns, e.g. 2.33333424 to well, 2.33? Reedic...
        public static float getTwoDecimalFloat(float number)
        {
            float result = number;
            // Rounding happens in the format step: 2.33333 becomes "2.33", which is then parsed
            // back with the current culture.
            String twoDecimalStr = String.Format("{0:0.00}", result);
            try
            {
                result = float.Parse(twoDecimalStr);
            }
            catch (Exception)
            {
                System.Diagnostics.Debug.Print("Invalid input probably in amount to pay field in debt.cs..");
                return -1;
            }
            return result;
        }

        public static float getTwoDecimalFloatOfStr(String str)
        {
        	//First we parse the string to float
            float result = -1;
            // Commas are treated as decimal points before an invariant-culture parse, so "2,5"
            // gives 2.5, while "1,000.5" becomes "1.000.5" and yields -1.
            String formattedStr = str.Replace(",", ".");
            try
            {
                result = Single.Parse(formattedStr, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                System.Diagnostics.Debug.Print("Invalid input probably in amount to pay field..");
                return -1;
            }

			//then we format it
            String twoDecimalStr = String.Format("{0:0.00}", result);
            
			//and lastly we parse it back to float
			try
            {
                result = float.Parse(twoDecimalStr);
            }
            catch (Exception)
            {
                System.Diagnostics.Debug.Print("Invalid input probably in amount to pay field..");
                return -1;
            }
            return result;
        }

        public static String getFileStr(String filePath)
        {
            String[] lines = System.IO.File.ReadAllLines(filePath);
            String output = "";
            foreach (String line in lines)
            {
                if (line.Length > 0)
                {
                    // IndexOf == 0 means the line starts with #; result headers begin with # and
                    // are dropped here.
                    if (line.IndexOf("#") != 0)
                        output += line + Environment.NewLine;
                }
            }
            return output;
        }

    }
}
