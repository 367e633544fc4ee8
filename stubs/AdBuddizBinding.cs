// Stand-in for the AdBuddiz ad plug-in: it shows no ad. It keeps the publisher key, whether ads
// were cached and how many ads were asked for, so that a run can show when the script asks.
public static class AdBuddizBinding
{
	public static string PublisherKey;
	public static bool AdsCached;
	public static int AdsShown;

	public static void SetAndroidPublisherKey(string Key)
	{
		PublisherKey = Key;
	}

	public static void CacheAds()
	{
		AdsCached = true;
	}

	public static void ShowAd()
	{
		AdsShown++;
	}
}
