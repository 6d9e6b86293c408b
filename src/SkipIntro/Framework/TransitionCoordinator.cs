using System;
using Pathoschild.Stardew.Common;

namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>Advances an automatic title-screen transition until its target state or a bounded fallback.</summary>
internal sealed class TransitionCoordinator
{
	/*********
	** Fields
	*********/
	/// <summary>Gets a monotonic timestamp.</summary>
	private readonly Func<long> GetTimestamp;

	/// <summary>The number of monotonic timestamp ticks per second.</summary>
	private readonly long TimestampFrequency;

	/// <summary>Stage timeout durations.</summary>
	private readonly TransitionTimeouts Timeouts;

	/// <summary>The configured destination for the active transition.</summary>
	private Screen Destination;

	/// <summary>The monotonic timestamp at which the active stage began.</summary>
	private long StageStartedAt;

	/// <summary>The timeout for the active stage.</summary>
	private TimeSpan StageTimeout;

	/// <summary>Whether the action for the active stage has been requested.</summary>
	private bool ActionRequested;


	/*********
	** Accessors
	*********/
	/// <summary>The current transition stage.</summary>
	public Stage CurrentStage { get; private set; }

	/// <summary>Whether a transition is active.</summary>
	public bool IsActive => this.CurrentStage != Stage.None;

	/// <summary>The expected state for the current stage.</summary>
	public string ExpectedState { get; private set; } = "";


	/*********
	** Public methods
	*********/
	/// <summary>Construct an instance.</summary>
	/// <param name="getTimestamp">Gets a monotonic timestamp.</param>
	/// <param name="timestampFrequency">The number of monotonic timestamp ticks per second.</param>
	/// <param name="timeouts">Stage timeout durations.</param>
	public TransitionCoordinator(Func<long> getTimestamp, long timestampFrequency, TransitionTimeouts timeouts)
	{
		this.GetTimestamp = getTimestamp ?? throw new ArgumentNullException(nameof(getTimestamp));

		// Frequency divides elapsed ticks in WaitOrTimeout, so it must be positive.
		if (timestampFrequency <= 0)
			throw new ArgumentOutOfRangeException(nameof(timestampFrequency));

		this.TimestampFrequency = timestampFrequency;
		this.Timeouts = timeouts;
	}

	/// <summary>Start an automatic transition.</summary>
	/// <param name="destination">The destination screen.</param>
	public void Begin(Screen destination)
	{
		this.Destination = destination;
		this.BeginStage(Stage.ShowTitleButtons, "stable, usable title buttons", this.Timeouts.TitleButtons);
	}

	/// <summary>Clear the active transition.</summary>
	public void Reset()
	{
		// Destination returns to Title so a stale destination never carries into the next Begin.
		this.Destination = Screen.Title;
		this.CurrentStage = Stage.None;
		this.ExpectedState = "";
		this.StageStartedAt = 0;
		this.StageTimeout = TimeSpan.Zero;
		this.ActionRequested = false;
	}

	/// <summary>Abort the transition in response to an unrecoverable game-state condition.</summary>
	/// <param name="reason">The reason to report to the player.</param>
	public TransitionDecision Abort(string reason)
	{
		return this.Fail(reason);
	}

	/// <summary>Evaluate the current transition.</summary>
	/// <param name="observation">The current externally observed game state.</param>
	public TransitionDecision Advance(TransitionObservation observation)
	{
		if (!this.IsActive)
			return TransitionDecision.None;

		// This check runs for every stage, so losing the title menu always falls back, whatever
		// the stage.
		if (!observation.ControlledTitleVisible)
			return this.Fail("the title menu was closed or replaced");

		return this.CurrentStage switch
		{
			Stage.ShowTitleButtons => this.AdvanceTitleButtons(observation),
			Stage.OpenLoadMenu => this.AdvanceLoadMenu(observation),
			Stage.WaitForCoopConnection => this.AdvanceCoopConnection(observation),
			Stage.OpenCoopMenu => this.AdvanceCoopMenu(observation),
			Stage.SelectHostTab => this.AdvanceHostTab(observation),
			_ => this.Fail($"unrecognized transition stage {this.CurrentStage}")
		};
	}


	/*********
	** Private methods
	*********/
	/// <summary>Advance the stage that waits for stable, usable title buttons.</summary>
	/// <param name="observation">The current game state.</param>
	private TransitionDecision AdvanceTitleButtons(TransitionObservation observation)
	{
		// The first call in this stage only requests the action. Conditions are checked on later
		// calls, once the game has had a frame to react.
		if (!this.ActionRequested)
		{
			this.ActionRequested = true;
			return this.Decide(TransitionAction.ShowTitleButtons);
		}

		// The title buttons stage expects no submenu at all. Any submenu, even the target one,
		// counts as a failure here.
		if (observation.SubMenu != VisibleSubMenu.None)
			return this.Fail($"an unexpected {observation.SubMenuTypeName} submenu appeared");

		if (!observation.TitleButtonsReady)
			return this.WaitOrTimeout();

		switch (this.Destination)
		{
			case Screen.Title:
				return this.Complete();

			case Screen.Load:
				// BeginStage clears ActionRequested, so the next Advance requests the load action.
				// This call returns no action.
				this.BeginStage(Stage.OpenLoadMenu, "a load-game menu", this.Timeouts.MenuCreation);
				return TransitionDecision.None;

			case Screen.JoinCoop:
			case Screen.HostCoop:
				// Both co-op destinations share the connection and menu stages. They only diverge
				// once the co-op menu is visible.
				this.BeginStage(Stage.WaitForCoopConnection, "the multiplayer SDK connection to finish", this.Timeouts.SdkConnection);
				return TransitionDecision.None;

			default:
				return this.Fail($"the configured destination {this.Destination} is not recognized");
		}
	}

	/// <summary>Advance the load-menu stage.</summary>
	/// <param name="observation">The current game state.</param>
	private TransitionDecision AdvanceLoadMenu(TransitionObservation observation)
	{
		if (!this.ActionRequested)
		{
			// The action is only requested over a bare title, so a submenu that appeared earlier
			// is not mistaken for its result.
			if (observation.SubMenu != VisibleSubMenu.None)
				return this.Fail($"an unexpected {observation.SubMenuTypeName} submenu appeared before the load action");

			this.ActionRequested = true;
			return this.Decide(TransitionAction.OpenLoadMenu);
		}

		// None means the menu has not been created yet and keeps waiting until the timeout. Any
		// other submenu is treated as wrong.
		return observation.SubMenu switch
		{
			VisibleSubMenu.Load => this.Complete(),
			VisibleSubMenu.None => this.WaitOrTimeout(),
			_ => this.Fail($"the load action opened an unexpected {observation.SubMenuTypeName} submenu")
		};
	}

	/// <summary>Wait for a usable multiplayer SDK connection.</summary>
	/// <param name="observation">The current game state.</param>
	private TransitionDecision AdvanceCoopConnection(TransitionObservation observation)
	{
		if (observation.SubMenu != VisibleSubMenu.None)
			return this.Fail($"an unexpected {observation.SubMenuTypeName} submenu appeared while waiting for multiplayer");

		switch (observation.SdkConnection)
		{
			case SdkConnectionState.Ready:
				this.BeginStage(Stage.OpenCoopMenu, "a co-op menu", this.Timeouts.MenuCreation);
				return TransitionDecision.None;

			case SdkConnectionState.Waiting:
				return this.WaitOrTimeout();

			case SdkConnectionState.Unavailable:
				return this.Fail("the multiplayer SDK is unavailable");

			default:
				// Any state other than the three named ones falls back instead of waiting.
				return this.Fail("the multiplayer SDK state could not be inspected");
		}
	}

	/// <summary>Advance the co-op-menu stage.</summary>
	/// <param name="observation">The current game state.</param>
	private TransitionDecision AdvanceCoopMenu(TransitionObservation observation)
	{
		if (!this.ActionRequested)
		{
			if (observation.SubMenu != VisibleSubMenu.None)
				return this.Fail($"an unexpected {observation.SubMenuTypeName} submenu appeared before the co-op action");

			this.ActionRequested = true;
			return this.Decide(TransitionAction.OpenCoopMenu);
		}

		switch (observation.SubMenu)
		{
			case VisibleSubMenu.None:
				return this.WaitOrTimeout();

			case VisibleSubMenu.Coop:
				// Join is satisfied by the co-op menu alone. Host still needs its tab selected.
				if (this.Destination == Screen.JoinCoop)
					return this.Complete();

				this.BeginStage(Stage.SelectHostTab, "an initialized co-op Host tab", this.Timeouts.CoopSetup);
				return TransitionDecision.None;

			default:
				return this.Fail($"the co-op action opened an unexpected {observation.SubMenuTypeName} submenu");
		}
	}

	/// <summary>Advance the co-op Host-tab stage.</summary>
	/// <param name="observation">The current game state.</param>
	private TransitionDecision AdvanceHostTab(TransitionObservation observation)
	{
		// Both closing and replacing the co-op menu fail, with different reasons for the player.
		if (observation.SubMenu != VisibleSubMenu.Coop)
		{
			return observation.SubMenu == VisibleSubMenu.None
				? this.Fail("the co-op menu was closed before the Host tab was ready")
				: this.Fail($"the co-op menu was replaced by {observation.SubMenuTypeName}");
		}

		// Selection is checked before readiness, so a Host tab that is already selected completes
		// without requesting the action.
		if (observation.CoopHostTabSelected)
			return this.Complete();

		if (!observation.CoopHostTabReady)
			return this.WaitOrTimeout();

		if (!this.ActionRequested)
		{
			this.ActionRequested = true;
			return this.Decide(TransitionAction.SelectHostTab);
		}

		// After the select action, keep waiting until the tab reports selected or the stage times
		// out. The action is never requested twice.
		return this.WaitOrTimeout();
	}

	/// <summary>Begin a transition stage.</summary>
	/// <param name="stage">The stage.</param>
	/// <param name="expectedState">A human-readable description of the expected game state.</param>
	/// <param name="timeout">The stage timeout.</param>
	private void BeginStage(Stage stage, string expectedState, TimeSpan timeout)
	{
		// A zero or negative timeout throws instead of failing on the first wait. This means Begin
		// can throw if TitleButtons is not positive.
		if (timeout <= TimeSpan.Zero)
			throw new ArgumentOutOfRangeException(nameof(timeout), "Transition timeouts must be positive.");

		this.CurrentStage = stage;
		this.ExpectedState = expectedState;
		this.StageStartedAt = this.GetTimestamp();
		this.StageTimeout = timeout;
		this.ActionRequested = false;
	}

	/// <summary>Wait for the expected state or fail after the stage timeout expires.</summary>
	private TransitionDecision WaitOrTimeout()
	{
		// Ticks are converted to seconds so any timestamp frequency works. For example, 1,500,000
		// ticks at 1,000,000 per second is 1.5 seconds, which is still waiting under a 2-second
		// timeout.
		double elapsedSeconds = (double)(this.GetTimestamp() - this.StageStartedAt) / this.TimestampFrequency;
		if (elapsedSeconds < this.StageTimeout.TotalSeconds)
			return TransitionDecision.None;

		return this.Fail($"the {this.StageTimeout.TotalSeconds:0.#}-second timeout expired");
	}

	/// <summary>Create a decision for the current stage.</summary>
	/// <param name="action">The action to perform.</param>
	private TransitionDecision Decide(TransitionAction action)
	{
		return new TransitionDecision(action, this.CurrentStage, this.ExpectedState, null);
	}

	/// <summary>Complete the active transition.</summary>
	private TransitionDecision Complete()
	{
		// The decision is built before Reset because Reset clears CurrentStage and ExpectedState,
		// which the decision must still report.
		TransitionDecision decision = this.Decide(TransitionAction.Complete);
		this.Reset();
		return decision;
	}

	/// <summary>Stop the transition and request a title fallback.</summary>
	/// <param name="reason">The fallback reason.</param>
	private TransitionDecision Fail(string reason)
	{
		// As in Complete, the decision captures the failing stage and expected state before Reset
		// clears them. The transition always ends here, whatever the reason.
		TransitionDecision decision = new(TransitionAction.FallbackToTitle, this.CurrentStage, this.ExpectedState, reason);
		this.Reset();
		return decision;
	}
}
