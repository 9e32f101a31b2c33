/*
 * Forwards a restore button to the IAPManager, and at Start hides its own GameObject on any
 * platform other than the iPhone, Android, macOS and Windows players.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class RestorePurchase : MonoBehaviour {
    public void PurchaseRestore()
    {
        FindObjectOfType<IAPManager>().RestorePurchases();
    }

    void Start () {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
           Application.platform != RuntimePlatform.Android &&
           Application.platform != RuntimePlatform.OSXPlayer &&
           Application.platform != RuntimePlatform.WindowsPlayer)
        {
            this.gameObject.SetActive(false);
        }
    }
}
