/*
 * Log, Error and ShowTime have empty bodies, so every text overload ends in a call that writes
 * nothing. Exception still reports the exception to App Center through Crashes.TrackError.
 */
using GalsaVo.Model;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Polly;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalsaVo.Util
{
	public static class Logs
	{
		public static void Log(string text)
		{
		}

		public static void Error(string text)
		{
		}

		public static void ShowTime(string text)
		{
		}

		public static void Exception(Exception ex)
		{
			string message = ex.Message;
			string stackTrace = ex.StackTrace;
			Logs.Error($@"{ex.Message}: Message: {message}, StackTrace: {stackTrace}");
			Crashes.TrackError(ex);
		}

		public static void Log(string text, object objectToPrint)
		{
			// The object is serialized to JSON on every call before being passed to Log(string).
			Log($"{text}: {JsonConvert.SerializeObject(objectToPrint)}");
		}

		public static void Log(string[] items)
		{
			// Null or empty arrays log nothing.
			if (items != null && items.Count() > 0)
			{
				items.ToList().ForEach(s => Log(s));
			}
		}

		public static void Log(IDictionary<string, string> parameters)
		{
			if (parameters != null)
			{
				parameters.ToList().ForEach(s => Log($"  {s.Key}: {s.Value}"));
			}
		}
	}
}
