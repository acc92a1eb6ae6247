/*
 * Keeps one static money balance and a list of year-end balances. init resets both. newYearStarted
 * applies percentage interest, then adds yearly income and any bonus for the year, passes the
 * result through Utils.getTwoDecimalFloat and appends it to history. Other code changes the
 * balance with add and charge between those yearly steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeptAversion
{
    class Account
    {
        private static float currentAmount = 0f;
        private static List<float> history = new List<float>();

        public static void init() {
            currentAmount = 0f;
            history.Clear();
        }

        public static void newYearStarted() {
            float sum = 0f;
            // The history count is the number of years already recorded, so the bonus checks use
            // count+1. For example, with 5 entries the new year is 6 and 20000 is added.
            int lastYear = history.Count;

            if (lastYear + 1 == 6)
                sum += 20000f;
            if (lastYear + 1 == 12)
                sum += 15000f;
            if (lastYear + 1 == 18)
                sum += 40000f;

            // Interest comes before income and bonus, so this year's new money earns nothing yet.
            // A rate of 5 gives a multiplier of 1.05.
            currentAmount *= DeptAversion.Properties.Settings.Default.userMoneyInterestRate * 0.01f + 1f;
            currentAmount += DeptAversion.Properties.Settings.Default.yearlyIncome;
            currentAmount += sum;
            currentAmount = Utils.getTwoDecimalFloat(currentAmount);

            saveThisRoundHistory();
        }

        public static void add(float amount) {
            currentAmount += amount;
        }

        public static float getBalance() {
            return currentAmount;
        }

        public static float getHistoryOfYear(int year) {
            // Years past the recorded history return -1 instead of a balance.
            if(year < history.Count)
                return history.ElementAt(year);
            return -1f;
        }

        public static bool charge(float amount) {
            // Paying exactly the whole balance is allowed and leaves it at 0. A refused charge
            // leaves the balance unchanged.
            if (amount <= currentAmount) {
                currentAmount -= amount;
                return true;
            }
            else {
                Console.Write("Tried to take more money than possible.");
                return false;
            }
        }

        public static void saveThisRoundHistory() {
            history.Add(currentAmount);
        }
    }
}
