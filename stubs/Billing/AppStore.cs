// Stand-in for the app store's in-app billing (not a real library's API): a purchase is answered at once and, as no
// payment can be made here, it answers unpaid. Only a test may set Paid.
using System;

namespace Billing
{
    public static class AppStore
    {
        public static bool Paid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            UnityEngine.Debug.Log("billing: purchase " + productId + (Paid ? " paid" : " not paid"));
            onResult(Paid);
        }
    }
}
