using UnityEngine;
using UnityEngine.Purchasing;

public class RestorePurchase : MonoBehaviour {
    public void PurchaseRestore()
    {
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
