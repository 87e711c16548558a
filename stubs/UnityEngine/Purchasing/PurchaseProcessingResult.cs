// Stand-in for Unity IAP (UnityEngine.Purchasing): what the listener answers for a purchase.
namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult
	{
		Complete
	}
}
