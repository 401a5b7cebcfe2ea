// Shared base of the tests: a fresh engine for each test, and the errors the game logged during it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Example;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares the static engine and the static Unity log event, so test parallelization is
/// switched off for the whole assembly.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> errors = new List<string>();

	protected GameTest()
	{
		// Reset comes first so that nothing logged by an earlier test reaches this test's list.
		Engine.Reset();
		Application.logMessageReceived += OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		// Only errors and exceptions are kept, and each test ends by asserting that none were
		// logged.
		if (type == LogType.Exception || type == LogType.Error) errors.Add(condition + "\n" + stackTrace);
	}

	public void Dispose()
	{
		// Unsubscribing keeps later tests from writing into this finished test's list.
		Application.logMessageReceived -= OnLog;
	}

	protected static Vector2 ScreenOf(Component c) => SceneBuilder.ScreenOf(c.transform);
}
