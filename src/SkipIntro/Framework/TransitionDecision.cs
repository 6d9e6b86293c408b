namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>What the transition asks of the game after an evaluation.</summary>
/// <param name="Action">The action to perform.</param>
/// <param name="Stage">The stage that the decision was made in.</param>
/// <param name="ExpectedState">A human-readable description of the state expected in that stage.</param>
/// <param name="Reason">The reason for a fallback, else null.</param>
internal sealed record TransitionDecision(TransitionAction Action, Stage Stage, string ExpectedState, string? Reason)
{
	/// <summary>A decision that asks for nothing.</summary>
	public static TransitionDecision None { get; } = new(TransitionAction.None, Stage.None, "", null);
}
