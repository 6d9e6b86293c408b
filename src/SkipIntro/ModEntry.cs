using System;
using System.Diagnostics;
using Pathoschild.Stardew.SkipIntro.Framework;
using StardewModdingAPI;
using StardewModdingAPI.Events;
using StardewValley;
using StardewValley.Menus;

namespace Pathoschild.Stardew.SkipIntro;

/// <summary>The mod entry point.</summary>
internal class ModEntry : Mod
{
	/*********
	** Fields
	*********/
	/// <summary>The mod configuration.</summary>
	private ModConfig Config = null!;

	/// <summary>Advances the transition to the configured screen.</summary>
	private TransitionCoordinator Coordinator = null!;

	/// <summary>The title menu that the game first showed, which the transition controls.</summary>
	private TitleMenu? ControlledTitle;


	/*********
	** Public methods
	*********/
	/// <inheritdoc />
	public override void Entry(IModHelper helper)
	{
		this.Config = helper.ReadConfig<ModConfig>();
		this.Coordinator = new TransitionCoordinator(Stopwatch.GetTimestamp, Stopwatch.Frequency, new TransitionTimeouts(
			TitleButtons: TimeSpan.FromSeconds(5),
			MenuCreation: TimeSpan.FromSeconds(5),
			SdkConnection: TimeSpan.FromSeconds(30),
			CoopSetup: TimeSpan.FromSeconds(5)
		));
		helper.Events.GameLoop.UpdateTicked += this.OnUpdateTicked;
	}


	/*********
	** Private methods
	*********/
	/// <summary>Raised after the game state is updated.</summary>
	/// <param name="sender">The event sender.</param>
	/// <param name="e">The event arguments.</param>
	private void OnUpdateTicked(object? sender, UpdateTickedEventArgs e)
	{
		if (this.ControlledTitle is null)
		{
			if (Game1.activeClickableMenu is not TitleMenu titleMenu)
				return;

			this.ControlledTitle = titleMenu;
			this.Coordinator.Begin(this.Config.SkipTo);
		}

		if (!this.Coordinator.IsActive)
			return;

		try
		{
			this.Perform(this.Coordinator.Advance(this.Observe(this.ControlledTitle)));
		}
		catch (Exception ex)
		{
			this.Perform(this.Coordinator.Abort($"the game state could not be read or changed ({ex.Message})"));
		}
	}

	/// <summary>Read the transition state from the game.</summary>
	/// <param name="titleMenu">The title menu that the transition controls.</param>
	private TransitionObservation Observe(TitleMenu titleMenu)
	{
		IClickableMenu? subMenu = TitleMenu.subMenu;
		CoopMenu? coopMenu = subMenu as CoopMenu;

		return new TransitionObservation(
			ControlledTitleVisible: Game1.activeClickableMenu == titleMenu,
			TitleButtonsReady: titleMenu.titleInPosition,
			SubMenu: subMenu switch
			{
				null => VisibleSubMenu.None,
				CoopMenu => VisibleSubMenu.Coop, // before LoadGameMenu, which the co-op menu extends
				LoadGameMenu => VisibleSubMenu.Load,
				_ => VisibleSubMenu.Other
			},
			SubMenuTypeName: subMenu?.GetType().Name ?? "",
			SdkConnection: Program.sdk switch
			{
				null => SdkConnectionState.Unknown,
				{ ConnectionFinished: false } => SdkConnectionState.Waiting,
				{ Networking: null } => SdkConnectionState.Unavailable,
				_ => SdkConnectionState.Ready
			},
			CoopHostTabReady: coopMenu?.hostTabReady == true,
			CoopHostTabSelected: coopMenu?.currentTab == CoopMenu.Tab.HOST_TAB
		);
	}

	/// <summary>Perform a transition decision in the game.</summary>
	/// <param name="decision">The decision to perform.</param>
	private void Perform(TransitionDecision decision)
	{
		switch (decision.Action)
		{
			case TransitionAction.ShowTitleButtons:
				this.ControlledTitle!.skipToTitleButtons();
				break;

			case TransitionAction.OpenLoadMenu:
				TitleMenu.subMenu = new LoadGameMenu();
				break;

			case TransitionAction.OpenCoopMenu:
				TitleMenu.subMenu = new CoopMenu();
				break;

			case TransitionAction.SelectHostTab:
				((CoopMenu)TitleMenu.subMenu!).SetTab(CoopMenu.Tab.HOST_TAB);
				break;

			case TransitionAction.Complete:
				this.Monitor.Log($"Skipped to {this.Config.SkipTo}: reached {decision.ExpectedState}.", LogLevel.Info);
				break;

			case TransitionAction.FallbackToTitle:
				this.Monitor.Log($"Couldn't skip to {this.Config.SkipTo}, staying on the title screen: {decision.Reason} while waiting for {decision.ExpectedState}.", LogLevel.Warn);
				if (Game1.activeClickableMenu == this.ControlledTitle)
					TitleMenu.subMenu = null;
				break;
		}
	}
}
