// Stand-in for Unity IAP (UnityEngine.Purchasing): a store module given to the ConfigurationBuilder.
namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}
}
