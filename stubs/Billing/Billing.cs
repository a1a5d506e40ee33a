// Stands in for the app store's in-app billing service.
using System;

namespace Payments
{
    /// <summary>
    /// Every purchase answers unpaid; only a test that sets answerPaid gets a paid answer.
    /// </summary>
    public static class Billing
    {
        public static bool answerPaid;
        public static string[] registeredIds = new string[0];

        public static void Register(string[] ids)
        {
            registeredIds = ids;
        }

        public static void Purchase(string id, Action<bool> onResult)
        {
            Console.WriteLine("Billing: purchase " + id + " -> " + (answerPaid ? "paid" : "unpaid"));
            onResult(answerPaid);
        }
    }
}
