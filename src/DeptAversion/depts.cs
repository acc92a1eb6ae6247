/*
 * Models loans and their yearly repayment. Each Dept holds a remaining amount, a rate in percent,
 * a per-year amount list starting with the original amount, a list of interest charged, a color
 * and an index from the shared Depts counter. Each yearly step subtracts a payment, charges
 * interest on what remains and records the new amount. Payments can be gathered in a money buffer
 * and applied in one step. Depts loads the loan list from a comma-separated file next to the
 * executable and sums the remaining debt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Globalization;

namespace DeptAversion
{
    public class Dept
    {
        public float currentAmount;
        public float originalAmount;
        public float interestRate;
        public string name;
        public List<float> interestCharges = new List<float>();
        public Color color;
        public List<float> amountByYears = new List<float>();
        public int index;
        public float moneyBuffer;

        public void init(string name, float amount, float interestRate) {
            Random rnd = new Random();
            this.name = name;
            this.currentAmount = amount;
            this.originalAmount = amount;
            this.interestRate = interestRate;
            // Entry 0 of amountByYears is the starting amount, so entry N is the amount after N
            // yearly steps.
            amountByYears.Add(currentAmount);
            color = Color.FromArgb(255, rnd.Next(255), rnd.Next(255), rnd.Next(255));
            // initDepts resets the counter to 0, so the first loan loaded gets index 1.
            index = Depts.getNextIndex();
        }

        public void clearMoneyBuffer() {
            moneyBuffer = 0f;
        }

        public void addToMoneyBuffer(float moneyToAdd) {
            moneyBuffer += moneyToAdd;
        }

        public float getMoneyBuffer() {
            return moneyBuffer;
        }

        public string getName() {
            return name;
        }

        public void setIndex(int index) {
            this.index = index;
        }

        public int getIndex() {
            return index;
        }

        public string getIndexStr() {
            return index.ToString();
        }

        public float getCurrentAmount() {
            return currentAmount;
        }

        public void setColor(Color toColor) {
            color = toColor;
        }

        public Color getColor() {
            return color;
        }

        public Dept(string name, float amount, float interestRate) {
            init(name, amount, interestRate);
        }

        public Dept(float amount, float interestRate) {
            init("noname", amount, interestRate);
        }

        public bool isThisValidAmountToPay(float amount) {
            if (amount > currentAmount)
                return false;
            return true;
        }

        public float getInterestRateMultiplier() {
            return 1f + (interestRate * 0.01f);
        }

        public void jumpToNextYearUseMoneyBuffer() {
            // The buffer isn't cleared here, so the caller must call clearMoneyBuffer before
            // collecting the next year's payments.
            jumpToNextYear(moneyBuffer);
        }

        public float getThisYearCharge() {
            // For 1000 at 5%, 1000*1.05-1000 gives a charge of 50.
            return Utils.getTwoDecimalFloat(currentAmount * getInterestRateMultiplier() - currentAmount);
        }

        public float getInterestChargesAllTogether() {
            float sum = 0f;
            foreach (float charge in interestCharges) {
                sum += charge;
            }
            return sum;
        }

        public float getInterestRate() {
            return interestRate;
        }

        /// <summary>
        /// An out-of-range year logs a message and returns 0, which looks the same as a paid-off
        /// year.
        /// </summary>
        public float getAmountByYear(int year) {
            float amount = 0f;
            try {
                 amount = amountByYears.ElementAt(year);
            }
            catch (Exception) {
                Console.Write("!!ERROR reading from amountByYears-array!");
            }
            return amount;
        }

        public int yearWhenAllWasPaid() {
            int yearSoFar = 0;

            foreach (float value in amountByYears) {
                // A return value of N means the loan reached zero after N yearly steps. It returns
                // -1 if the loan never did.
                if (value <= 0f) return yearSoFar;
                yearSoFar++;
            }
            return -1;
        }  

        public void jumpToNextYear(float amount)
        {
            // For 1000 paying 300 at 5%, 700 remains, 35 is recorded as a charge and the new
            // amount is 735. Overpaying is clamped to 0 with no charge entry, so interestCharges
            // can hold fewer entries than the number of steps.
            currentAmount -= amount;
            if(currentAmount > 0f)
            {
                interestCharges.Add(getThisYearCharge());
                currentAmount *= getInterestRateMultiplier();
                currentAmount = Utils.getTwoDecimalFloat(currentAmount);
            }
            else
            {// if you have paid everything just keep it 0...
                currentAmount = 0f;
            }
            amountByYears.Add(currentAmount);
        }
    }

    public class Depts
    {
        public static List<Dept> deptList = new List<Dept>();
        public static int currentIndex = 0;

        public static void initDepts()
        {
            deptList.Clear();
            currentIndex = 0;
            int counter = 0;
            string line;

            String filePath = "Loans.txt";

            // The integrativeMode setting picks a different loan file.
            if (DeptAversion.Properties.Settings.Default.integrativeMode)
                filePath = "LoansICondition.txt";

            System.IO.StreamReader file = new System.IO.StreamReader(AppDomain.CurrentDomain.BaseDirectory + filePath);

            while((line = file.ReadLine()) != null)
            {
                // Fields are name, amount and rate. Parsing uses the invariant culture, so '.' is
                // the decimal separator.
                string[] s = line.Split(',');
                try
                {
                    // A line whose second or third field isn't a number, such as the header,
                    // throws here. The empty catch then skips it.
                    Console.Write(s[0] + " - " + float.Parse(s[1].Trim(), System.Globalization.CultureInfo.InvariantCulture) + " - " + float.Parse(s[2].Trim(), System.Globalization.CultureInfo.InvariantCulture));
                    if (s.Count() > 2)//because the csvFile also has an header...
                        deptList.Add(new Dept(s[0], float.Parse(s[1].Trim(), System.Globalization.CultureInfo.InvariantCulture), float.Parse(s[2].Trim(), System.Globalization.CultureInfo.InvariantCulture)));
                }
                catch (Exception) { }
                counter++;
            }

            file.Close();
            Random rnd = new Random();
            // One shared Random replaces the colors picked in each Dept constructor.
            foreach (Dept dept in deptList)
            {
                dept.setColor(Color.FromArgb(255, rnd.Next(255), rnd.Next(255), rnd.Next(255)));
            }
        }

        public static bool allDebtsPaid() {
            if (totalDebtAmount() > 0f) return false;
            return true;
        }

        public static float totalDebtAmount() {
            float sum = 0f;
            foreach (Dept dept in deptList) {
                // Only positive amounts count, so a paid-off loan adds nothing.
                if (dept.currentAmount > 0f)
                    sum += dept.getCurrentAmount();
            }
            return sum;
        }

        public static int getNextIndex() {
            currentIndex++;
            return currentIndex;
        }
    }
}
