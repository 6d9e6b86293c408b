namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>The mod configuration.</summary>
internal class ModConfig
{
	/// <summary>The screen to skip to when the game first shows its title screen.</summary>
	public Screen SkipTo { get; set; } = Screen.Title;
}
