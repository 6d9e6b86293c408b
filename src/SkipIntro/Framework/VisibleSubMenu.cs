namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>The submenu shown by the title menu.</summary>
internal enum VisibleSubMenu
{
	/// <summary>No submenu is shown.</summary>
	None,

	/// <summary>The load-game menu.</summary>
	Load,

	/// <summary>The co-op menu.</summary>
	Coop,

	/// <summary>Any other submenu.</summary>
	Other
}
