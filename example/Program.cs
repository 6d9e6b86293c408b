// Does the host's part: loads the mod, shows the title screen, raises game ticks for a second, then prints the screen left.
using System.Reflection;
using StardewModdingAPI;
using StardewValley;
using StardewValley.Menus;

Type modType = Assembly.Load("SkipIntro").GetTypes().Single(p => p.IsSubclassOf(typeof(Mod)));
Mod mod = (Mod)Activator.CreateInstance(modType)!;
mod.Monitor = new ConsoleMonitor();
ModHelper helper = new(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
mod.Entry(helper);

StardewValley.Program.sdk = new SDKHelper { ConnectionFinished = true, Networking = new object() };
Game1.activeClickableMenu = new TitleMenu();
for (int tick = 0; tick < 60; tick++)
{
	helper.Events.GameLoop.RaiseUpdateTicked();
	Thread.Sleep(1000 / 60);
}

Console.WriteLine($"active menu: {Game1.activeClickableMenu?.GetType().Name}; submenu: {TitleMenu.subMenu?.GetType().Name ?? "none"}; co-op tab: {(TitleMenu.subMenu as CoopMenu)?.currentTab.ToString() ?? "none"}");
