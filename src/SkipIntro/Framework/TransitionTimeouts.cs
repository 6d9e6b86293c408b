using System;

namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>The stage timeout durations.</summary>
/// <param name="TitleButtons">The time to wait for stable, usable title buttons.</param>
/// <param name="MenuCreation">The time to wait for a requested menu to appear.</param>
/// <param name="SdkConnection">The time to wait for the multiplayer SDK connection.</param>
/// <param name="CoopSetup">The time to wait for the co-op Host tab.</param>
internal readonly record struct TransitionTimeouts(TimeSpan TitleButtons, TimeSpan MenuCreation, TimeSpan SdkConnection, TimeSpan CoopSetup);
