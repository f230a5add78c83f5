/*
 * Reports game sessions to Unity Analytics. Start begins the SDK and sends a StartGame event with
 * the local date and time, and EndGame sends the time elapsed since the last StartGame call as a
 * GameDuration event. On quit, OnApplicationQuit sends GameDuration and sets a flag so OnDisable
 * does not send it again; disabling the component without quitting sends it from OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;
using System;

public class AnalyticsManager : MonoBehaviour
{

	//----------------------------------------------------

	public static AnalyticsManager Instance;
	
	//--------------

	float _startGameTime;

	//--------------------------------------------------

	void OnEnable()
	{
		Instance = this;
	}

	//--------------------------------------------------

	void Start()
	{
		UnityAnalytics.StartSDK("YOUR_ANALYTICS_PROJECT_ID");
		StartGame();
	}

	//--------------------------------------------------

	public void Analytics(string eventName, string key, object value)
	{
		UnityAnalytics.CustomEvent(eventName, ComputeValues(key, value));
	}

	//--------------------------------------------------

	public void Analytics(string eventName, IDictionary<string, object> eventData)
	{
		UnityAnalytics.CustomEvent(eventName, eventData);
	}

	//--------------------------------------------------

	public void StartGame()
	{
		// Time.time counts seconds since startup, so calling StartGame again resets the base for
		// the duration.
		_startGameTime = Time.time;
        Dictionary<string, object> data = new Dictionary<string, object>();

        data.Add("Year", DateTime.Now.Year );
        data.Add("Month", DateTime.Now.Month );
        data.Add("Day", DateTime.Now.Day );
        data.Add("Hour", DateTime.Now.Hour );
        data.Add("Minute", DateTime.Now.Minute );
        data.Add("DayOfWeek", DateTime.Now.DayOfWeek.ToString() );
        
        Analytics("StartGame", data);
	}

	//--------------------------------------------------
	
	public void EndGame()
	{
		// Fractional seconds are truncated: 5430.7 seconds gives 1 hour 30 minutes 30 seconds, so
		// Days 0, Hours 1, Minutes 30 and TotalHours about 1.508.
		TimeSpan ts = new TimeSpan(0, 0, (int)(Time.time - _startGameTime));

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Days", ts.Days);
		data.Add("Hours", ts.Hours);
		data.Add("Minutes", ts.Minutes);
		data.Add("TotalHours", ts.TotalHours);

		Analytics("GameDuration", data);
	}

	//--------------------------------------------------

	bool _isQuitting;

	void OnDisable()
	{
		// On a quit OnApplicationQuit has sent GameDuration already.
		if (!_isQuitting)
		{
			EndGame();
		}
	}

	//--------------------------------------------------

	void OnApplicationQuit()
	{
		// Set before EndGame so the OnDisable that follows the quit skips a second report.
		_isQuitting = true;
		EndGame();
	}

	//--------------------------------------------------

	Dictionary<string, object> ComputeValues(string key, object value)
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		values.Add(key, value);

		return values;
	}
}
