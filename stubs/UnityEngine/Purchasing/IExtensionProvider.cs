// Stand-in for Unity IAP (UnityEngine.Purchasing): the platform extensions (none here).
namespace UnityEngine.Purchasing
{
	public interface IExtensionProvider
	{
	}
}
