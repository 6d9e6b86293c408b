using System;
using System.Collections.Generic;
using System.IO;
using StardewModdingAPI;
using StardewValley;
using StardewValley.Menus;

namespace Pathoschild.Stardew.SkipIntro.Tests;

/// <summary>Runs the mod on the stand-in host as the example does. The stand-in's static state stays in this class.</summary>
public class ModEntryTests
{
	/// <summary>
	/// Keeps each line as "level: message" so tests can count lines and match text.
	/// </summary>
	private class RecordingMonitor : IMonitor
	{
		public List<string> Lines { get; } = [];

		public void Log(string message, LogLevel level) => this.Lines.Add($"{level}: {message}");
	}

	/// <summary>Start the mod with a config, show the title screen and raise enough ticks for every stage.</summary>
	private static List<string> Run(string config, bool networking, IClickableMenu? subMenu = null)
	{
		// A fresh folder each run, so an earlier run's config is never read.
		string folder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(folder, "config.json"), config);
		RecordingMonitor monitor = new();
		ModHelper helper = new(folder);
		new ModEntry { Monitor = monitor }.Entry(helper);

		// The static state is set before the title menu is shown, because the mod takes control on
		// the first tick that sees a TitleMenu.
		Program.sdk = new SDKHelper { ConnectionFinished = true, Networking = networking ? new object() : null };
		TitleMenu.subMenu = subMenu;
		Game1.activeClickableMenu = new TitleMenu();
		// Ticks are raised back to back, so the mod's stage timeouts of several seconds don't
		// expire.
		for (int tick = 0; tick < 10; tick++)
			helper.Events.GameLoop.RaiseUpdateTicked();
		return monitor.Lines;
	}

	[Theory]
	[InlineData("Title", null, null)]
	[InlineData("Load", typeof(LoadGameMenu), null)]
	[InlineData("JoinCoop", typeof(CoopMenu), CoopMenu.Tab.JOIN_TAB)]
	[InlineData("HostCoop", typeof(CoopMenu), CoopMenu.Tab.HOST_TAB)]
	public void SkipsToTheConfiguredScreen(string skipTo, Type? subMenu, CoopMenu.Tab? tab)
	{
		// With $$, single braces stay literal JSON and only {{skipTo}} is interpolated.
		List<string> log = Run($$"""{"SkipTo": "{{skipTo}}"}""", networking: true);

		// Exactly one line: the Info line logged on completion, with no warning.
		Assert.StartsWith($"Info: Skipped to {skipTo}", Assert.Single(log));
		Assert.True(((TitleMenu)Game1.activeClickableMenu!).titleInPosition);
		Assert.Equal(subMenu, TitleMenu.subMenu?.GetType());
		Assert.Equal(tab, (TitleMenu.subMenu as CoopMenu)?.currentTab);
	}

	[Theory]
	[InlineData(false, false, "the multiplayer SDK is unavailable")]
	[InlineData(true, true, "an unexpected LoadGameMenu submenu appeared")]
	public void FallsBackToThePlainTitle(bool networking, bool loadMenuOpen, string reason)
	{
		List<string> log = Run("""{"SkipTo": "HostCoop"}""", networking, loadMenuOpen ? new LoadGameMenu() : null);

		Assert.Contains(reason, Assert.Single(log));
		Assert.IsType<TitleMenu>(Game1.activeClickableMenu);
		// The fallback clears the submenu, since the title menu is still active.
		Assert.Null(TitleMenu.subMenu);
	}
}
