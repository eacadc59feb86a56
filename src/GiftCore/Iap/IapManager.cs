/*
 * Wraps PurchaseManager, which Awake attaches to the same GameObject, and reduces its three-way
 * result to ok or cancel for one caller-supplied IapResult. PurchaseItem stores that callback
 * before starting the purchase, so each later result goes to the most recently stored callback.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using GiftClient;

namespace GiftCore.Iap
{
	public class IapManager : MonoSingleton<IapManager>
	{
		private PurchaseManager mPurchaseManager;
		public delegate void IapResult(PurchaseResult result, string Id);
		public enum PurchaseResult
		{
			cancel,
			ok   
		};

		private IapResult mSendResult = null;
		void Awake()
		{
			mPurchaseManager = this.gameObject.AddComponent<PurchaseManager>();
			mPurchaseManager.SetIapResult(IapCallback);
		}


        public void InitIap(GiftIAPConfig iapConfig)
        {
            if (mPurchaseManager != null)
            {
                mPurchaseManager.InitIap(iapConfig);
            }
		}
			

		public void IapCallback(PurchaseManager.eIapResult result, Product product, int diamond)
		{
			switch (result)
			{
				case PurchaseManager.eIapResult.ok:
					if (mSendResult != null)
						mSendResult(IapManager.PurchaseResult.ok, product.definition.id);
					break;
				case PurchaseManager.eIapResult.cancel:
					if (mSendResult != null)
						mSendResult(IapManager.PurchaseResult.cancel, product.definition.id);
					break;
				// validPurchaseError lands here, so a purchase that fails receipt validation
				// produces no IapResult call.
				default:
					break;

			}
		}

		public void PurchaseItem(string productId, int coinsNumber,IapResult pSendResult)
		{
			mSendResult = pSendResult;
			mPurchaseManager.OnPurchaseClicked(productId, coinsNumber);
		}
	}

}
