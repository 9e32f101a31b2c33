/*
 * Shows the premium product's store price on a label and forwards a buy button to the IAPManager.
 * Start launches a coroutine that polls until the manager reports it is initialized, then writes
 * the prefix plus the price.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PremiumPurchase : MonoBehaviour
{
    public Text textPrice;
    string defaultText = "Buy Premium for ";
    public void PurchasePremium()
    {
        FindObjectOfType<IAPManager>().BuyPremium();
    }

    void Start()
    {
        StartCoroutine(LoadPriceRoutine());
    }

    IEnumerator LoadPriceRoutine()
    {
        IAPManager iapManager = FindObjectOfType<IAPManager>();
        // The loop yields one frame per check, so the label keeps its scene text until store setup
        // finishes.
        while (!iapManager.IsInitialized())
        {
            yield return null;
        }

        string loadedPrice = iapManager.GetProducePriceFromStore(iapManager.GetPremiumString());

        textPrice.text = defaultText + loadedPrice;

        yield return null;
    }
}
