/*
 * Holds the fixed settings for one map location: background, castle indices, star threshold,
 * mission text, unit types and starting gold. It also saves two per-location flags through
 * PlayerPrefsX. Both flag keys are built from the unique prefs name, so two locations that share a
 * name also share their completion and logging state. IsCompleted reads and writes one key, and
 * OnLogLevelComplete checks and sets the other, so its analytics event fires at most once per name
 * across sessions.
 */
using UnityEngine;

public class LocationInfo
{
    int _backgroundIndex;
    int _playerCastleIndex;
    int _opponentCastleIndex;

    int _starsToUnlock;
    /// <summary>
    /// Key stem for every saved flag. Completion appends COMPLETE after it and logging puts
    /// LOG_COMPLETE before it, so a name of "Loc1" gives the keys "Loc1COMPLETE" and
    /// "LOG_COMPLETELoc1" and the two never collide.
    /// </summary>
    string _uniquePrefsName;
    const string COMPLETE = "COMPLETE";
    const string LOCKED = "LOCKED";
    const string LOG_COMPLETE = "LOG_COMPLETE";
    string _missionText;
    int _playerAvailableUnitTypes;
    int _playerStartGold;
    bool _showUnitActionsDarkBackground;
    int _opponentStartGold;



    /// <summary>
    /// Short form for locations without their own opponent gold; it sets opponent start gold to
    /// 100, the same as passing 100 to the longer overload.
    /// </summary>
    public LocationInfo(string prefsUniqueName, int backgroundIndex, int playerCastleIndex, int opponentCastleIndex, int starsToUnlock,
        string missionText, int playerAvailableUnitTypes, int playerStartGold, bool showUnitActionsDarkBackground)
    {
        _backgroundIndex = backgroundIndex;
        _playerCastleIndex = playerCastleIndex;
        _opponentCastleIndex = opponentCastleIndex;
        _starsToUnlock = starsToUnlock;
        _uniquePrefsName = prefsUniqueName;
        _missionText = missionText;
        _playerAvailableUnitTypes = playerAvailableUnitTypes;
        _playerStartGold = playerStartGold;
        _showUnitActionsDarkBackground = showUnitActionsDarkBackground;
        _opponentStartGold = 100;
    }



    public LocationInfo(string prefsUniqueName, int backgroundIndex, int playerCastleIndex, int opponentCastleIndex, int starsToUnlock,
        string missionText, int playerAvailableUnitTypes, int playerStartGold, bool showUnitActionsDarkBackground, int opponentStartGold)
    {
        _backgroundIndex = backgroundIndex;
        _playerCastleIndex = playerCastleIndex;
        _opponentCastleIndex = opponentCastleIndex;
        _starsToUnlock = starsToUnlock;
        _uniquePrefsName = prefsUniqueName;
        _missionText = missionText;
        _playerAvailableUnitTypes = playerAvailableUnitTypes;
        _playerStartGold = playerStartGold;
        _showUnitActionsDarkBackground = showUnitActionsDarkBackground;
        _opponentStartGold = opponentStartGold;
    }

    public void OnLogLevelComplete()
    {
        // The saved flag defaults to false, so the first call sends the event and marks it; later
        // calls, even in later sessions, do nothing.
        if (!PlayerPrefsX.GetBool(LOG_COMPLETE + _uniquePrefsName, false))
        {
            AnalyticsIntegration.LogEvent("Completed " + _uniquePrefsName);
            PlayerPrefsX.SetBool(LOG_COMPLETE + _uniquePrefsName, true);
        }

    }

    #region Access

    public int PlayerStartGold
    {
        get
        {
            return _playerStartGold; ;
        }
    }
    public int OpponentStartGold
    {
        get
        {
            return _opponentStartGold; ;
        }
    }

    public int PlayerAvailableUnitTypes
    {
        get
        {
            return _playerAvailableUnitTypes;
        }
    }
    public int StarsToUnlock
    {
        get
        {
            return _starsToUnlock;
        }
    }

    public int BackgroundIndex
    {
        get
        {
            return _backgroundIndex;
        }
    }
    public int PlayerCastleIndex
    {
        get
        {
            return _playerCastleIndex;
        }
    }
    public int OpponentCastleIndex
    {
        get
        {
            return _opponentCastleIndex;
        }
    }
    public string MissionText
    {
        get
        {
            return _missionText;
        }
    }
    public bool ShowUnitActionsDarkBackground
    {
        get
        {
            return _showUnitActionsDarkBackground;
        }
    }

    /// <summary>
    /// The getter returns false for a location whose key was never written, and setting false
    /// clears completion for this name.
    /// </summary>
    public bool IsCompleted
    {
        get
        {
            return PlayerPrefsX.GetBool(_uniquePrefsName + COMPLETE, false);
        }
        set
        {
            PlayerPrefsX.SetBool(_uniquePrefsName + COMPLETE, value);
        }
    }

    #endregion
}
