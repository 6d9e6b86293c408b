namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>A screen that the transition can skip to.</summary>
internal enum Screen
{
	/// <summary>The title screen with its buttons shown.</summary>
	Title,

	/// <summary>The load-game menu.</summary>
	Load,

	/// <summary>The co-op menu on its Join tab.</summary>
	JoinCoop,

	/// <summary>The co-op menu on its Host tab.</summary>
	HostCoop
}
