// A plain stand-in for the game's mod loader API, with only the members that the mod and its host call.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using StardewModdingAPI.Events;

namespace StardewModdingAPI
{
	/// <summary>A log level.</summary>
	public enum LogLevel { Info, Warn }

	/// <summary>Writes to the mod's log.</summary>
	public interface IMonitor
	{
		/// <summary>Log a message.</summary>
		void Log(string message, LogLevel level);
	}

	/// <summary>A log written to the console.</summary>
	public class ConsoleMonitor : IMonitor
	{
		/// <inheritdoc />
		public void Log(string message, LogLevel level) => Console.WriteLine($"[{level}] {message}");
	}

	/// <summary>The helpers that the loader hands to a mod.</summary>
	public interface IModHelper
	{
		/// <summary>The game events.</summary>
		ModEvents Events { get; }

		/// <summary>Read config.json from the mod's folder, or the defaults when there is none.</summary>
		T ReadConfig<T>() where T : class, new();
	}

	/// <summary>The helper for a mod in a folder.</summary>
	public class ModHelper(string directoryPath) : IModHelper
	{
		/// <inheritdoc />
		public ModEvents Events { get; } = new();

		/// <inheritdoc />
		public T ReadConfig<T>() where T : class, new()
		{
			string path = Path.Combine(directoryPath, "config.json");
			return File.Exists(path)
				? JsonSerializer.Deserialize<T>(File.ReadAllText(path), new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } }) ?? new T()
				: new T();
		}
	}

	/// <summary>A mod's entry class.</summary>
	public abstract class Mod
	{
		/// <summary>The mod's log.</summary>
		public IMonitor Monitor { get; set; } = null!;

		/// <summary>Start the mod.</summary>
		public abstract void Entry(IModHelper helper);
	}
}

namespace StardewModdingAPI.Events
{
	/// <summary>The game events.</summary>
	public class ModEvents
	{
		/// <summary>The game loop events.</summary>
		public GameLoopEvents GameLoop { get; } = new();
	}

	/// <summary>The game loop events.</summary>
	public class GameLoopEvents
	{
		/// <summary>Raised after the game state is updated.</summary>
		public event EventHandler<UpdateTickedEventArgs>? UpdateTicked;

		/// <summary>Raise <see cref="UpdateTicked"/>, as the host does on each game tick.</summary>
		public void RaiseUpdateTicked() => this.UpdateTicked?.Invoke(this, new UpdateTickedEventArgs());
	}

	/// <summary>The arguments of <see cref="GameLoopEvents.UpdateTicked"/>.</summary>
	public class UpdateTickedEventArgs : EventArgs { }
}
