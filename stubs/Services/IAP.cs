// Stand-in for the billing service: it answers unpaid and nothing is bought. Only a test's own
// call may set IsPaid; then a purchase sends PurchaseOk for its identifier.
using UnityEngine;

public class IAP
{
    public static IAP Instance = new IAP();
    public bool IsPaid;

    public void Purchase(string identifier)
    {
        Debug.Log("billing: " + identifier + (IsPaid ? " paid" : " unpaid"));
        if (IsPaid)
        {
            EventManager.SendEvent(GEventType.PurchaseOk, new RechargeEventData { identifier = identifier });
        }
    }
}
