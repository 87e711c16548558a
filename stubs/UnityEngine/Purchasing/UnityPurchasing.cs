// Stand-in for Unity IAP (UnityEngine.Purchasing): starts the store; here always the in-process StandInStore.
namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StandInStore.Initialize(listener, builder);
		}
	}
}
