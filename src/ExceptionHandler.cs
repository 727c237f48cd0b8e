using System;
using UnityEngine;

/// <summary>
/// Reports every error that Debug.LogError or an exception logs, and every unhandled exception,
/// through OnError, from Init until Disable.
/// </summary>
public static class ExceptionHandler
{
	public static event Action OnError;

	/// <summary>
	/// Starts watching afresh: subscribers from an earlier scene are dropped.
	/// </summary>
	public static void Init()
	{
		Disable();
		OnError = null;
		Application.logMessageReceived += OnLogMessageReceived;
		AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
	}

	public static void Disable()
	{
		Application.logMessageReceived -= OnLogMessageReceived;
		AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
	}

	private static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception)
			RaiseError();
	}

	private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
	{
		RaiseError();
	}

	private static void RaiseError()
	{
		if (OnError != null)
			OnError();
	}
}
