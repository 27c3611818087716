// Stand-in for the billing manager (in-app purchases). No store is reached: every purchase answers
// unpaid, so nothing is granted, and a restore restores nothing. The product ids are placeholders.
using System.Linq;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    public string[] consumableProduct = Enumerable.Range(0, 5).Select(i => "consumable_" + i).ToArray();
    public string[] nonConsumableProduct = Enumerable.Range(0, 15).Select(i => "non_consumable_" + i).ToArray();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void BuyThisProduct(string product)
    {
        Debug.Log("IAPManager: refused unpaid " + product);
    }

    public void RestorePurchases()
    {
        Debug.Log("IAPManager: nothing to restore");
    }
}
