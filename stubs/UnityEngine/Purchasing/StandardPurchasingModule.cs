// Stand-in for Unity IAP (UnityEngine.Purchasing): the standard module; here it picks the in-process StandInStore.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}
}
