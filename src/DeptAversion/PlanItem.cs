/*
 * Holds one planned payment: the debt chosen, the amount put toward it, and the year it applies
 * to.
 */
using System;

namespace DeptAversion
{
    public class PlanItem
    {
        /// <summary>
        /// Results passes this to the chosen debt's getAmountByYear to report that row's debt
        /// amount.
        /// </summary>
        public int year;
        private Dept d;
        private Single f;

        public Dept chosenDept
        {
            get { return d; }
            set { d = value; }
        }
        public float amount
        {

            get { return f; }
            set { f = value; }
        }


        public PlanItem(Dept chosenDept, float amount, int year)
        {
            this.year = year;
            this.chosenDept = chosenDept;
            this.amount = amount;
        }
    }
}
