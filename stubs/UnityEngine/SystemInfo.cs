// Stand-in for UnityEngine's SystemInfo (Unity is not available here).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		// a stable id for this machine, 40 hex digits as Unity gives on most platforms
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}
}
