using System;

// A play session as SessionHandler keeps it.
[Serializable]
public class SessionData
{
	public string sessionStartTime;
}
