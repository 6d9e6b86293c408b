namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>A stage of the title-screen transition.</summary>
internal enum Stage
{
	/// <summary>No transition is active.</summary>
	None,

	/// <summary>Waiting for stable, usable title buttons.</summary>
	ShowTitleButtons,

	/// <summary>Opening the load-game menu.</summary>
	OpenLoadMenu,

	/// <summary>Waiting for the multiplayer SDK connection.</summary>
	WaitForCoopConnection,

	/// <summary>Opening the co-op menu.</summary>
	OpenCoopMenu,

	/// <summary>Selecting the co-op menu's Host tab.</summary>
	SelectHostTab
}
