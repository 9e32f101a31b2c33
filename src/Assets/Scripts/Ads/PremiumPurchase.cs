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
    }

    IEnumerator LoadPriceRoutine()
    {


        string loadedPrice = string.Empty;

        textPrice.text = defaultText + loadedPrice;

        yield return null;
    }
}
