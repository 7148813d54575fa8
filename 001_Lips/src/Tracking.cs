using System.Windows.Browser;

namespace Lips
{
	/// <summary>
	/// Sends tracking events to the hosting page's Track function, tagged with the site and the
	/// language given to Init.
	/// </summary>
	public static class Tracking
	{
		private static string mSite;
		private static string mLangId;

		public static void Init(string site, string langId)
		{
			mSite = site;
			mLangId = langId;
		}

		public static void Track(string category, string action)
		{
			HtmlPage.Window.Invoke("Track", mSite, mLangId, category, action);
		}
	}
}
