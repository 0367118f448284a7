/// <summary>
/// Holds achievement identifier strings as compile-time constants, with one class per platform, so
/// callers pick an ID by member name and nothing is looked up at run time. Each name ends either in
/// a plain number or in ranklv plus a number. The members are not listed in sorted order, so find
/// one by its name. Because these are const, each value is copied into the calling code when that
/// code is compiled, so an edit here only takes effect once the callers are rebuilt.
/// </summary>
public static class GoogleConstantsData
{
	public const string achievement_8 = "CgkI9e_e9vMIEAIQDw";
	public const string achievement_40 = "CgkI9e_e9vMIEAIQIw";
	public const string achievement_ranklv40 = "CgkI9e_e9vMIEAIQCA";
	public const string achievement_100 = "CgkI9e_e9vMIEAIQGg";
	public const string achievement_ranklv45 = "CgkI9e_e9vMIEAIQCQ";
	public const string achievement_80 = "CgkI9e_e9vMIEAIQKw";
	public const string achievement_10 = "CgkI9e_e9vMIEAIQJg";
	public const string achievement_ranklv10 = "CgkI9e_e9vMIEAIQAg";
	public const string achievement_15 = "CgkI9e_e9vMIEAIQEQ";
	public const string achievement_ranklv15 = "CgkI9e_e9vMIEAIQAw";
	public const string achievement_50 = "CgkI9e_e9vMIEAIQKQ";
	public const string achievement_500 = "CgkI9e_e9vMIEAIQHw";
	public const string achievement_ranklv50 = "CgkI9e_e9vMIEAIQCg";
	public const string achievement_ranklv55 = "CgkI9e_e9vMIEAIQCw";
	public const string achievement_20 = "CgkI9e_e9vMIEAIQJw";
	public const string achievement_150 = "CgkI9e_e9vMIEAIQGw";
	public const string achievement_25 = "CgkI9e_e9vMIEAIQEw";
	public const string achievement_ranklv25 = "CgkI9e_e9vMIEAIQBQ";
	public const string achievement_60 = "CgkI9e_e9vMIEAIQJQ";
	public const string achievement_ranklv60 = "CgkI9e_e9vMIEAIQDA";
	public const string achievement_65 = "CgkI9e_e9vMIEAIQKg";
	public const string achievement_300 = "CgkI9e_e9vMIEAIQHQ";
	public const string achievement_ranklv5 = "CgkI9e_e9vMIEAIQAQ";
	public const string achievement_30 = "CgkI9e_e9vMIEAIQIg";
	public const string achievement_400 = "CgkI9e_e9vMIEAIQHg";
	public const string achievement_ranklv30 = "CgkI9e_e9vMIEAIQBg";
	public const string achievement_35 = "CgkI9e_e9vMIEAIQKA";
	public const string achievement_ranklv35 = "CgkI9e_e9vMIEAIQBw";
	public const string achievement_200 = "CgkI9e_e9vMIEAIQHA";
	public const string achievement_70 = "CgkI9e_e9vMIEAIQGQ";
	public const string achievement_ranklv20 = "CgkI9e_e9vMIEAIQBA";
	public const string achievement_3 = "CgkI9e_e9vMIEAIQDQ";
	public const string achievement_5 = "CgkI9e_e9vMIEAIQDg";
}

/// <summary>
/// Mirrors GoogleConstantsData member for member, and all 33 achievement constants hold the same
/// strings as their namesakes there. Code can therefore switch between the two classes by platform
/// without any identifier changing. An achievement ID that changes has to be edited in both
/// classes, or the two platforms will report different achievements. Its one extra member is
/// BUNDLE_ID, which the other class lacks, so code that reads BUNDLE_ID can refer only to this
/// class.
/// </summary>
public static class GoogleConstantsDataIOS
{
	public const string achievement_8 = "CgkI9e_e9vMIEAIQDw";
	public const string achievement_40 = "CgkI9e_e9vMIEAIQIw";
	public const string achievement_ranklv40 = "CgkI9e_e9vMIEAIQCA";
	public const string achievement_100 = "CgkI9e_e9vMIEAIQGg";
	public const string achievement_ranklv45 = "CgkI9e_e9vMIEAIQCQ";
	public const string achievement_80 = "CgkI9e_e9vMIEAIQKw";
	public const string achievement_10 = "CgkI9e_e9vMIEAIQJg";
	public const string achievement_ranklv10 = "CgkI9e_e9vMIEAIQAg";
	public const string achievement_15 = "CgkI9e_e9vMIEAIQEQ";
	public const string achievement_ranklv15 = "CgkI9e_e9vMIEAIQAw";
	public const string achievement_50 = "CgkI9e_e9vMIEAIQKQ";
	public const string achievement_500 = "CgkI9e_e9vMIEAIQHw";
	public const string achievement_ranklv50 = "CgkI9e_e9vMIEAIQCg";
	public const string achievement_ranklv55 = "CgkI9e_e9vMIEAIQCw";
	public const string achievement_20 = "CgkI9e_e9vMIEAIQJw";
	public const string achievement_150 = "CgkI9e_e9vMIEAIQGw";
	public const string achievement_25 = "CgkI9e_e9vMIEAIQEw";
	public const string achievement_ranklv25 = "CgkI9e_e9vMIEAIQBQ";
	public const string achievement_60 = "CgkI9e_e9vMIEAIQJQ";
	public const string achievement_ranklv60 = "CgkI9e_e9vMIEAIQDA";
	public const string achievement_65 = "CgkI9e_e9vMIEAIQKg";
	public const string achievement_300 = "CgkI9e_e9vMIEAIQHQ";
	public const string achievement_ranklv5 = "CgkI9e_e9vMIEAIQAQ";
	/// <summary>
	/// The only constant in either class that is not an achievement entry, even though it sits
	/// among them.
	/// </summary>
	public const string BUNDLE_ID = "com.teldatia.eoa.zhtw";
	public const string achievement_30 = "CgkI9e_e9vMIEAIQIg";
	public const string achievement_400 = "CgkI9e_e9vMIEAIQHg";
	public const string achievement_ranklv30 = "CgkI9e_e9vMIEAIQBg";
	public const string achievement_35 = "CgkI9e_e9vMIEAIQKA";
	public const string achievement_ranklv35 = "CgkI9e_e9vMIEAIQBw";
	public const string achievement_200 = "CgkI9e_e9vMIEAIQHA";
	public const string achievement_70 = "CgkI9e_e9vMIEAIQGQ";
	public const string achievement_ranklv20 = "CgkI9e_e9vMIEAIQBA";
	public const string achievement_3 = "CgkI9e_e9vMIEAIQDQ";
	public const string achievement_5 = "CgkI9e_e9vMIEAIQDg";
}
