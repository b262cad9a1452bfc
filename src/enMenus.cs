namespace ZenreNex
{
	/// <summary>
	/// The Home menu tiles; the value is the tile's StyleId and its HomeMenuTable MenuId.
	/// </summary>
	public enum enMenus
	{
		Announcements = 0,
		TechnicalPubs = 1,
		ErrorCodeLookup = 2,
		Video = 3,
		QuickReference = 4,
		Training = 5,
		TrimCharge = 6,
		ContactUs = 7
	}
}
