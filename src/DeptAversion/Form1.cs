/*
 * Runs the game window, with one table row per loan showing its current amount, interest rate,
 * amount paid this round, an input box and a Pay button, plus a state line above and a Next round
 * button below. The constructor initializes the static Account, Plans and Depts state and starts
 * the first year before building any control, because the rows come from Depts.deptList and the
 * state line reads the balance. pay stages money on a loan and charges the account, and nextRound
 * applies the staged money to every loan and advances the year. Both return a message or null to
 * show, which pops up any message and then refreshes all labels.
 */
using DeptAversion.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeptAversion
{
    public class Form1 : Form
    {
        /// <summary>
        /// Static initializer, so the currency setting is read once per process, when Form1 is
        /// first used; money() appends it to every amount.
        /// </summary>
        public static string currency = Settings.Default.currency;

        /// <summary>
        /// Zero-based count of finished rounds; it is shown as year + 1 and stored on each PlanItem
        /// made in that round.
        /// </summary>
        private int year = 0;
        private Label stateLabel = new Label();
        /// <summary>
        /// Both lists hold one label per loan in the order of Depts.deptList, and showState relies
        /// on that index match.
        /// </summary>
        private List<Label> amountLabels = new List<Label>();
        private List<Label> paidLabels = new List<Label>();

        public Form1()
        {
            Account.init();
            Plans.init();
            Depts.initDepts();
            Account.newYearStarted();

            Text = "Debt Aversion";
            stateLabel.AutoSize = true;
            TableLayoutPanel loanTable = new TableLayoutPanel();
            loanTable.AutoSize = true;
            // Six headers fill the first row, and each loan adds exactly six controls, so the
            // table wraps to one row per loan.
            loanTable.ColumnCount = 6;
            foreach (String header in new String[] { "Loan", "Amount", "Interest", "Paid this round", "", "" })
                loanTable.Controls.Add(newLabel(header));
            foreach (Dept dept in Depts.deptList)
            {
                Label nameLabel = newLabel(dept.getName());
                nameLabel.ForeColor = dept.getColor();
                amountLabels.Add(newLabel(""));
                paidLabels.Add(newLabel(""));
                TextBox amountBox = new TextBox();
                Button payButton = new Button();
                payButton.Text = "Pay";
                // Each iteration captures its own dept and amountBox, so every Pay button charges
                // only its own row's loan.
                payButton.Click += (sender, e) => show(pay(dept, amountBox.Text));
                loanTable.Controls.AddRange(new Control[] { nameLabel, amountLabels[amountLabels.Count - 1],
                    newLabel(dept.getInterestRate() + " %"), paidLabels[paidLabels.Count - 1], amountBox, payButton });
            }
            Button nextButton = new Button();
            nextButton.Text = "Next round";
            nextButton.AutoSize = true;
            nextButton.Click += (sender, e) =>
            {
                show(nextRound());
                // year only moves when nextRound accepts the round, so with years = 3 the window
                // closes on the third accepted click.
                if (year == Settings.Default.years)
                    Close();
            };
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.AutoSize = true;
            panel.WrapContents = false;
            panel.Controls.AddRange(new Control[] { stateLabel, loanTable, nextButton });
            Controls.Add(panel);
            showState();
            // Sized after showState has filled the labels, so the preferred size includes their
            // text.
            ClientSize = panel.PreferredSize;
        }

        public static float getCurrentMoneyLeft()
        {
            return Account.getBalance();
        }

        public String pay(Dept dept, String amountStr)
        {
            // Unparseable text comes back negative (the tests expect -1 for "twelve"), so the
            // check below catches it along with zero and negatives.
            float amount = Utils.getTwoDecimalFloatOfStr(amountStr);
            if (amount <= 0f)
                return "Please enter an amount above 0.";
            // The check covers what is already staged plus the new amount, so several payments in
            // one round are judged together rather than one at a time.
            if (!dept.isThisValidAmountToPay(dept.getMoneyBuffer() + amount))
                return "That is more than is left of " + dept.getName() + ".";
            // Both validity checks come before the charge, so a refused payment leaves the
            // balance, the buffer and the plans unchanged.
            if (!Account.charge(amount))
                return "You do not have that much money left.";
            dept.addToMoneyBuffer(amount);
            Plans.userPlans.Add(new PlanItem(dept, amount, year));
            return null;
        }

        public String nextRound()
        {
            // With leftover money disallowed, a round is refused only while money remains and at
            // least one loan is not fully covered by its staged payment.
            if (!Settings.Default.allowMoneyLeftOver && Account.getBalance() > 0f
                && Depts.deptList.Exists(dept => dept.getCurrentAmount() > dept.getMoneyBuffer()))
                return "Please pay all your money onto the loans before the next round.";
            foreach (Dept dept in Depts.deptList)
            {
                // Staged money is applied first and then cleared, so the next round starts with
                // nothing paid on any loan.
                dept.jumpToNextYearUseMoneyBuffer();
                dept.clearMoneyBuffer();
            }
            year++;
            if (year < Settings.Default.years)
            {
                Account.newYearStarted();
                return null;
            }
            // After the last round no new year starts; the final history is saved and the results
            // are written instead.
            Account.saveThisRoundHistory();
            Results.saveCurrentResults();
            return "Thank you for taking part!";
        }

        private void show(String message)
        {
            if (message != null)
                MessageBox.Show(message);
            showState();
        }

        private void showState()
        {
            stateLabel.Text = "Round " + (year + 1) + " of " + Settings.Default.years
                + "    Money left: " + money(getCurrentMoneyLeft())
                + "    Total debt: " + money(Depts.totalDebtAmount());
            for (int i = 0; i < Depts.deptList.Count; i++)
            {
                amountLabels[i].Text = money(Depts.deptList[i].getCurrentAmount());
                paidLabels[i].Text = money(Depts.deptList[i].getMoneyBuffer());
            }
        }

        private static String money(float amount)
        {
            // The 0.00 pattern always shows two decimals, using the current culture's decimal
            // separator.
            return String.Format("{0:0.00} {1}", amount, currency);
        }

        /// <summary>
        /// Shared with MainDialog to build auto-sized labels.
        /// </summary>
        internal static Label newLabel(String text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            return label;
        }
    }
}
