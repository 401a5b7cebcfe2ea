// Shared base of the tests: a fresh engine for each test, and the errors the game logged during it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Example;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> errors = new List<string>();

	protected GameTest()
	{
		Engine.Reset();
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception || type == LogType.Error) errors.Add(condition + "\n" + stackTrace);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
	}

	// The persistent objects and the small room, loaded as the game loads them, in Playing state.
	protected (Persistent p, Room room) PlayingRoom()
	{
		Persistent p = null;
		Room room = null;
		Engine.Build(() => p = SceneBuilder.BuildPersistent());
		Engine.Build(() => room = SceneBuilder.BuildRoom());
		Engine.Step();
		p.gameManager.SetGameState(GameState.Playing);
		Engine.Run(0.5f);
		return (p, room);
	}

	protected static Vector2 ScreenOf(Component c) => SceneBuilder.ScreenOf(c.transform);
}
