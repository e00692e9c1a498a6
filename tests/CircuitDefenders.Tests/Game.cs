// Test helpers: a game run through the player's own command processor, and the server stand-in on a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
		ResetStatics();
		Player = new CommandProcessor(Lines.Add);
		Player.Start(args);
	}

	static Dictionary<FieldInfo, object> pristine;

	/// <summary>The game's statics as at its first start: plain values restored, collections new and empty.</summary>
	static void ResetStatics()
	{
		var types = typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition).ToList();
		var fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
		if (pristine == null) pristine = fields.ToDictionary(f => f, f => f.GetValue(null));
		foreach (var f in fields)
		{
			object v = pristine[f];
			if (v == null || v is string || v.GetType().IsValueType) f.SetValue(null, v);
			else if (v is System.Collections.ICollection) f.SetValue(null, Activator.CreateInstance(v.GetType()));
		}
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
	public GUIControl Control(string text) { return GUI.Controls.FirstOrDefault(c => c.Kind == text || c.Text == text || c.Style == text || c.Tooltip == text); }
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

	/// <summary>A server on this machine that answers the next request with an empty page; GAME_SERVER points at it.</summary>
	public static HttpListener Blank()
	{
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		var blank = new HttpListener();
		blank.Prefixes.Add(url + "/");
		blank.Start();
		blank.BeginGetContext(r => blank.EndGetContext(r).Response.Close(), null);
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
		return blank;
	}
}
