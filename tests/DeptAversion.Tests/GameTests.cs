/*
 * Tests drive the game through Form1 and MainDialog directly, calling pay and nextRound without
 * showing any window. Each new Form1 reinitializes the shared static state in Account, Plans and
 * Depts, which is how every test starts a fresh game. The constructor turns off leftover money and
 * integrative mode. Dispose restores the setting values captured in the fields, including years in
 * the separate DebtAversion settings class. The results test deletes the result directory, plays
 * three two-round games, and checks the per-subject files and the combined files line by line.
 */
using DeptAversion;
using DeptAversion.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace DeptAversion.Tests
{
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the settings as they
        /// were before any test changed them.
        /// </summary>
        private readonly bool allowMoneyLeftOver = Settings.Default.allowMoneyLeftOver;
        private readonly bool integrativeMode = Settings.Default.integrativeMode;
        private readonly int years = Settings.Default.years;
        private readonly int debtAversionYears = DebtAversion.Properties.Settings.Default.years;

        public GameTests()
        {
            Settings.Default.allowMoneyLeftOver = false;
            Settings.Default.integrativeMode = false;
        }

        public void Dispose()
        {
            Settings.Default.allowMoneyLeftOver = allowMoneyLeftOver;
            Settings.Default.integrativeMode = integrativeMode;
            Settings.Default.years = years;
            DebtAversion.Properties.Settings.Default.years = debtAversionYears;
        }

        private static String[] loanNamesOf(String file)
        {
            // Skips the header line and takes the first comma-separated field of each later line
            // as a loan name.
            return File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + file).Skip(1)
                .Select(line => line.Split(',')[0]).ToArray();
        }

        private static String[] loanNames()
        {
            return Depts.deptList.Select(dept => dept.getName()).ToArray();
        }

        [Fact]
        public void startOpensTheGameOnTheLoansOfTheChosenMode()
        {
            MainDialog dialog = new MainDialog();
            dialog.integrativeModeBox.Checked = true;
            dialog.yearsBox.Value = 3;
            dialog.writeSettings();
            // Constructing Form1 is enough to load loans and start the first year; the instance
            // itself is not needed.
            new Form1();
            Assert.Equal(loanNamesOf("LoansICondition.txt"), loanNames());
            Assert.Equal(3, Settings.Default.years);
            Assert.Equal(5000f, Form1.getCurrentMoneyLeft());

            dialog.integrativeModeBox.Checked = false;
            dialog.writeSettings();
            new Form1();
            Assert.Equal(loanNamesOf("Loans.txt"), loanNames());
        }

        [Fact]
        public void payingPutsTheAmountOnTheLoanAndTakesItFromTheMoney()
        {
            Form1 game = new Form1();
            Dept first = Depts.deptList[0], second = Depts.deptList[1];
            Assert.Null(game.pay(first, "1000"));
            Assert.Null(game.pay(second, "250.50"));
            // 5000 - 1000 - 250.50 leaves 3749.50.
            Assert.Equal(5000f - 1250.50f, Form1.getCurrentMoneyLeft());
            Assert.Equal(1000f, first.getMoneyBuffer());
            Assert.Equal(250.50f, second.getMoneyBuffer());
            Assert.Equal(new[] { 1000f, 250.50f }, Plans.userPlans.Select(plan => plan.amount));
            Assert.All(Plans.userPlans, plan => Assert.Equal(0, plan.year));
        }

        [Fact]
        public void refusedPaymentsAndRoundsChangeNothing()
        {
            Form1 game = new Form1();
            Dept small = Depts.deptList.OrderBy(dept => dept.getCurrentAmount()).First();
            Dept big = Depts.deptList.OrderBy(dept => dept.getCurrentAmount()).Last();
            Assert.Null(game.pay(small, "1000"));
            float moneyLeft = Form1.getCurrentMoneyLeft();

            foreach (String amount in new[] { "", "abc", "0", "-5" })
                Assert.Equal("Please enter an amount above 0.", game.pay(small, amount));
            Assert.Equal("That is more than is left of " + small.getName() + ".",
                game.pay(small, "" + (small.getCurrentAmount() - 999)));
            Assert.Equal("You do not have that much money left.", game.pay(big, "" + (moneyLeft + 1)));
            // Refused because the constructor disallowed leftover money while money remains and
            // loans are not covered.
            Assert.Equal("Please pay all your money onto the loans before the next round.", game.nextRound());

            Assert.Equal(moneyLeft, Form1.getCurrentMoneyLeft());
            Assert.Equal(1000f, small.getMoneyBuffer());
            Assert.Equal(0f, big.getMoneyBuffer());
            Assert.Single(Plans.userPlans);
            // No round was applied, so each loan still has only its initial amount.
            Assert.All(Depts.deptList, dept => Assert.Single(dept.amountByYears));
        }

        [Fact]
        public void nextRoundAppliesPaymentsAndInterestAndGivesTheRoundsMoney()
        {
            Settings.Default.allowMoneyLeftOver = true;
            Form1 game = new Form1();
            Dept paid = Depts.deptList[0], unpaid = Depts.deptList[1];
            float paidAmount = paid.getCurrentAmount(), unpaidAmount = unpaid.getCurrentAmount();
            Assert.Null(game.pay(paid, "1000"));

            Assert.Null(game.nextRound());

            // The paid loan is reduced by 1000 first and then grows by its interest multiplier,
            // rounded to two decimals.
            Assert.Equal(Utils.getTwoDecimalFloat((paidAmount - 1000f) * paid.getInterestRateMultiplier()), paid.getCurrentAmount());
            Assert.Equal(Utils.getTwoDecimalFloat(unpaidAmount * unpaid.getInterestRateMultiplier()), unpaid.getCurrentAmount());
            Assert.Equal(0f, paid.getMoneyBuffer());
            // The unspent 4000 earns userMoneyInterestRate percent and the new round adds 5000; at
            // a rate of 2 that gives 4000 * 1.02 + 5000 = 9080.
            Assert.Equal(Utils.getTwoDecimalFloat(4000f * (1f + Settings.Default.userMoneyInterestRate * 0.01f) + 5000f),
                Form1.getCurrentMoneyLeft());
        }

        /// <summary>
        /// Plays a two-round game and returns the expected line starts: one "subject|name|amounts|"
        /// line per loan, followed by a final balance line covering history years 0 to 2.
        /// </summary>
        private static String[] playGame(int subject)
        {
            Form1 game = new Form1();
            Assert.Null(game.pay(Depts.deptList[0], "1000"));
            Assert.Null(game.nextRound());
            Assert.Null(game.pay(Depts.deptList[1], "2000.50"));
            Assert.Equal("Thank you for taking part!", game.nextRound());
            // Year 1 history is the balance at the start of round 2, so the final balance is that
            // value minus the 2000.50 paid in round 2, and it is stored as year 2.
            Assert.Equal(Account.getHistoryOfYear(1) - 2000.50f, Form1.getCurrentMoneyLeft());
            Assert.Equal(Form1.getCurrentMoneyLeft(), Account.getHistoryOfYear(2));
            return Depts.deptList.Select(dept => subject + "|" + dept.getName() + "|" + String.Join("|", dept.amountByYears) + "|")
                .Concat(new[] { subject + "|" + String.Join("|", Enumerable.Range(0, 3).Select(Account.getHistoryOfYear)) + "|" })
                .ToArray();
        }

        /// <summary>
        /// Checks the header and then that every line starts with its expected prefix, in order and
        /// with the same count.
        /// </summary>
        private static void assertCombined(String file, String header, IEnumerable<String> expected)
        {
            String[] lines = File.ReadAllLines(file);
            Assert.StartsWith(header, lines[0]);
            lines = lines.Skip(1).ToArray();
            Assert.Equal(expected.Count(), lines.Length);
            foreach (var pair in expected.Zip(lines, (start, line) => new { start, line }))
                Assert.StartsWith(pair.start, pair.line);
        }

        [Fact]
        public void eachGameEndsWithItsResultsSavedAndCombined()
        {
            Settings.Default.allowMoneyLeftOver = true;
            Settings.Default.years = 2;
            String basePath = Results.getResultBasePath();
            // The results directory is cleared first so the combined files hold only the games
            // played here.
            Directory.Delete(basePath, true);
            try
            {
                String[] first = playGame(1), second = playGame(2);
                // The third game uses integrative mode, so its lines go to the I_-prefixed
                // combined files.
                Settings.Default.integrativeMode = true;
                String[] third = playGame(3);

                foreach (int subject in new[] { 1, 2, 3 })
                {
                    Assert.Equal(3, Directory.GetFiles(basePath + subject).Length);
                    Assert.Single(Directory.GetFiles(basePath + subject, "MiscResults*.txt"));
                }
                Assert.Contains("Money leftover in the end: " + Form1.getCurrentMoneyLeft(),
                    File.ReadAllText(Directory.GetFiles(basePath + 3, "MiscResults*.txt")[0]));
                String debtsHeader = "#Subject Number|debt name|initial|round 1|round 2|", balanceHeader = "#Subject number|initial|round 1|round 2|";
                // The loan lines of subjects 1 and 2 exclude each game's last entry, which is the
                // balance line checked separately below.
                assertCombined(basePath + "Results_Combined.txt", debtsHeader, first.Take(first.Length - 1).Concat(second.Take(second.Length - 1)));
                assertCombined(basePath + "Results_CB_Combined.txt", balanceHeader, new[] { first.Last(), second.Last() });
                assertCombined(basePath + "I_Results_Combined.txt", debtsHeader, third.Take(third.Length - 1));
                assertCombined(basePath + "I_Results_CB_Combined.txt", balanceHeader, new[] { third.Last() });

                // The other settings class's subjectNumber replaces the leading "3" of the third
                // balance line; Substring(1) works only because the subject number is a single
                // character.
                DebtAversion.Properties.Settings.Default.years = 2;
                DebtAversion.Results.saveCurrentResults();
                assertCombined(DebtAversion.Results.getResultBasePath() + "Results_CB_Combined.txt", balanceHeader,
                    new[] { DebtAversion.Properties.Settings.Default.subjectNumber + third.Last().Substring(1) });
            }
            finally
            {
                Directory.Delete(basePath, true);
            }
        }

        [Fact]
        public void amountsReadWithPointOrCommaInAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The empty name is the invariant culture, and de-DE writes decimals with a comma,
                // so both separators are tested under both conventions.
                foreach (String name in new[] { "", "en-US", "de-DE" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    Assert.Equal(12.5f, Utils.getTwoDecimalFloatOfStr("12.50"));
                    Assert.Equal(12.5f, Utils.getTwoDecimalFloatOfStr("12,50"));
                    Assert.Equal(-1f, Utils.getTwoDecimalFloatOfStr("twelve"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
