// Test helpers: a game run through the player's own command processor, and the server stand-in on a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game
{
	public readonly List<string> Lines = new List<string>();
	public readonly CommandProcessor Player;
	public readonly string Prefs;

	/// <summary>A new start of the player on its own prefs file (a fresh one unless given), the game's statics as new.</summary>
	public Game(string prefs = null, params string[] args)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "cd-prefs-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("PLAYER_PREFS", Prefs);
		foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => t.TypeInitializer != null && !t.IsGenericTypeDefinition))
			type.TypeInitializer.Invoke(null, null);
		Player = new CommandProcessor(Lines.Add);
		Player.Start(args);
	}

	/// <summary>Runs commands; returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int from = Lines.Count;
		foreach (var c in commands) Player.Execute(c);
		return string.Join("\n", Lines.Skip(from));
	}

	/// <summary>From the start to the title, as a new user gets there.</summary>
	public Game ToTitle()
	{
		Run("wait 5.5", "click Play Demo", "wait 1");
		Assert.Equal("_Title", Engine.LoadedLevel);
		return this;
	}

	public string Show() { return Run("show"); }
	public GUIControl Control(string text) { return GUI.Controls.FirstOrDefault(c => c.Text == text || c.Style == text || c.Tooltip == text); }
}

public sealed class Server : IDisposable
{
	readonly GameServer server;
	public readonly string Url;

	public Server(string version = null)
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		server = new GameServer(port, version);
		server.Start();
		Url = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("GAME_SERVER", Url);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		server.Stop();
	}
}
