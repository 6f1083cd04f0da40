/*
 * Records usage statistics in PlayerPrefs: first launch time, session count, total focused time
 * and a rated flag, plus an in-memory count of games started this run. Focus gain starts a
 * session, adding one to the count and resetting the timer. Focus loss adds the elapsed seconds to
 * the stored total, and the getters read these values back.
 */
using System;
using System.Globalization;
using UnityEngine;

public class UserIntel : WPN_Singletone<UserIntel>
{
	const string Key_FirstSessionDateTime = "FirstSessionDateTime";
	const string Key_NumberOfSessions = "NumberOfSessions";
	const string Key_TotalTimeSpent = "TotalTimeSpent";
	const string Key_AlreadyRated = "AlreadyRated";
	const string FMT = "O";

	public static UserIntel Instance;

	// For handling the sessions
	float m_SessionStartTime;

	public float CurrentSessionDuration
	{
		get
		{
			// Seconds since the last focus gain, measured on Time.time.
			return Time.time - m_SessionStartTime;
		}
	}

	int m_GameSinceSessionStart;

	public int GamesPlayedSinceSessionStart
	{
		get
		{
			return m_GameSinceSessionStart;
		}
	}

	public DateTime FirstSessionDateTime
	{
		get
		{
			string format = "O";
			// A missing key falls back to now, and an unparsable value also yields now; "O" is the
			// round-trip format RegisterFirstSessionTime writes.
			string fromPrefs = PlayerPrefs.GetString(Key_FirstSessionDateTime, DateTime.Now.ToString(format));
			DateTime result;
			if(DateTime.TryParseExact(fromPrefs, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
			{
				return result;
			}
			return DateTime.Now;
		}
	}
	
	public bool AlreadyRated
	{
		get
		{
			// Only a stored 1 counts as rated.
			int rated = PlayerPrefs.GetInt(Key_AlreadyRated, 0);
			if(rated == 1)
			{
				return true;
			}
			return false;
		}
	}

	public void PlayerRatedGame()
	{
		PlayerPrefs.SetInt(Key_AlreadyRated, 1);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Debug.Log("First session was : " + FirstSessionDateTime);
			Debug.Log("Number of sessions : " + SessionCount);
			Debug.Log("Total time spent : " + TotalTimeSpent);
			Debug.Log("Games played since session start : " + GamesPlayedSinceSessionStart);
		}
	}

	public int SessionCount
	{
		get
		{
			if(PlayerPrefs.HasKey(Key_NumberOfSessions))
			{
				int result = PlayerPrefs.GetInt(Key_NumberOfSessions, 0);
				return result;
			}
			return 0;
		}
	}

	public int DaysSinceFirstLaunch
	{
		get
		{
			// .Days drops partial days, so 1 day 23 hours gives 1.
			int result = (DateTime.Now - FirstSessionDateTime).Days;
			return result;
		}
	}

	public float TotalTimeSpent
	{
		get
		{
			float result = PlayerPrefs.GetFloat(Key_TotalTimeSpent, 0);
			return result;
		}
	}

	void Awake()
	{
		// The first instance wins and later ones destroy their GameObject; DontDestroyOnLoad is
		// applied in Start, after this check.
		if(Instance == null)
		{
			Instance = this;
		}
		else
		{
			Debug.LogWarning("[UserIntel] Another instance of Singleton already exists. Destroying this.");
			Destroy(this.gameObject);
			Destroy(this);
		}
	}

	void Start()
	{
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(this.gameObject);
		RegisterFirstSessionTime();
	}

	void OnApplicationFocus(bool focus)
	{
		// Focus gained at Time.time 10 and lost at 70 counts one session and adds 60 seconds to
		// the stored total.
		if(focus) 
		{
			StartSession();
		}
		else 
		{
			EndSession();
		}
	}

	void RegisterFirstSessionTime()
	{
		if(PlayerPrefs.HasKey(Key_FirstSessionDateTime))
		{
			Debug.Log("[UserIntel] User is a returning user.");
			// It is a returning user
			// Don't do anything here
		}
		else
		{
			string format = "O";
			string data = DateTime.Now.ToString(format);
			PlayerPrefs.SetString(Key_FirstSessionDateTime, data);
		}
	}

	void RegisterSession()
	{
		// A read-modify-write on the stored count, so a missing key becomes 1.
		PlayerPrefs.SetInt(Key_NumberOfSessions, SessionCount + 1);
	}

	void StartSession()
	{
		m_SessionStartTime = Time.time;
		RegisterSession();
	}

	void EndSession()
	{
		float sessionElapsedTime = Time.time - m_SessionStartTime;
		float totalSessionTime = TotalTimeSpent;

		PlayerPrefs.SetFloat(Key_TotalTimeSpent, totalSessionTime + sessionElapsedTime);
	}

	public float AverageSessionTime
	{
		get
		{
			float totalT = TotalTimeSpent;
			float countT = SessionCount;
			// With SessionCount 0, the float division gives NaN or infinity instead of throwing.
			float result = totalT / countT;
			return result;
		}
	}

	public void StartGameplay()
	{
		// This counter lives only in memory and StartSession does not reset it, so it counts games
		// since this instance started.
		m_GameSinceSessionStart++;
	}
}
