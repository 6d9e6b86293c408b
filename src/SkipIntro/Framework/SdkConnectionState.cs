namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>The state of the multiplayer SDK connection.</summary>
internal enum SdkConnectionState
{
	/// <summary>The SDK state could not be inspected.</summary>
	Unknown,

	/// <summary>The connection has not finished yet.</summary>
	Waiting,

	/// <summary>The connection finished with networking available.</summary>
	Ready,

	/// <summary>The connection finished without networking.</summary>
	Unavailable
}
