/*
 * Holds shared game constants and mutable static state: the grid step of 0.16 world units per
 * cell, movement speeds, the selected RestartVer, and game-over and restart counters.
 */
using System;
using UnityEngine;

public static class Global
{
	public const float Step = 0.16f;

	public const float StepPlayerSpeed = 2f;

	public const float StepHookSpeed = 2.5f;

	public const int Frame = 10;

	public const float GAMESPEED_ORIGINAL = 1f;

	public const float GAMESPEED_FAST = 0.15f;

	public const float ANIMATIONSPEED_ORIGINAL = 1f;

	public const float ANIMATIONSPEED_FAST = 4.5f;

	public static RestartVer Ver;

	public static int CurrGameOver = 0;

	public static int CurrRestart = 0;

	public static int MaxGameOver = 3;

	public static int MaxRestart = 3;

	/// <summary>
	/// Runs the action only on frames whose count is a multiple of Frame, so one frame in ten.
	/// </summary>
	public static void FreezeMove(Action function)
	{
		if (Time.frameCount % Frame == 0)
		{
			function();
		}
	}
}
