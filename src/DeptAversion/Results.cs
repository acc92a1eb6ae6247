/*
 * Writes a finished session to disk. saveCurrentResults picks the next free numbered folder under
 * Results beside the executable, then writes a misc summary, a per-round cash balance file and a
 * per-debt amounts file. It then rebuilds the combined files. Result files carry an I_ prefix in
 * integrative mode, and combineAllResults merges the plain and prefixed sets separately across the
 * numbered folders. Round columns in headers and rows both come from the years setting, so the two
 * stay aligned only while that setting is unchanged between them.
 */
using DeptAversion.Properties;
using System;
using System.IO;
using System.Windows.Forms;

namespace DeptAversion
{
    class Results
    {
        public static string resultFileName = "Results";
        public static string resultCBFileName = "Results_CB";
        public static string combinedResultFileName = "_Combined";
        public static string integratedPrefix = "I_";
        public static string filePostFix = ".txt";
        public static string miscResultFileName = "MiscResults";
        public static string delimiter = "|";
        /// <summary>
        /// delim copies delimiter's value once at type initialization; header and row code use both
        /// names interchangeably.
        /// </summary>
        public static string delim = delimiter;

        /// <summary>
        /// Counts whole seconds from the parsed 1970 date to now in UTC; integer division drops the
        /// fraction, and the value is appended to the misc file name.
        /// </summary>
        public static string getTimestamp()
        {
            //Returns Epoc unix time as string.
            return ((DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks) / TimeSpan.TicksPerSecond) + "";
        }

        public static bool pathExists(String path)
        {
            return Directory.Exists(path);
        }
        public static bool fileExists(String pathToFile)
        {
            return File.Exists(pathToFile);
        }

        public static String getResultPrefix()
        {
            // Integrative-mode sessions get I_ so their files are combined apart from the plain
            // ones.
            if (Settings.Default.integrativeMode)
                return integratedPrefix;
            return "";
        }

        public static String getMainResultsHeaderStr()
        {
            // Column order must match the rows built in saveCurrentResults: number, name, one
            // column per round, then unpaid debt, total, cash balance and final total.
            return "#Subject Number" + delim + "debt name" + delim + getRoundsStr() + delim + 
                "the amount of unpaid debt" + delim + "sum of total debt" + delim + "cash balance in 25 round" + delim +"Final total debt";   
        }

        public static String getCBResultsHeaderStr()
        {
            return "#Subject number" + delimiter + getRoundsStr() + delim + "(Note that round 5 player didn't receive money)";
        }


        public static String getRoundsStr()
        {
            // With years = 5 this yields initial|round 1|...|round 5, six columns for the years +
            // 1 history values.
            String str = "initial";
            for (int i = 0; i< Settings.Default.years; i++)
            {
                str = str + delim + "round " + (i + 1);
            }
            return str;
        }

        public static String getResultBasePath()
        {
            // Creates the folder on first use, so callers can write under the returned path.
            String str = Path.GetDirectoryName(Application.ExecutablePath) + "/Results/";
            if (!pathExists(str))
                Directory.CreateDirectory(str);
            return str;
        }

        public static void saveCurrentResults()
        {
            // Probes 1/, 2/, ... and creates the first number with no folder; with 1 and 2 present
            // the session lands in 3. That number is also written as the subject number in each
            // row.
            int resultNum = 1;
            bool dirFree = false;
            String dirPath = "";
            /* Determine the next result number */
            while (!dirFree)
            {
                dirPath = getResultBasePath() + "" + resultNum + "/";
                if (!pathExists(dirPath))
                {
                    dirFree = true;
                    Directory.CreateDirectory(dirPath);
                }
                else
                    resultNum++;
            }

            /* Write misc data */
            using (StreamWriter sw = new StreamWriter(dirPath + miscResultFileName + getTimestamp() + filePostFix))
            {
                sw.WriteLine("Subject misc data:");
                sw.WriteLine("Money leftover in the end: " + Form1.getCurrentMoneyLeft());
                sw.WriteLine("Money leftover allowed: " + Settings.Default.allowMoneyLeftOver);
                sw.WriteLine("Popup Condition: " + Settings.Default.popupMode);
                sw.WriteLine("Years: " + Settings.Default.years);
                sw.WriteLine("Integrative mode: " + Settings.Default.integrativeMode);


                // Each row lists the plan's year, the chosen debt's index, name and rate, the
                // amount put toward it, and that debt's amount in the same year.
                sw.WriteLine("Year, Loan Number #, Loan Name, Amount Paid(" + Form1.currency + "), Loan Interest Rate (%), Loan Current Amont(" + Form1.currency + ")");
                foreach (PlanItem pi in Plans.userPlans)
                    sw.WriteLine(pi.year
                        + delimiter + pi.chosenDept.getIndex()
                        + delimiter + pi.chosenDept.getName()
                        + delimiter + pi.amount
                        + delimiter + pi.chosenDept.getInterestRate()
                        + delimiter + pi.chosenDept.getAmountByYear(pi.year));
            }

            /* Write account balance */
            using (StreamWriter sw = new StreamWriter(dirPath + getResultPrefix() + resultCBFileName + filePostFix))
            {
                string accountBalances = "";
                // Loops years + 1 times to cover the initial balance at index 0 plus each round,
                // matching getRoundsStr; the row ends with a trailing delimiter.
                for (int i = 0; i < Settings.Default.years + 1; i++)
                    accountBalances += Account.getHistoryOfYear(i) + delimiter;

                sw.WriteLine(getCBResultsHeaderStr());
                sw.WriteLine("" + resultNum + delimiter
                        + accountBalances);
            }

            /* Write debt account per round */
            using (StreamWriter sw = new StreamWriter(dirPath + getResultPrefix() + resultFileName + filePostFix))
            {
                sw.WriteLine(getMainResultsHeaderStr());

                float sumOfTotalDebt = 0;
                int amountCounter = 0;

                foreach (Dept d in Depts.deptList)
                {
                    // A newline is written before every debt except the first, so the last debt
                    // row stays open for the totals appended after the loop.
                    if (amountCounter != 0) sw.WriteLine();

                    String rounds = "";
                    for (int i = 0; i < Settings.Default.years + 1; i++)
                        rounds += d.getAmountByYear(i) + delimiter;

                    // The final year's amount is written once more as the unpaid-debt column and
                    // added into the running total.
                    float lastAmount = d.getAmountByYear(Settings.Default.years);
                    rounds += lastAmount + delimiter;
                    sumOfTotalDebt += lastAmount;

                    sw.Write(resultNum + delim + d.getName() + delim + rounds);

                    ++amountCounter;
                }
                // Finishes the last debt row with the total of final amounts, the account balance,
                // and total minus balance; with no debts only this line follows the header.
                sw.Write(sumOfTotalDebt + delim + Account.getBalance() + delim + (sumOfTotalDebt-Account.getBalance()));
            }

            // Regenerates all four combined files so they include the session just written.
            combineAllResults();

        }

        public static void combineResults(String findFile, String resultFileName)
        {
            int resultNum = 1;
            bool dirFree = true;
            String dirPath = "";
            // Picks the CB header when the searched name contains Results_CB, which also holds for
            // the I_ variant.
            String combinedResultsFile = (findFile.Contains(resultCBFileName) ? getCBResultsHeaderStr() : getMainResultsHeaderStr()) + Environment.NewLine;

            // Walks numbered folders from 1 and stops at the first missing number, so folders
            // after a gap are not read.
            while (dirFree)
            {
                dirPath = getResultBasePath() + "" + resultNum + "/";
                if (pathExists(dirPath))
                {
                    String fileToSearch = dirPath + findFile;
                    // Folders lacking the file are skipped; getFileStr drops blank and #-started
                    // lines, so each session's header is removed and only the single header above
                    // remains.
                    if (fileExists(fileToSearch))
                        combinedResultsFile += Utils.getFileStr(fileToSearch);
                    resultNum++;
                }
                else
                    dirFree = false;
            }

            // Overwrites the combined file each time, since its content is rebuilt from every
            // folder.
            using (StreamWriter sw = new StreamWriter(getResultBasePath() + resultFileName))
            {
                sw.Write(combinedResultsFile);
            }
        }

        public static void combineAllResults()
        {
            // Each combined file is written in the base Results folder, outside the numbered
            // folders that combineResults scans.
            combineResults(resultFileName + filePostFix,
                resultFileName + combinedResultFileName + filePostFix);
            combineResults(resultCBFileName + filePostFix,
                resultCBFileName + combinedResultFileName + filePostFix);
            combineResults(integratedPrefix + resultFileName + filePostFix,
                integratedPrefix + resultFileName + combinedResultFileName + filePostFix);
            combineResults(integratedPrefix + resultCBFileName + filePostFix,
                integratedPrefix + resultCBFileName + combinedResultFileName + filePostFix);
        }
        
    }
}
