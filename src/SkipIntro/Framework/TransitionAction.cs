namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>An action that the transition asks the game to perform.</summary>
internal enum TransitionAction
{
	/// <summary>Do nothing.</summary>
	None,

	/// <summary>Skip the title menu to its buttons.</summary>
	ShowTitleButtons,

	/// <summary>Open the load-game menu.</summary>
	OpenLoadMenu,

	/// <summary>Open the co-op menu.</summary>
	OpenCoopMenu,

	/// <summary>Select the co-op menu's Host tab.</summary>
	SelectHostTab,

	/// <summary>The destination was reached.</summary>
	Complete,

	/// <summary>Stop the transition and leave the player on the plain title screen.</summary>
	FallbackToTitle
}
