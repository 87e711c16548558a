// Stand-in for Unity IAP (UnityEngine.Purchasing): what the game asks of the store.
namespace UnityEngine.Purchasing
{
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}
}
