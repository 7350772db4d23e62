// Stand-in for the maker's billing library (BI.Purchaser). There is no store here: every purchase
// answers unpaid, and only a test's own call to SetPaid may mark a product paid.
using System;
using System.Collections.Generic;

namespace BI.Purchaser
{
    public static class Purchaser
    {
        private static readonly HashSet<string> paid = new HashSet<string>();
        private static int purchases;

        /// <summary>Test-only: the next purchases of the product answer paid (or unpaid again).</summary>
        public static void SetPaid(string productID, bool isPaid)
        {
            if (isPaid)
                paid.Add(productID);
            else
                paid.Remove(productID);
        }

        /// <summary>Answers whether the product was paid for, with a receipt of its own when it was.</summary>
        public static void Buy(string productID, Action<bool, string> callback)
        {
            bool isPaid = paid.Contains(productID);
            UnityEngine.Debug.Log("Purchaser: " + productID + (isPaid ? " paid" : " not paid"));
            callback(isPaid, isPaid ? "receipt-" + productID + "-" + ++purchases : null);
        }
    }
}
