/*
 * Wraps Unity's Debug logging with a fixed "Garbenor->  " prefix, choosing Log, LogError or
 * LogWarning by kLogTypeLog.
 */
using UnityEngine;

public class GarbenorDebug 
{
	public enum kLogTypeLog
	{
		LOG = 0,
		LOGERROR = 1,
		LOGWARNING = 2,
	};

	public static void Log(string message)
	{
		Debug.Log("Garbenor->  " + message);
	}
	
	/// <summary>
	/// A value outside the three enum members logs nothing.
	/// </summary>
	public static void Log(kLogTypeLog type, string message)
	{
		if(type == kLogTypeLog.LOG)
		{
			Debug.Log("Garbenor->  " + message);
		}
		if(type == kLogTypeLog.LOGERROR)
		{
			Debug.LogError("Garbenor->  " + message);
		}
		if(type == kLogTypeLog.LOGWARNING)
		{
			Debug.LogWarning("Garbenor->  " + message);
		}
	}
}
