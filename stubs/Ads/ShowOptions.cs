// Stand-in for an ad network's SDK (Unity Ads shape): the callback of a shown ad.
using System;

namespace Ads
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}
}
