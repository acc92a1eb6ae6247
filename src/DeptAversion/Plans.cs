/*
 * Keeps the session's plan items in one static list that Results writes out; init empties it.
 */
using System.Collections.Generic;

namespace DeptAversion
{
    class Plans
    {
        public static List<PlanItem> userPlans = new List<PlanItem>();
        public static void init()
        {
            userPlans.Clear();
        }
    }
}
