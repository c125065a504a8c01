// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): plain; accepts only receipts the stand-in store issued.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }

        DateTime purchaseDate { get; }

        string transactionID { get; }
    }

    internal class StandInReceipt : IPurchaseReceipt
    {
        public StandInReceipt(string productID, string transactionID, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
        }

        public string productID { get; }

        public DateTime purchaseDate { get; }

        public string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            IPurchaseReceipt receipt;
            if (unityIAPReceipt == null || !IAPButton.IAPButtonStoreManager.IssuedReceipts.TryGetValue(unityIAPReceipt, out receipt))
            {
                throw new IAPSecurityException();
            }
            return new[] { receipt };
        }
    }
}
