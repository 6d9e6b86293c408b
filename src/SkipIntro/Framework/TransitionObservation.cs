namespace Pathoschild.Stardew.SkipIntro.Framework;

/// <summary>The game state observed for a transition evaluation.</summary>
/// <param name="ControlledTitleVisible">Whether the title menu being transitioned is still the active menu.</param>
/// <param name="TitleButtonsReady">Whether the title buttons are stable and usable.</param>
/// <param name="SubMenu">The submenu shown by the title menu.</param>
/// <param name="SubMenuTypeName">The type name of the submenu shown, if any.</param>
/// <param name="SdkConnection">The state of the multiplayer SDK connection.</param>
/// <param name="CoopHostTabReady">Whether the co-op menu's Host tab can be selected.</param>
/// <param name="CoopHostTabSelected">Whether the co-op menu's Host tab is selected.</param>
internal readonly record struct TransitionObservation(bool ControlledTitleVisible, bool TitleButtonsReady, VisibleSubMenu SubMenu, string SubMenuTypeName, SdkConnectionState SdkConnection, bool CoopHostTabReady, bool CoopHostTabSelected);
