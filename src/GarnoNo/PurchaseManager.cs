/*
 * Keeps VIP and subscription flags in PlayerPrefs as 0/1 ints and grants VIP after watched ads.
 * PurchaseVIP hands PurchaseVIPCallBack to SDKManager.OnADClick. Each callback raises the stored
 * count, and at 10 it sets IsSubActive, raises OnPurchaseCompleted and flags PopupVIP for refresh.
 */
using UnityEngine;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine.Events;

namespace GarnoNo
{
    public class PurchaseManager : MonoSingleton<PurchaseManager>
    {
        [SerializeField] PopupLoading loadingPopupTemplate;
        PopupLoading loadingPopup;

        public int TotalSubscriptionTime;
        public bool IsSubActive
        {
            get
            {
                // Any stored value other than 1, including a missing key, reads as inactive.
                if (PlayerPrefs.GetInt("PurchaseVIP",0)!=1)
                {
                    return false;
                }
                return true;
            }

            set
            {
                PlayerPrefs.SetInt("PurchaseVIP", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
        public int curVideoTimes
        {
            get
            {
                return PlayerPrefs.GetInt("PurchaseVIP_Times",0);
            }
            // Clamps to 0..10 before writing, e.g. 11 stores 10; unlike IsSubActive it does not
            // call PlayerPrefs.Save.
            set
            {
                if (value>=10)
                {
                    value = 10;
                }
                if (value<0)
                {
                    value = 0;
                }
                PlayerPrefs.SetInt("PurchaseVIP_Times", value);
            }
        }
        public bool HasSubscriptionCharged
        {
            get { return PlayerPrefs.GetInt("HasSubscriptionChargedKey", 0) == 1; }
            // Stored as 1 for true and 0 for false, and only settable inside this class.
            private set { PlayerPrefs.SetInt("HasSubscriptionChargedKey", value == false ? 0 : 1); }
        }

        public bool Has2WeeksSubscriptionPassed
        {
            get { return PlayerPrefs.GetInt("Has2WeeksSubscriptionPassedKey", 0) == 1; }
            private set { PlayerPrefs.SetInt("Has2WeeksSubscriptionPassedKey", value == false ? 0 : 1); }
        }

        public bool Has4WeeksSubscriptionPassed
        {
            get { return PlayerPrefs.GetInt("Has4WeeksSubscriptionPassedKey", 0) == 1; }
            private set { PlayerPrefs.SetInt("Has4WeeksSubscriptionPassedKey", value == false ? 0 : 1); }
        }

        public override void Init()
        {
        }

        public void RemoveAds()
        {

        }
        public void PurchaseVIP()
        {
            SDKManager.Instance.OnADClick(PurchaseVIPCallBack);
            
        }
        public void PurchaseVIPCallBack()
        {
            curVideoTimes++;
            // Once the count is 10, later callbacks keep it at 10 and raise OnPurchaseCompleted
            // again each time.
            if (curVideoTimes >= 10)
            {
                IsSubActive = true;
                if (OnPurchaseCompleted != null)
                {
                    OnPurchaseCompleted("com.belvotec.slingdrift.vip");
                }
            }
            // Set on every callback, whether or not VIP was granted.
            PopupVIP.onChange = true;
        }

        public void Purchase(string productId)
        {
        }

        public UnityAction<string> OnPurchaseCompleted;//e.g. OnPurchaseCompleted.Invoke(productId)
        public UnityAction OnPurchaseInitialized;//e.g. OnPurchaseInitialized.Invoke();

        public string GetItemPriceText(string itemId)
        {
            return "";

        }
        public bool CheckIfItemPurchased(string itemId)
        {
            return true;
        }

        private bool CheckIfSubscriptionIsActive()
        {
            return true;
        }

        public void RestorePurchases()
        {
        }


        #region TENJIN
            
        /// <summary>
        /// Android passes a signature and no transaction id; the iOS variant below passes a
        /// transaction id and no signature.
        /// </summary>
        static void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice,string Receipt, string Signature)
        {
            MonoSingleton<TenjinSDKManager>.Instance.BaseTenjin.Transaction(ProductId,CurrencyCode,Quantity,UnitPrice,null,Receipt,Signature);
        }

        static void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice,string TransactionId, string Receipt)
        {
            MonoSingleton<TenjinSDKManager>.Instance.BaseTenjin.Transaction(ProductId,CurrencyCode,Quantity,UnitPrice,TransactionId,Receipt,null);
        }
        #endregion

        private void ShowLoadingPopup()
        {
            // Only one loading popup exists at a time; a destroyed popup counts as absent under
            // Unity's object truthiness, so a new copy is made.
            if (loadingPopup) {
                return;
            }
            
            loadingPopup = Instantiate(loadingPopupTemplate);
            PopupManager.Instance.Show(loadingPopup,0,false);
        }

        private void HideLoadingPopup()
        {
            if (!loadingPopup) {
                return;
            }
            loadingPopup.Close();
            // Cleared so the next ShowLoadingPopup creates a fresh copy from the template.
            loadingPopup = null;
        }

        public bool IsInitialized()
        {
            return true;
        }
    }
}
