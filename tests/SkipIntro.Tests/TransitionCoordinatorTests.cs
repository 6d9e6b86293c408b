/*
 * Tests the transition coordinator on its own, with hand-built observations and a clock read from
 * the Now field. Each test begins transitions on one coordinator and advances them one observation
 * at a time. It then checks the action, stage or fallback reason returned and whether the
 * coordinator stays active.
 */
using System;
using Pathoschild.Stardew.SkipIntro.Framework;

namespace Pathoschild.Stardew.SkipIntro.Tests;

public class TransitionCoordinatorTests
{
	private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(2);
	/// <summary>
	/// Bare is a settled title screen: title shown, buttons ready, no submenu, SDK ready, Host tab
	/// ready but not selected. The other observations vary it with "with".
	/// </summary>
	private static readonly TransitionObservation Bare = new(true, true, VisibleSubMenu.None, "", SdkConnectionState.Ready, true, false);
	private static readonly TransitionObservation Load = Bare with { SubMenu = VisibleSubMenu.Load, SubMenuTypeName = "LoadGameMenu" };
	private static readonly TransitionObservation Coop = Bare with { SubMenu = VisibleSubMenu.Coop, SubMenuTypeName = "CoopMenu" };

	/// <summary>The observations that take a HostCoop transition to its SelectHostTab stage, one per stage passed.</summary>
	private static readonly TransitionObservation[] ToHostTab = [Bare, Bare, Bare, Bare, Coop];

	/// <summary>
	/// Clock reading in ticks; with the frequency of 1000 passed below, 1000 ticks is one second.
	/// </summary>
	private long Now;
	private readonly TransitionCoordinator Coordinator;

	/// <summary>
	/// xUnit builds a new instance per test, so Now starts at 0.
	/// </summary>
	public TransitionCoordinatorTests()
	{
		this.Coordinator = new(() => this.Now, 1000, new TransitionTimeouts(Timeout, Timeout, Timeout, Timeout));
	}

	/// <summary>Begin a transition, advance it through each observation and return the last decision.</summary>
	private TransitionDecision Run(Screen destination, params TransitionObservation[] observations)
	{
		this.Coordinator.Begin(destination);
		TransitionDecision decision = TransitionDecision.None;
		foreach (TransitionObservation observation in observations)
			decision = this.Coordinator.Advance(observation);
		return decision;
	}

	[Fact]
	public void StageWaitsUntilItsTimeoutExpires()
	{
		// Now stays 0 here, so the 2-second stage timeout lands on 2 × 1000 = tick 2000; 1999
		// still waits.
		this.Run(Screen.Load, Bare, Bare, Bare);
		this.Now = 1999;
		Assert.Equal(TransitionAction.None, this.Coordinator.Advance(Bare).Action);
		this.Now = 2000;
		Assert.Equal("the 2-second timeout expired", this.Coordinator.Advance(Bare).Reason);

		// A zero title-button timeout is refused as soon as a transition begins.
		TransitionCoordinator zero = new(() => 0, 1000, new TransitionTimeouts(TimeSpan.Zero, Timeout, Timeout, Timeout));
		Assert.Throws<ArgumentOutOfRangeException>(() => zero.Begin(Screen.Title));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	[InlineData(5)]
	public void LosingTheTitleMenuFallsBackInAnyStage(int stagesPassed)
	{
		// Slicing ToHostTab runs the same title-loss check after 0, 2 or 5 observations.
		this.Run(Screen.HostCoop, ToHostTab[..stagesPassed]);
		Assert.Equal("the title menu was closed or replaced", this.Coordinator.Advance(Coop with { ControlledTitleVisible = false }).Reason);
	}

	[Fact]
	public void UnexpectedSubMenuFallsBack()
	{
		// Each destination meets the wrong submenu, and the reason names that submenu's type.
		Assert.Equal("an unexpected CoopMenu submenu appeared", this.Run(Screen.Title, Bare, Coop).Reason);
		Assert.Equal("the load action opened an unexpected CoopMenu submenu", this.Run(Screen.Load, Bare, Bare, Bare, Coop).Reason);
		Assert.Equal("the co-op action opened an unexpected LoadGameMenu submenu", this.Run(Screen.JoinCoop, Bare, Bare, Bare, Bare, Load).Reason);
	}

	[Fact]
	public void SdkConnectionMustBeReady()
	{
		Assert.Equal("the multiplayer SDK is unavailable", this.Run(Screen.JoinCoop, Bare, Bare, Bare with { SdkConnection = SdkConnectionState.Unavailable }).Reason);
		Assert.Equal("the multiplayer SDK state could not be inspected", this.Run(Screen.JoinCoop, Bare, Bare, Bare with { SdkConnection = SdkConnectionState.Unknown }).Reason);

		// Waiting gives no action and stays in the stage, unlike Unavailable and Unknown.
		Assert.Equal(TransitionAction.None, this.Run(Screen.JoinCoop, Bare, Bare, Bare with { SdkConnection = SdkConnectionState.Waiting }).Action);
		Assert.Equal(Stage.WaitForCoopConnection, this.Coordinator.CurrentStage);
	}

	[Fact]
	public void HostTabIsSelectedOnce()
	{
		// If the Host tab is already selected, the transition completes without selecting it.
		Assert.Equal(TransitionAction.Complete, this.Run(Screen.HostCoop, [.. ToHostTab, Coop with { CoopHostTabSelected = true }]).Action);

		// Otherwise the tab is selected once; the next tick asks nothing and stays in the stage.
		Assert.Equal(TransitionAction.SelectHostTab, this.Run(Screen.HostCoop, [.. ToHostTab, Coop]).Action);
		Assert.Equal(TransitionAction.None, this.Coordinator.Advance(Coop).Action);
		Assert.Equal(Stage.SelectHostTab, this.Coordinator.CurrentStage);

		Assert.Equal("the co-op menu was closed before the Host tab was ready", this.Run(Screen.HostCoop, [.. ToHostTab, Bare]).Reason);
		Assert.Equal("the co-op menu was replaced by LoadGameMenu", this.Run(Screen.HostCoop, [.. ToHostTab, Load]).Reason);
	}

	[Fact]
	public void EndingReportsItsStageAndDeactivates()
	{
		// A finished transition reports the stage it ended in and what it expected there.
		TransitionDecision complete = this.Run(Screen.Load, Bare, Bare, Bare, Load);
		Assert.Equal(new TransitionDecision(TransitionAction.Complete, Stage.OpenLoadMenu, "a load-game menu", null), complete);
		Assert.False(this.Coordinator.IsActive);

		TransitionDecision fallback = this.Run(Screen.JoinCoop, Bare, Bare, Bare with { SdkConnection = SdkConnectionState.Unavailable });
		Assert.Equal((Stage.WaitForCoopConnection, "the multiplayer SDK connection to finish"), (fallback.Stage, fallback.ExpectedState));
		Assert.False(this.Coordinator.IsActive);

		this.Run(Screen.Title, Bare);
		// Abort works mid-stage and passes its text through as the reason.
		Assert.Equal(new TransitionDecision(TransitionAction.FallbackToTitle, Stage.ShowTitleButtons, "stable, usable title buttons", "game crashed"), this.Coordinator.Abort("game crashed"));
		Assert.False(this.Coordinator.IsActive);
	}
}
