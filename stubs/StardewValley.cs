// A plain stand-in for the game, with only the members that the mod and its host call.
using StardewValley.Menus;

namespace StardewValley
{
	/// <summary>The game's global state.</summary>
	public static class Game1
	{
		/// <summary>The menu shown, if any.</summary>
		public static IClickableMenu? activeClickableMenu;
	}

	/// <summary>The game's start-up state.</summary>
	public static class Program
	{
		/// <summary>The multiplayer SDK, if any.</summary>
		public static SDKHelper? sdk;
	}

	/// <summary>The multiplayer SDK.</summary>
	public class SDKHelper
	{
		/// <summary>Whether the SDK connection has finished.</summary>
		public bool ConnectionFinished;

		/// <summary>The SDK's networking, if it has any.</summary>
		public object? Networking;
	}
}

namespace StardewValley.Menus
{
	/// <summary>A menu.</summary>
	public abstract class IClickableMenu { }

	/// <summary>The title menu.</summary>
	public class TitleMenu : IClickableMenu
	{
		/// <summary>The submenu shown over the title, if any.</summary>
		public static IClickableMenu? subMenu;

		/// <summary>Whether the title buttons are in place and usable.</summary>
		public bool titleInPosition;

		/// <summary>Skip the intro animation to the title buttons.</summary>
		public void skipToTitleButtons() => this.titleInPosition = true;
	}

	/// <summary>The load-game menu.</summary>
	public class LoadGameMenu : IClickableMenu { }

	/// <summary>The co-op menu, a kind of load-game menu.</summary>
	public class CoopMenu : LoadGameMenu
	{
		/// <summary>A co-op menu tab.</summary>
		public enum Tab { JOIN_TAB, HOST_TAB }

		/// <summary>The selected tab.</summary>
		public Tab currentTab;

		/// <summary>Whether the Host tab can be selected.</summary>
		public bool hostTabReady = true;

		/// <summary>Select a tab.</summary>
		public void SetTab(Tab tab) => this.currentTab = tab;
	}
}
