// Stand-in for the vendor SDK's product utilities (QUADETRA.QUADETRAProductUtils): the apps
// installed on the device (none unless the host adds them) and the store page of a product.
using System.Collections.Generic;
using UnityEngine;

namespace QUADETRA.QUADETRAProductUtils
{
	public static class ProductUtils
	{
		/// <summary>Package names of the apps on the device; filled by the host.</summary>
		public static HashSet<string> InstalledApps = new HashSet<string>();

		static ProductUtils()
		{
			Engine.Resetting += () => InstalledApps = new HashSet<string>();
		}

		public static bool IsProductExist(string appAddress)
		{
			return InstalledApps.Contains(appAddress);
		}

		public static void ShowProductView(string productId)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + productId);
		}
	}
}
