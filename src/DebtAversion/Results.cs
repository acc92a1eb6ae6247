/*
 * Writes the results of one subject's session to text files and rebuilds per-condition summary
 * files. saveCurrentResults reads the account balance, the plan list and the debt list, writes
 * three files into a folder named after Settings.Default.subjectNumber, and then calls
 * combineAllResults. Folders are laid out as <executable dir>/Results/<condition>/<subject>/,
 * where the condition comes from popupMode and allowMoneyLeftOver. The combine step reads every
 * subject folder under the current condition, drops lines starting with the comment marker, and
 * writes one merged file per result type under a single header.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DebtAversion.Properties;
using DeptAversion;

namespace DebtAversion
{
    class Results
    {
        public static string resultFileName = "Results";

        public static string savingAllowedStrFolderPostfix = "_sa";

        public static string resultCBFileName = "Results_CB";
        public static string combinedResultFileName = "_Combined";
        public static string filePostFix = ".txt";
        public static string miscResultFileName = "MiscResults";


        /// <summary>
        /// Header lines begin with this marker so the combine step can skip them while merging
        /// subject files; getFileStr checks for "#" itself.
        /// </summary>
        public static string commentMarker = "#";
        public static string delimiter = "|";
        public static string delim = Results.delimiter;


        /// <summary>
        /// Whole seconds since 1970-01-01 UTC: the tick count is divided by TicksPerSecond
        /// (10,000,000) with integer division, so the fraction of a second is dropped.
        /// </summary>
        public static String getTimestamp()
        {
            Int64 retval = 0;
            TimeSpan t = (DateTime.UtcNow - new DateTime(1970, 1, 1));
            retval = t.Ticks;
            retval /= TimeSpan.TicksPerSecond;
            return retval.ToString();
        }

        /// <summary>
        /// One-based condition number, so the default popupMode of 1 gives "2".
        /// </summary>
        public static String getConditionStr()
        {
            return "" + (Settings.Default.popupMode + 1);
        }

        public static Boolean pathExists(String path)
        {
            return Directory.Exists(path);
        }

        public static Boolean fileExists(String pathToFile)
        {
            return File.Exists(pathToFile);
        }

        public static String getResultPrefix()
        {
            return "";
        }

        /// <summary>
        /// Column labels match the rows written by saveCurrentResults: subject, debt name, one
        /// column per round, then unpaid amount, total debt, cash balance and final debt.
        /// </summary>
        public static String getMainResultsHeaderStr()
        {
            string subjectStr = "Subject Number";
            string namesStr = "debt name";
            string rounds = Results.getRoundsStr();
            string unpaidDebt = "the amount of unpaid debt";
            string totalDebt = "sum of total debt";
            string balanceYear25 = "cash balance in 25 round";
            string finalDebt = "Final total debt";


            string strBuilder = "" ;
            strBuilder += commentMarker;
            strBuilder += subjectStr;
            strBuilder += delim;
            strBuilder += namesStr;
            strBuilder += delim;
            strBuilder += rounds;
            strBuilder += delim;
            strBuilder += unpaidDebt;
            strBuilder += delim;
            strBuilder += totalDebt;
            strBuilder += delim;
            strBuilder += balanceYear25;
            strBuilder += delim;
            strBuilder += finalDebt;
            return strBuilder;

        }

        /// <summary>
        /// The trailing delimiter matches the delimiter written after every balance in the data
        /// row.
        /// </summary>
        public static String getCBResultsHeaderStr()
        {
            return Results.commentMarker + "Subject number" + Results.delimiter + getRoundsStr() + Results.delim;
        }

        /// <summary>
        /// Produces years + 1 labels because i is incremented inside the body before it is printed;
        /// with years = 3 the result is "initial|round 1|round 2|round 3", matching indices 0 to
        /// years read from the history.
        /// </summary>
        public static String getRoundsStr()
        {
            String res = "initial";

            for (int i = 0; i < Settings.Default.years; )
            {
                res = res + Results.delim + "round " + ++i;
            }

            return res;

        }

        /// <summary>
        /// With popupMode 1 and allowMoneyLeftOver true the folder name is "2_sa"; otherwise it is
        /// "2".
        /// </summary>
        public static String getConditionFolderStr()
        {
            if (Settings.Default.allowMoneyLeftOver)
            {
                return getConditionStr()+Results.savingAllowedStrFolderPostfix;
            }
            else
            {
                return getConditionStr();
            }
        }

        /// <summary>
        /// Each call creates the condition folder if it is missing, so callers can write into the
        /// returned path directly; the path ends with "/".
        /// </summary>
        public static String getResultBasePath()
        {
            String strBuilder = Path.GetDirectoryName(Application.ExecutablePath) + "/" + "Results" + "/" + Results.getConditionFolderStr() + "/";
            if (!pathExists(strBuilder))
            {
                Directory.CreateDirectory(strBuilder);
            }
            return strBuilder;
        }


        public static void saveCurrentResults()
        {
            String roundsStr; //gather all the amounts by round to this strBuilder
            String subjectNumber = Settings.Default.subjectNumber;



            //gather all results
            String resultsPath = getResultBasePath() + subjectNumber + "/";
            if (!pathExists(resultsPath))
            {
                Directory.CreateDirectory(resultsPath);
            }
            
            // The timestamp in the name gives each save its own misc file, whereas the two files
            // written below use fixed names and are overwritten when the same subject number saves
            // again.
            StreamWriter resultsStream = new StreamWriter(resultsPath + miscResultFileName + getTimestamp() + Results.filePostFix);
            try
            {

                String strBuilder;

                strBuilder = "Subject " + Settings.Default.subjectNumber + " misc data:";
                resultsStream.WriteLine(strBuilder);

                strBuilder = "Money leftover in the end: " + Account.getBalance();
                resultsStream.WriteLine(strBuilder);

                strBuilder = "Money leftover allowed: " + Settings.Default.allowMoneyLeftOver;
                resultsStream.WriteLine(strBuilder);

                strBuilder = "Popup Condition: " + Results.getConditionStr();
                resultsStream.WriteLine(strBuilder);

                strBuilder = "Years: " + Settings.Default.years;
                resultsStream.WriteLine(strBuilder);

                strBuilder = "Year, Loan Number #, Loan Name, Amount Paid(" + Form1.currency+ "), Loan Interest Rate (%), Loan Current Amont("+Form1.currency+")";
                resultsStream.WriteLine(strBuilder);

                // One row per plan item: round, debt index, name, amount paid, interest rate and
                // the debt's amount in that round, joined by the delimiter.
                foreach(PlanItem pi in Plans.userPlans)
                {
                    strBuilder = "" + pi.year + Results.delimiter + pi.chosenDept.getIndex() + Results.delimiter + pi.chosenDept.getName() + Results.delimiter + pi.amount + Results.delimiter + pi.chosenDept.getInterestRate() + Results.delimiter + pi.chosenDept.getAmountByYear(pi.year); 
                    resultsStream.WriteLine(strBuilder);
                }

            }
            finally
            {
                if (resultsStream != null)
                    resultsStream.Dispose();
            }


            //save Account history (cash balance history) on the first line write the header
            resultsStream = new StreamWriter(resultsPath + Results.getResultPrefix() + resultCBFileName + Results.filePostFix);
            try
            {
                roundsStr = "";
                int year = 0;
                // Reads balances for rounds 0 through years inclusive, each followed by the
                // delimiter, so the row lines up with the years + 1 round columns of the header.
                while (year < Settings.Default.years + 1)
                {
                    roundsStr += Account.getHistoryOfYear(year) + Results.delimiter;
                    year++;
                }
                resultsStream.WriteLine(getCBResultsHeaderStr());
                resultsStream.WriteLine(subjectNumber + Results.delimiter + roundsStr);

            }
            finally
            {
                if (resultsStream != null)
                    resultsStream.Dispose();
            }

            resultsStream = new StreamWriter(resultsPath + Results.getResultPrefix() + resultFileName + Results.filePostFix);
            try
            {
                String strBuilder;

                resultsStream.WriteLine(getMainResultsHeaderStr());
                double total = 0.0;
                int index = 0;
                foreach (Dept debt  in Depts.deptList)
                {
                    
                    // A newline is written before every debt row except the first, so the last row
                    // is left open and the totals below are appended to it.
                    if (index != 0) resultsStream.WriteLine();

                    strBuilder = "";

                    int count = 0;
                    while (count < Settings.Default.years + 1)
                    {
                        strBuilder = strBuilder + debt.getAmountByYear(count) + Results.delimiter;
                        ++count;
                    }
                    // The final-round amount is written a second time as the unpaid-debt column
                    // and added to total.
                    double lastDebt = debt.getAmountByYear(Settings.Default.years);
                    strBuilder = strBuilder + lastDebt + Results.delimiter;
                    total += lastDebt;

                    resultsStream.Write(subjectNumber + Results.delim + debt.getName() + Results.delim + strBuilder);
                    ++index;
                }
                // Totals end the last debt row: sum of final debts, remaining cash balance, and
                // their difference; a total of 1200 with a balance of 200 gives 1000.
                resultsStream.Write("" + total + Results.delim + Account.getBalance() + Results.delim + (total-Account.getBalance()));
            }
            finally
            {
                if (resultsStream != null)
                    resultsStream.Dispose();
            }

            // Rebuilds the combined files after every save so they include this subject.
            combineAllResults();




        }

        /// <summary>
        /// Merges one result file from every subject folder of the current condition into
        /// resultFileName in the condition folder.
        /// </summary>
        public static void combineResults(String findFile, String resultFileName)
        {
            string[] dirs = Directory.GetDirectories(getResultBasePath());
            string scanDir = "";

            string combinedFileStr = "";

            // The header is chosen by name: a findFile containing "Results_CB" gets the
            // cash-balance header, any other gets the main header.
            combinedFileStr = combinedFileStr + (findFile.Contains(resultCBFileName) ? getCBResultsHeaderStr() : getMainResultsHeaderStr()) + Environment.NewLine;

            foreach (string dir in dirs)
            {
                scanDir = dir+"/";
                if (pathExists(scanDir))
                {
                    String scanFile = scanDir + findFile;
                    if (fileExists(scanFile))
                    {
                        // Each subject file's own header and blank lines are dropped, so the
                        // merged file has a single header followed by data lines.
                        combinedFileStr = combinedFileStr + Utils.getFileStr(scanFile, Results.commentMarker);
                    }
                }
            }
            // The combined file sits in the condition folder itself, not in a subject subfolder,
            // so later scans do not read it back; it is overwritten each time.
            StreamWriter combinedResultFile = new StreamWriter(getResultBasePath() + resultFileName);
            try
            {
                combinedResultFile.Write(combinedFileStr);
            }
            finally
            {
                if (combinedResultFile != null)
                    combinedResultFile.Dispose();
            }
        }


        public static void combineAllResults()
        {
            combineResults(resultFileName + filePostFix,  resultFileName + combinedResultFileName + filePostFix);
            combineResults(resultCBFileName + filePostFix, resultCBFileName + combinedResultFileName + filePostFix);
        }

    }
}
