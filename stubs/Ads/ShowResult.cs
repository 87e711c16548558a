// Stand-in for an ad network's SDK (Unity Ads shape): how a shown ad ended.
namespace Ads
{
	public enum ShowResult
	{
		Finished
	}
}
