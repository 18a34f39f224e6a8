/*
 * Keeps one persistent GameState that holds session and settings data, reached through the static
 * Instance property, which finds an existing GameState or creates one together with a Store
 * component. Awake registers a token parser with StringFormatter, keeps the object across scene
 * loads and reads themes, audio and speed settings from PlayerPrefs. Start then builds the
 * persistent premium, laser, orientation, time and coin values, binds the power-up counts from
 * GameDB, calls Create on a list of classes and fills the Store. During play, other code records
 * drops, dumps and matches into per-session counters and reads them back for scoring, and each
 * option setter writes its value straight to PlayerPrefs. Update creates the pooled audio sources
 * one per frame and runs deferred scene loads.
 */
using UnityEngine;
using MasterBlaster;
using System;
using System.IO;
using System.Collections.Generic;

//---------------------------------------------------------------------------------
// GameState
//
// Stores data used to maintain the continuum of a game play session
//
//---------------------------------------------------------------------------------

public class GameState : MonoBehaviour
{
	public enum GamePlayMode
	{
		Elimination = 0,
		Freestyle = 1,
		Timed = 2,
		Race = 3
	}
	
	public enum RenderTextureType
	{
		StandardOffscreen = 0,
	}
	
	/// <summary>
	/// Beginner has value 3 even though SetDifficulty gives it the fewest ball types, so these
	/// numeric values do not follow the order of difficulty.
	/// </summary>
	public enum PlayDifficulty
	{
		Easy = 0,
		Medium = 1,
		Hard = 2,
		Beginner = 3
	}
	
	/// <summary>
	/// SetThemeBackground saves the numeric value to PlayerPrefs and Awake casts it back, so
	/// changing these numbers changes what saved preferences mean.
	/// </summary>
	public enum ThemeBackground
	{
		ZenDay = 0,
		ZenNight = 1,
		Beach = 2,
		Jungle = 3,
		Done = 4,
		White = 5,
		Blue = 6,
		Yellow = 7
	}
	
	/// <summary>
	/// As with ThemeBackground, the numeric value is what SetThemeMarble stores and Awake reads
	/// back.
	/// </summary>
	public enum ThemeMarbles
	{
		Standard = 0,
		Mishmash = 1,
		Metalic = 2,
		Granite = 3,
		Symbols = 4,
		Done = 5
	}
	
	/// <summary>
	/// These counters stay null until OnLevelWasLoaded binds them to GameDB, so reading a power-up
	/// property before Start has run would fail.
	/// </summary>
	private DatabaseInt numBombs;
	private DatabaseInt numFire;
	private DatabaseInt numHourglass;
	private DatabaseInt numLightning;
	
	/// <summary>
	/// Created in Start with a default of 500, so Coins cannot be read before then.
	/// </summary>
	private PersistentInt numCoins;
	
	public GameObject notificationPrefab;
	
	// Power-ups
	
	public static int PowerupBombs
	{
		get
		{	
			// In god mode an empty count is reported as 1 while the stored value stays 0. Spending
			// the power-up through the setter then writes back whatever the caller computed from
			// that 1.
			if( Instance.numBombs.Value == 0 && GameDB.Instance.IsGod )
				return 1;				// god mode
			return Instance.numBombs.Value;
		}
		
		set
		{
			Instance.numBombs.Value = value;
			GameDB.Instance.IsDirty = true;		// required now that we access props using a getter
		}
	}
	
	public static int PowerupHourglass
	{
		get
		{	
			// Unlimited time is checked before god mode, so once it is owned the hourglass count
			// always reads 0, whatever is stored.
			if( GameState.IsUnlimitedTime.Value )
				return 0;
			
			if( Instance.numHourglass.Value == 0 && GameDB.Instance.IsGod )
				return 1;			// god mode
			
			return Instance.numHourglass.Value;
		}
		
		set 
		{
			Instance.numHourglass.Value = value;
			GameDB.Instance.IsDirty = true;		// required now that we access props using a getter
		}
	}
	
	// game variables
	
	public int score = 0;
	public float currentTime = 0.0f;
	public PlayDifficulty difficulty = PlayDifficulty.Easy;
	public bool isPrerelease = false;
	
	//----------------------------------------------------------------------------
	
	public static PersistentBool IsPremium
	{
		// Returns the PersistentBool object itself, not its value, and it stays null until Start
		// has created it.
		get
		{	
			return Instance.isPremiumVersion;
		}
	}
	
	/// <summary>
	/// Like IsPremium, this is null until Start runs, and PowerupHourglass reads it on every
	/// access.
	/// </summary>
	public static PersistentBool IsUnlimitedTime
	{
		get
		{	
			return Instance.unlimitedTime;
		}
	}

	//----------------------------------------------------------------------------
	
	
	public static int Coins
	{
		get
		{
			return Instance.numCoins.Value;
		}
		
		// Unlike the power-up setters, this does not mark GameDB dirty, because coins are kept in
		// a PersistentInt and not in a GameDB int.
		set 
		{
			Instance.numCoins.Value = value;
		}
	}
	
	public static int PowerupFire
	{
		get
		{	
			if( Instance.numFire.Value == 0 && GameDB.Instance.IsGod )
				return 1;			// god mode
			
			return Instance.numFire.Value;
		}
		
		set
		{
			Instance.numFire.Value = value;
			GameDB.Instance.IsDirty = true;		// required now that we access props using a getter
		}
	}
	
	public static int PowerupLightning
	{
		get
		{	
			if( Instance.numLightning.Value == 0 && GameDB.Instance.IsGod )
				return 1;			// god mode
			
			return Instance.numLightning.Value;
		}
		
		set
		{
			Instance.numLightning.Value = value;
			GameDB.Instance.IsDirty = true;		// required now that we access props using a getter
		}
	}
	
	public bool MoveCharacterPieces
	{
		get
		{
			return moveGamePieces;
		}
		set 
		{
			moveGamePieces = value;
		}
	}
	
	public bool LockOrientation
	{
		get	
		{ 
			return lockOrientation.Value; 
		}
		// Every platform autorotation flag is set to the opposite of the lock, so when locked the
		// screen stays in its current orientation. Start assigns this property to itself so the
		// saved lock takes effect at launch.
		set
		{
			lockOrientation.Value = value;
			if( value )
			{
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
			}
			else
			{
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
			}
		}
	}
	
	public bool UseLaserPointer
	{
		get	
		{ 
			return useLaserPointer.Value; 
		}
		set
		{
			useLaserPointer.Value = value;
		}
	}
	
	public Timers.Elapsed GameTimer
	{
		get
		{
			// A missing timer is only logged, and null is still returned to the caller.
			if( gameTimer == null )
				Utils.LogError("GameTimer is null");
			
			return gameTimer;
		}
	}
	
	public int FrameNumber
	{
		get
		{
			return frameNumber;
		}
	}
	
	public bool InAppPurchaseAvailable
	{
		get
		{
			// Always reports false, and the setter ignores the value it is given.
			return false;						// we are going to assume it's not available
		}
		set
		{
			// don't really need this
		}
	}
	
	public string FacebookProfileID
	{
		get
		{
			return FacebookID;
		}
		set
		{
			FacebookID = value;
		}
	}
	
	//----------------------------------------------------------------------------
	
	public void NotificationDialog( string titleID, string description, GameObject parent )
	{
		// The dialog is created at the parent's origin, and the prefab must carry a
		// NotificationDialogController, or the next line throws.
		GameObject notify = Utils.InstantiateAsChild( notificationPrefab, Vector3.zero, parent );
		
		NotificationDialogController controller = notify.GetComponent<NotificationDialogController>();
		controller.SetNotification( titleID, description );
	}
	
	public RenderTexture GetRenderTexture( RenderTextureType type )
	{
		switch( type )
		{
		case RenderTextureType.StandardOffscreen:
			// The texture is created once and shared. Its size depends on the screen at the first
			// call and is not changed later if the resolution changes.
			if( StandardOffscreenRT != null )
				return StandardOffscreenRT;
		
			// For example, a 1280x720 screen gets a 1024x1024 texture because its width is over
			// 1024, while 800x600 gets 512x512.
			if( Screen.width > 1024 || Screen.height > 1024 )
				StandardOffscreenRT = new RenderTexture( 1024, 1024, 32, RenderTextureFormat.ARGB32 );
			else
				StandardOffscreenRT = new RenderTexture( 512, 512, 32, RenderTextureFormat.ARGB32 );
			
			StandardOffscreenRT.Create();
			
			return StandardOffscreenRT;
		}
		
		// Reached only for enum values without a case, and StandardOffscreen is currently the only
		// one.
		return null;
	}
	
	//----------------------------------------------------------------------------
	// Accessor Functions
	//----------------------------------------------------------------------------
	
	public bool IsPreRelease()
	{
		return isPrerelease;
	}
	
	//----------------------------------------------------------------------------
	
	public int GetNumBallTypes()
	{
		return numBallTypes;
	}
	
	public void SetNumBallTypes(int num)
	{
		numBallTypes = num;
	}
	
	//----------------------------------------------------------------------------
	
	public static string BrandingPath()
	{
		// The path is lower-cased before searching, so the folder names searched for below are
		// written in lower case.
		string path = Application.dataPath.ToLower();
	
		Utils.Log("The branding path is: " + path);

		// The folder name must appear in the path. Otherwise LastIndexOf returns -1, and Substring
		// rejects that as a length.
		if (Application.platform == RuntimePlatform.OSXPlayer) {
            path = path.Substring(0, path.LastIndexOf("jarofmarbles_data"));
        }

        if (Application.platform == RuntimePlatform.OSXWebPlayer) {
            path = path.Substring(0, path.LastIndexOf("contents"));
		}
		return path;
	}
	
	//----------------------------------------------------------------------------
	
	public PlayDifficulty GetDifficulty()
	{
		return difficulty;
	}
	
	public void SetDifficulty(PlayDifficulty diff)
	{
		difficulty = diff;
		// Sets how many marble types a game uses: Beginner 5, Easy 8, Medium 11 and Hard 15.
		switch (diff)
		{
			case PlayDifficulty.Beginner:
				SetNumBallTypes(5);
				break;
			case PlayDifficulty.Easy:
				SetNumBallTypes(8);
				break;
			case PlayDifficulty.Medium:
				SetNumBallTypes(11);
				break;
			case PlayDifficulty.Hard:
				SetNumBallTypes(15);
				break;
		}
	}
	
	//----------------------------------------------------------------------------
	
	public void ShowReward(string text)
	{
		// With no prefab, or while the game timer is stopped, nothing is shown and timeSinceReward
		// is left unchanged.
		if( !rewardTextPrefab )
			return;
		
		if( GameTimer.IsTimerRunning == false )
			return;
		
		// This stores the game time including any dump penalty, not the raw timer value.
		timeSinceReward = GetCurrentGameTime();		// taunting prevention
			
		GameObject obj = Instantiate(rewardTextPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		if( !obj )
			return;
		
		// The reward prefab is expected to carry a RewardText component.
		RewardText controller = obj.GetComponent(typeof(RewardText)) as RewardText;
		controller.SetText(text);
	}
	
	//----------------------------------------------------------------------------
	
	public GamePlayMode GetPlayMode()
	{
		return playMode;
	}
	
	public void SetPlayMode(GamePlayMode playmode)
	{
		playMode = playmode;
	}
	
	public bool CanChangeLanguages()
	{
		// Every customOptions lookup below falls back to the same default when no options database
		// is assigned.
		if( customOptions != null )
			return customOptions.GetBoolValue("ChangeLanguages", true);
		
		return true;
	}
	
	public bool IsSimulateiOS()
	{
		if( customOptions != null )
			return customOptions.GetBoolValue("SimulateiOS", false);
		
		return false;
	}
	
	public bool ShowPremium()
	{
		if( customOptions != null )
			return customOptions.GetBoolValue("ShowPremium", false);
		
		return false;
	}
	
	public bool SimulateFBLogin()
	{
		if( customOptions != null )
			return customOptions.GetBoolValue("SimulateFBLogin", false);
		
		return false;
	}
	
	public bool IsStickyBall()
	{
		return false;
	}
	
	//----------------------------------------------------------------------------
	
	public bool IsFirstTimePlaying()
	{
		return firstGamePlay;
	}
	
	//----------------------------------------------------------------------------
	
	public static bool IsIPad
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// Clears the flag for this session and stores 0 so that Awake reads false on later launches.
	/// </summary>
	public void ClearFirstTimePlayingBit()
	{
		firstGamePlay = false;
		PlayerPrefs.SetInt( c_FirstPlay, 0 );
	}
	
	public void ResetScore()
	{
		// numMatches is allocated in Awake, so this must not run before Awake.
		score = 0;
		numDumps = 0;
		numDroppedBalls = 0;
		numCascades = 0;
		numFirstMatches = 0;
		for( int i=0; i<c_MaxMatchCount; i++ )
			numMatches[i] = 0;
	}
	
	public int GetNumDroppedBalls()
	{
		return numDroppedBalls;
	}
	
	//----------------------------------------------------------------------------
	
	public void RecordDropBall()
	{
		numDroppedBalls++;
	}
	
	//----------------------------------------------------------------------------
	
	public void RecordDumpBall()
	{
		numDumps++;
	}
	
	//----------------------------------------------------------------------------
	
	public int GetNumMatches()
	{
		// Adds up all c_MaxMatchCount slots, both first matches and cascades.
		int count = 0;
		for( int i=0; i<c_MaxMatchCount; i++ )
			count += numMatches[i];
		return count;
	}
	
	public int GetNumFirstMatches()					// count of non-combo matches
	{
		return numFirstMatches;
	}
	
	public int GetNumDumps()
	{
		return numDumps;
	}
	
	//----------------------------------------------------------------------------
	
	public void RecordMatch( int numBallsInMatch )
	{
		if( numBallsInMatch < 3 || numBallsInMatch > c_MaxMatchCount )	// 3 - 10 inclusive query indexes from 0 - 7 inclusive
			return;
		
		// A multiplier above 1 means the match was part of a combo, so it counts as a cascade and
		// not as a first match.
		if( ballMultiplier > 1.0f )
			numCascades++;
		else
			numFirstMatches++;
		
		numMatches[numBallsInMatch-3]++;			// we only record matches with 3 - 10 balls, others are ignored
	}
	
	//----------------------------------------------------------------------------
	
	public int GetNumCascades()
	{
		return numCascades;
	}
	
	//----------------------------------------------------------------------------
	
	public int GetRecordedMatches( int numBalls )	// gives the number of matches in numBalls when numBalls is is an integer greater than 2 and less than MaxMatches (in our case 10)
	{
		// Values outside 3 to c_MaxMatchCount return 0 instead of indexing out of range.
		if( numBalls < 3 || numBalls > c_MaxMatchCount )
			return 0;
		
		return numMatches[numBalls-3];
	}
	
	//----------------------------------------------------------------------------
	
	public int GetMaxMatches()
	{
		// Keeps the last non-empty slot it finds. For example, counts of 4, 0 and 1 in the first
		// three slots give 5. With no matches at all it returns 0.
		int maxMatches = 0;
		for( int i=0; i<c_MaxMatchCount; i++ )
		{
			if( numMatches[i] > 0 )
				maxMatches = i + 3;					// slot i holds matches of i+3 balls -- because we are interested in the number of BALLS in a match, not number of matches!!
		}
		return maxMatches;
	}
	
	//----------------------------------------------------------------------------
	
	public int GetGameTimeMinutes()
	{
		// gameTime is a number of seconds, which Utils converts to minutes.
		return Utils.SecondsToMinutes( gameTime );
	}
	
	//----------------------------------------------------------------------------
	
	public void OpenResolutionMenu()
	{
		// Each Open keeps the new instance, so opening again replaces the reference without
		// closing the earlier dialog.
		if( ScreenResolutionDialog )
			currentResolutionMenu = Instantiate( ScreenResolutionDialog ) as GameObject;
	}
	
	//----------------------------------------------------------------------------
	
	public void CloseResolutionMenu()
	{
		if( currentResolutionMenu )
			DestroyObject( currentResolutionMenu );
	}
	
	//----------------------------------------------------------------------------
	
	public void OpenLanguagesMenu()
	{
		if( LanguagesMenu )
			currentLanguageMenu = Instantiate( LanguagesMenu ) as GameObject;
	}
	
	//----------------------------------------------------------------------------
	
	public void CloseLanguagesMenu()
	{
		if( currentLanguageMenu )
			DestroyObject( currentLanguageMenu );
	}
	
	//----------------------------------------------------------------------------
	
	public void OpenNotificationWindow( string line1, string line2, string line3, float time )
	{
		if( NotificationWindow )
		{
			// line3 must not be null. A non-empty third line picks the three-line prefab.
			GameObject prefab = (line3.Length > 0) ? Notification3LineWindow : NotificationWindow;
			currentNotifyWindow = Instantiate( prefab ) as GameObject;
			NotifyWindow controller = currentNotifyWindow.GetComponent(typeof(NotifyWindow)) as NotifyWindow;
			if( controller )
				controller.SetNotification( line1, line2, line3, time );
		}
	}
	
	public void CloseNotificationWindow()
	{
		// Clearing the reference is what lets GetUILevelDepth drop back to level 1.
		currentNotifyWindow = null;		// this doesn't destroy it, that happens automatically
	}
	
	//----------------------------------------------------------------------------
	
	public void OpenRateApp()
	{
		// The counter persists between runs. For example, a stored 2 becomes 3 here, the dialog
		// opens, and the counter is saved as 0.
		int executionCount = PlayerPrefs.GetInt("TimesExecuted", 0);	// number of games played
		int havePlayersRated = PlayerPrefs.GetInt("DidReview17", 0);	// 1 = player already rated this update or chose not to
		executionCount++;
		
		if(executionCount >= 3 && havePlayersRated == 0 )
		{
			if( RateApp )
				currentAppRating = Instantiate( RateApp ) as GameObject;
			
			// The counter resets even when no RateApp prefab is assigned.
			executionCount = 0;
		}
		
		PlayerPrefs.SetInt("TimesExecuted", executionCount);
	}
	
	public void CloseAppRating( bool remind )
	{
		if( currentAppRating )
			DestroyObject( currentAppRating );
		
		// Choosing remind leaves the flag at 0, so the dialog returns after three more calls to
		// OpenRateApp. Any other choice stops it for good.
		if( !remind )
			PlayerPrefs.SetInt("DidReview17", 1);
	}
	
	//----------------------------------------------------------------------------
	
	public void OpenThemePopup()
	{
		if( themePopupPrefab )
			currentThemePopup = Instantiate( themePopupPrefab ) as GameObject;
	}
	
	public void CloseThemePopup()
	{
		if( currentThemePopup )
			DestroyObject( currentThemePopup );
	}
	
	public bool IsThemeDialogOpen()
	{
		return currentThemePopup != null;
	}
	
	//----------------------------------------------------------------------------
	
	public ThemeBackground GetBackgroundTheme()
	{
		return themeBackground;
	}

	//----------------------------------------------------------------------------
	
	public Texture GetThemeBackgroundTexture( ThemeBackground theme )
	{
		// Only the four image themes have textures, so Done, White, Blue and Yellow all return
		// null.
		switch( theme )
		{
			case ThemeBackground.ZenDay:
				return backgroundZenDay;
			case ThemeBackground.ZenNight:
				return backgroundZenNight;
			case ThemeBackground.Beach:
				return backgroundBeach;
			case ThemeBackground.Jungle:
				return backgroundJungle;
		}
		
		return null;
	}
	
	public void SetThemeBackground( ThemeBackground newTheme )
	{
		themeBackground = newTheme;
		PlayerPrefs.SetInt("BackgroundTheme", (int)newTheme );
	}

	//----------------------------------------------------------------------------
	
	public void SetThemeMarble( ThemeMarbles newTheme )
	{
		themeMarbles = newTheme;
		PlayerPrefs.SetInt("MarblesTheme", (int)newTheme );
	}

	//----------------------------------------------------------------------------
	
	public ThemeMarbles GetMarbleTheme()
	{
		return themeMarbles;
	}
	
	//----------------------------------------------------------------------------
	
	public Texture GetThemeMarbleTexture( ThemeMarbles theme )
	{
		// Always returns the high-resolution set. Done, and any value without a case, returns
		// null.
		switch( theme )
		{
			case ThemeMarbles.Standard:
				return marblesStandardHiRes;
			case ThemeMarbles.Mishmash:
				return marblesMismash;
			case ThemeMarbles.Metalic:
				return marblesMetalic;
			case ThemeMarbles.Granite:
				return marblesGranite;
			case ThemeMarbles.Symbols:
				return marblesSymbols;
		}
		
		return null;
	}
	
	//----------------------------------------------------------------------------
	
	public void ShowTipsAndTricks()
	{
	}
	
	//----------------------------------------------------------------------------
	
	public int GetUILevelDepth()
	{
		// Any of these dialogs being open raises the depth to 2.
		if( currentAppRating || currentLanguageMenu || currentOptionsMenu || currentResolutionMenu || currentNotifyWindow )
			return 2;						// We want open dialogs to draw above the first recessed dialog level
		return 1;
	}
	
	//----------------------------------------------------------------------------
	
	public void SetBestTime( float time )
	{
		bestTime = time;
		bestTimeThisRound = true;
	}
	
	//----------------------------------------------------------------------------
	
	public void SetCurrentGameTime( float time )
	{
		currentTime = time;
	}
	
	public void DecCurrentGameTime( float time )
	{
		currentTime -= time;
	}
	
	public void IncrCurrentGameTime( float time )
	{
		currentTime += time;
	}
	
	public float GetCurrentGameTime()
	{
		float penalty = 0;
		
		// Elimination and Race add 10 seconds for each dump. For example, 42.5 seconds with 3
		// dumps reports 72.5. Timed and Freestyle report the raw time.
		if( playMode == GamePlayMode.Elimination || playMode == GamePlayMode.Race )
			penalty = (GetNumDumps() * 10);
		
		return currentTime + penalty;
	}
	
	//----------------------------------------------------------------------------
	
	public bool IsNewBestTime()
	{
		return bestTimeThisRound;
	}
	
	//----------------------------------------------------------------------------
	
	public bool IsNewBestScore()
	{
		return bestScoreThisRound;
	}	
	
	//----------------------------------------------------------------------------
	
	public void AddAverageScore( int score, string level, GamePlayMode mode, PlayDifficulty dif )
	{
		// Scores are kept as a comma-terminated list under the level name plus "_avg", so
		// "120,80," with a new 100 becomes "120,80,100,".
		string levelKey = level + "_avg";
		string strScores = PlayerPrefs.GetString( levelKey, string.Empty );
		
		if( strScores.Length > 0 )
			strScores = strScores + score + ",";
		else
			strScores = score + ",";
		
		PlayerPrefs.SetString( levelKey, strScores );
		
		// Once the list grows past 500 characters, it is collapsed into a single entry holding its
		// average. From then on, that average counts as just one score.
		if( strScores.Length > 500 )
		{
			strScores = ComputeAverageScore( level, mode, dif ).ToString();
			strScores = strScores + ",";
			PlayerPrefs.SetString( levelKey, strScores );
		}
	}
	
	//----------------------------------------------------------------------------
	
	// return the average score for this level for last X plays
	
	public int ComputeAverageScore( string level, GamePlayMode mode, PlayDifficulty dif )
	{
		string levelKey = level + "_avg";
		int count = 0;
		int total = 0;
		
		string strScores = PlayerPrefs.GetString( levelKey, string.Empty );
		// Each entry must end with a comma, as AddAverageScore writes them. A list without a
		// trailing comma would make IndexOf return -1 here.
		while( strScores.Length > 0 )
		{
			string score = strScores.Substring(0, strScores.IndexOf(","));
			strScores = strScores.Substring(strScores.IndexOf(",")+1);
			
			total += Convert.ToInt32(score);
			count ++;
		}
		
		if( count == 0 )
			return 0;
		
		// Integer division truncates, so "120,80,100," gives 100 while "1,2," gives 1. An empty
		// list returns 0.
		return total/count;
	}
	
	//----------------------------------------------------------------------------
	
	public void SetBestScore( int score )
	{
		// The this-round flag is set here, and the code shown does not clear it.
		bestScore = score;
		bestScoreThisRound = true;
	}

	//----------------------------------------------------------------------------
	
	public bool IsNewHighScore()
	{
		// Reports the same flag as IsNewBestScore.
		return bestScoreThisRound;
	}	
	
	//----------------------------------------------------------------------------
	
	public float GetBestTime()
	{
		return bestTime;
	}
	
	public int GetBestScore()
	{
		return bestScore;
	}

	//----------------------------------------------------------------------------
	
	public void PlayButtonTouch()
	{
		// The click plays at three quarters of the effects volume, and only when a clip is
		// assigned and effects are on.
		if( buttonClick && IsSoundFXEnabled() )
			AudioSource.PlayClipAtPoint( buttonClick, Vector3.zero, GetFXVolume() * 0.75f );
	}
	
	//----------------------------------------------------------------------------
	
	public void DeferredLevelLoad( string name )
	{
		// A second request for a level that is already pending does not push its load time back.
		if( deferredLoadLevel == name )
			return;
		
		deferredLoadLevel = name;
		// Real time is used, so the load still happens while the game is paused with timeScale set
		// to 0.
		deferredLoadTime = (Time.realtimeSinceStartup + 0.1f);
	}
	
	//----------------------------------------------------------------------------
	
	public bool TerminateGameEarly()
	{
		if( customOptions != null )
			return customOptions.GetBoolValue("QuitLevelEarly", false);
		
		return false;
	}
	
	//----------------------------------------------------------------------------
	
	public bool GetCheatWinLoss()
	{
		if( customOptions != null )
		{
			// 2 forces a win and 1 forces a loss. 0 alternates: odd values of
			// timesPlayedThisSession win and even values lose. Any other value, or having no
			// options database, counts as a win.
			int winLoss = customOptions.GetIntValue("WinOrLoss", 0);
			if( winLoss == 2 )		// WIN
				return true;
			else if( winLoss == 1 )	// LOSS
				return false;
			else if( winLoss == 0 )	// alternate
			{
				if( timesPlayedThisSession % 2 == 1 )			// win first, lose second
					return true;
				else
					return false;
			}
		}
		return true;
	}
	
	//----------------------------------------------------------------------------
	
	public int GetTriviaID()
	{
		return triviaID;
	}
	
	//----------------------------------------------------------------------------
	// Dynamic Properties
	//----------------------------------------------------------------------------
	
	public bool TrackScore  				// Should the score be tracked for this game play?
	{
		get
		{
			// Scores are tracked only in Race and Timed modes.
			return ((playMode == GamePlayMode.Race) || (playMode == GamePlayMode.Timed));
		}
	}
	
	//----------------------------------------------------------------------------

	public static bool IsGamePaused
	{
		get
		{
			return Mathf.Approximately( Time.timeScale, 0 );
		}
		
		set
		{
			// Unpausing always sets timeScale back to 1, not to any other scale that was in use
			// before the pause.
			Time.timeScale = value ? 0 : 1;
		}
	}
	
	//----------------------------------------------------------------------------
	
	public bool IsUsingLaserPointer()
	{
		return isUsingLaser;
	}
	
	public void SetLaserPointerState( bool state )
	{
		isUsingLaser = state;
		PlayerPrefs.SetInt(c_UseLaser, state? 1 : 0 );
	}
	
	public bool IsUsingNextBall()
	{
		return isNextBall;
	}
	
	public void SetNextBallState( bool state )
	{
		isNextBall = state;
		PlayerPrefs.SetInt(c_ShowNextBall, state? 1 : 0 );
	}
	
	//----------------------------------------------------------------------------
	
	public bool IsTouchScreen()
	{
		return false;
	}
	
	public void SetMultiTouchState( bool state )
	{
		isUsingTouchScreen = state;
		PlayerPrefs.SetInt(c_UseTouch, state? 1 : 0 );
	}
	
	//----------------------------------------------------------------------------
	
	public void SetGameSpeed( float T )
	{
		// T is clamped to 0 to 1 by Mathf.Lerp. For example, 0 gives 9.81, 1 gives 36, and 0.5
		// gives about 22.9 downward. The raw T is what gets saved and returned.
		Physics.gravity = (Vector3.down * Mathf.Lerp(9.81f, 36.0f, T));
		PlayerPrefs.SetFloat( c_Gravity, T );
		gravity = T;
	}
	
	public float GetGameSpeed()
	{
		return gravity;
	}
	
	//----------------------------------------------------------------------------
	
	public float GetMusicVolume()
	{
		return musicVolume;
	}
	
	public void SetMusicVolume( float volume )
	{
		musicVolume = volume;
		PlayerPrefs.SetFloat( c_MusicVolume, musicVolume );
	}
	
	public float GetFXVolume()
	{
		return soundFXVolume;
	}
	
	public void SetFXVolume( float volume )
	{
		soundFXVolume = volume;
		PlayerPrefs.SetFloat( c_SoundFXVolume, soundFXVolume );
	}

	public bool IsMusicEnabled()
	{
		return inGameMusic;
	}
	
	public void SetMusicState( bool state, float volume )
	{
		inGameMusic = state;
		// The volume is saved before the enabled flag, through the shared volume setter.
		SetMusicVolume( volume );
		PlayerPrefs.SetInt( c_MusicEnabled, state? 1 : 0 );
	}
	
	public bool IsSoundFXEnabled()
	{
		return soundFXEnabled;
	}
	
	public void SetSoundFXState( bool state, float volume )
	{
		soundFXEnabled = state;
		SetFXVolume( volume );
		PlayerPrefs.SetInt( c_SoundFXEnabled, state? 1 : 0 );
	}
	
	//----------------------------------------------------------------------------
	
	public static void EnableOneShotRender( int layer )
	{
		// Needs a main camera, and that camera must have a OneShotRenderController. If the
		// controller is missing, the error is logged and no layer is enabled.
		OneShotRenderController oneshot = Camera.mainCamera.GetComponent(typeof(OneShotRenderController)) as OneShotRenderController;
		if( !oneshot )
		{
			Utils.LogError( "Unable to find OneShotRenderController on main camera" );
			return;
		}
		
		oneshot.EnableLayer( layer );
	}
	
	//----------------------------------------------------------------------------
	
	public void Play1SecondClip()
	{
		// Each countdown clip plays at the current effects volume, and only while effects are
		// enabled.
		if( !soundFXEnabled )
			return;
		
		AudioSource.PlayClipAtPoint( countDown1Second, Vector3.zero, Instance.GetFXVolume() );
	}
	
	public void Play10SecondClip()
	{
		if( !soundFXEnabled )
			return;
		
		AudioSource.PlayClipAtPoint( countDown10Second, Vector3.zero, Instance.GetFXVolume() );
	}
	
	public void Play60SecondClip()
	{
		if( !soundFXEnabled )
			return;
		
		AudioSource.PlayClipAtPoint( countDown60Second, Vector3.zero, Instance.GetFXVolume() );
	}
	
	//----------------------------------------------------------------------------
	
	public void PlayPositiveAudio()
	{
		if( !soundFXEnabled )
			return;
		
		// This checks the prefab, not the pool. The pool sources are created later, one per frame,
		// by PreloadAssets.
		if( !positiveAudio )
		{
			Utils.LogError( "No positive Audio Sources available" );
			return;
		}
		
		// A slot that has not been filled yet is logged, but the index still advances. For
		// example, with 5 slots, index 4 plays and then wraps to 0.
		if( posAudio[nextPosAudio] )
		{
			posAudio[nextPosAudio].volume = GetFXVolume();
			posAudio[nextPosAudio].Play();
		}
		else
		{
			Utils.LogError( "Audio source didn't exist where expected." );
		}
		nextPosAudio++;
		
		if( nextPosAudio >= c_MaxPosAudio )
			nextPosAudio = 0;
	}

	public void PlayPositiveAudio4()
	{
		if( !soundFXEnabled )
			return;
		
		if( !positiveAudio4 )
		{
			Utils.LogError( "No positive Audio Sources available" );
			return;
		}
		Utils.Log("Play Pos 4" );
		// Uses its own index over a pool of the same size as PlayPositiveAudio.
		if( posAudio4[nextPosAudio4] )
		{
			posAudio4[nextPosAudio4].volume = GetFXVolume();
			posAudio4[nextPosAudio4].Play();
		}
		else
		{
			Utils.LogError( "Audio source didn't exist where expected." );
		}
		nextPosAudio4++;
		
		if( nextPosAudio4 >= c_MaxPosAudio )
			nextPosAudio4 = 0;
	}
	
	public void PlayPositiveAudio5()
	{
		if( !soundFXEnabled )
			return;
		
		if( !positiveAudio5 )
		{
			Utils.LogError( "No positive Audio Sources available" );
			return;
		}
		// Works like PlayPositiveAudio4, with its own pool and index.
		if( posAudio5[nextPosAudio5] )
		{
			posAudio5[nextPosAudio5].volume = GetFXVolume();
			posAudio5[nextPosAudio5].Play();
		}
		else
		{
			Utils.LogError( "Audio source didn't exist where expected." );
		}
		nextPosAudio5++;
		
		if( nextPosAudio5 >= c_MaxPosAudio )
			nextPosAudio5 = 0;
	}
	
	public void PlayNegativeAudio()
	{
		if( !soundFXEnabled )
			return;
		
		// Unlike the positive pools, a missing prefab or an empty slot is skipped without logging.
		if( !negativeAudio )
		{
			return;
		}
		
		if( negAudio[nextNegAudio] )
		{
			negAudio[nextNegAudio].volume = GetFXVolume();
			negAudio[nextNegAudio].Play();
		}
		nextNegAudio++;
		
		if( nextNegAudio >= c_MaxNegAudio )
			nextNegAudio = 0;
	}
	
	//----------------------------------------------------------------------------
	
	public static string c_Coins = "Coins";
	
	
	/// <summary>
	/// These strings are PlayerPrefs keys, so renaming one makes the value already saved under it
	/// unreachable.
	/// </summary>
	private const string c_UseLaser	     	= "UseLaser";
	private const string c_ShowNextBall	    = "ShowNextMarble";
	private const string c_UseTouch		    = "UseTouch";
	private const string c_MusicEnabled  	= "MusicEnabled";
	private const string c_SoundFXEnabled	= "SoundFXEnabled";
	private const string c_MusicVolume	    = "MusicVolume";
	private const string c_SoundFXVolume	= "SoundFXVolume";
	private const string c_PreferredLanguage= "PreferredLanguage";
	private const string c_Score			= "Score";
	private const string c_Time				= "Time";
	private const string c_Elimination      = "Elim";
	private const string c_FirstPlay        = "FirstPlay";
	private const string c_TimeScale		= "TimeScale";
	private const string c_Gravity			= "Gravity";
	private const float  c_AdDelay			= 2.0f;
	private const float  c_ShortAdTime		= 15.0f;
	private const float  c_LongAdTime		= 30.0f;
	
	/// <summary>
	/// The audio arrays take their sizes from these when the fields are initialized, so later
	/// changes do not resize them. c_MaxMatchCount sets the size of numMatches in Awake and the
	/// upper limit of a recordable match.
	/// </summary>
	public static int c_MaxPosAudio = 5;
	public static int c_MaxNegAudio = 3;
	public static int c_MaxScores = (8 * 128);
	public static int c_MaxMatchCount = 10;
	
	/// <summary>
	/// The singleton instance that backs Instance.
	/// </summary>
	private static GameState m_state = null;
	
	/// <summary>
	/// Any value above 1 makes RecordMatch count a cascade.
	/// </summary>
	public int ballMultiplier = 1;
	public GamePlayMode playMode = GamePlayMode.Race;
	
	public int numBallTypes = 15;
	/// <summary>
	/// A number of seconds, as read by GetGameTimeMinutes.
	/// </summary>
	public float gameTime = 5.0f;
	public bool editorInvalidateDirty = true;
	public bool firstGamePlay = true;
	public float soundFXVolume = 1.0f;
	public float musicVolume = 0.75f;
	public bool inGameMusic = true;
	public bool soundFXEnabled = true;
	public bool isUsingLaser = true;
	public bool isNextBall = true;
	
	private string FacebookID = string.Empty;
	
	public Database db;
	public TextAsset LanguagesDB;	// actual values come from this
    
	public GameObject positiveAudio;
	public GameObject positiveAudio4;
	public GameObject positiveAudio5;
	public GameObject negativeAudio;
	
	// Dialog Prefabs 
	
	public GameObject OptionsMenu;
	public GameObject OptionsMenuPremium;
	public GameObject LanguagesMenu;
	public GameObject NotificationWindow;
    public GameObject Notification3LineWindow;
	public GameObject ScreenResolutionDialog;
	public GameObject RateApp;
	public GameObject themePopupPrefab;
	
	// Reward Prefab
	
	public GameObject rewardTextPrefab;
	private float timeSinceReward = 0.0f;			// time since last reward
	
	/// <summary>
	/// Filled one entry per frame by PreloadAssets, and null until then.
	/// </summary>
	private AudioSource[] posAudio = new AudioSource[c_MaxPosAudio];
	private AudioSource[] posAudio4 = new AudioSource[c_MaxPosAudio];
	private AudioSource[] posAudio5 = new AudioSource[c_MaxPosAudio];
	private AudioSource[] negAudio = new AudioSource[c_MaxNegAudio];
	
	/// <summary>
	/// Round-robin positions, each wrapping at its own pool size.
	/// </summary>
	private int nextPosAudio = 0;
	private int nextPosAudio4 = 0;
	private int nextPosAudio5 = 0;
	private int nextNegAudio = 0;
	
	public int bestScore;
	public float bestTime;

	public bool isUsingTouchScreen = false;

	public Timers.Elapsed gameTimer = new Timers.Elapsed();

	public Texture backgroundZenDay;
	public Texture backgroundZenNight;
	public Texture backgroundBeach;
	public Texture backgroundJungle;
	
	public Texture marblesStandardHiRes;
	public Texture marblesStandardLowRes;
	
	public Texture marblesMismash;
	public Texture marblesMismashLow;
	
	public Texture marblesMetalic;
	public Texture marblesMetalicLow;
	
	public Texture marblesGranite;
	public Texture marblesGraniteLow;
	
	public Texture marblesSymbols;
	public Texture marblesSymbolsLow;
	
	private int numDroppedBalls;
	/// <summary>
	/// Slot i counts matches of i+3 marbles. Awake allocates the array, replacing any value set in
	/// the inspector.
	/// </summary>
	public int [] numMatches;
	private int numFirstMatches;
	private int numDumps; 
	private int numCascades;
	private bool bestTimeThisRound = false;
	private bool bestScoreThisRound = false;
	private bool gameLevel = false;
	public ThemeBackground themeBackground = ThemeBackground.ZenDay;
	public ThemeMarbles themeMarbles = ThemeMarbles.Standard;
	private string LanguagesTextDB;
	
	public AudioClip buttonClick;
	
	public bool ShowingAd = false;
	public float ShowAddStartTime = 0.0f;
	private GameObject currentOptionsMenu = null;
	private GameObject currentLanguageMenu = null;
	private GameObject currentResolutionMenu = null;
	private GameObject currentAppRating = null;
	private GameObject currentThemePopup = null;
	private GameObject currentNotifyWindow = null;
	
	/// <summary>
	/// An empty string means no load is pending.
	/// </summary>
	private string deferredLoadLevel = string.Empty;
	private float deferredLoadTime = 0;

	private PersistentBool isPremiumVersion;
	
	/// <summary>
	/// Stays true until PreloadAssets finds no audio source left to create.
	/// </summary>
	private bool Preloading = true;
	
	/// <summary>
	/// Holds the 0 to 1 speed setting, not the gravity acceleration itself.
	/// </summary>
	private float gravity;
	
	public int triviaID;
	private int createdPositiveAudio = 0;
	private int createdPositiveAudio4 = 0;
	private int createdPositiveAudio5 = 0;
	private int createdNegativeAudio = 0;
	
	private int frameNumber;
	
	public AudioClip countDown60Second;
	public AudioClip countDown10Second;
	public AudioClip countDown1Second;
	
	/// <summary>
	/// When this is null, each option query returns its built-in default.
	/// </summary>
	public Database customOptions;
	public int timesPlayedThisSession;
	
	private bool moveGamePieces;
	private PersistentBool useLaserPointer;
	private PersistentBool lockOrientation;
	private PersistentBool unlimitedTime;
	
	public RenderTexture StandardOffscreenRT;
	
	//----------------------------------------------------------------------------
	
	static private Dictionary<string,int> ad;

	//----------------------------------------------------------------------------
	
	public static GameState Instance
	{
		get
		{
			// Unity's object truth test also treats a destroyed instance as missing, so a new one
			// is looked up.
			if (m_state)
			{
				return m_state;
			}

			m_state = FindObjectOfType( typeof(GameState) ) as GameState;
			if (!m_state)
			{
				
				Debug.Log ("Create GameState object");

				GameObject obj = new GameObject();
				obj.name="Game State auto create";

				// AddComponent runs the new component's Awake straight away, so the parser
				// registration and settings load happen before this returns.
				m_state = obj.AddComponent( typeof(GameState) ) as GameState;
				obj.AddComponent( typeof(Store) );
			}

			return m_state;
		}
	}
	
	private string JOMStringParser( ref string src )
	{
		// Maps one placeholder token to display text, and returns null for any token it doesn't
		// know. Level values fall back to "0" or "0%" when no LevelState exists. For example,
		// "%coins%" becomes the formatted coin count, and "%r%" becomes a newline.
		switch( src )
		{
			case "%score%":
				if( LevelState.Instance == null )
					return "0";
				return Localize.FormatInt( LevelState.Instance.Score );
			case "%r%":
				return new string('\n',1);
			case "%coins%":
				return Localize.FormatInt(GameState.Coins);
			case "%bombs%":
				return Localize.FormatInt(GameState.PowerupBombs);
			case "%hourglass%":
				return Localize.FormatInt(GameState.PowerupHourglass);
			case "%fire%":
				return Localize.FormatInt(GameState.PowerupFire);
			case "%lightning%":
				return Localize.FormatInt(GameState.PowerupLightning);
			case "%droppercent%":
				if( LevelState.Instance == null )
					return "0%";
				return LevelState.Instance.MatchPercentage().ToString() + Localize.GetString("percentsymbol", null);
			case "%timebonus%":
				if( LevelState.Instance == null )
					return "0";
				return Localize.FormatInt(LevelState.Instance.TimeBonus);
			case "%timebonusremain%":
				if( LevelState.Instance == null )
					return "0";
				return Localize.FormatInt(LevelState.Instance.GameBonusRemaining);
			case "%powerbonus%":
				if( LevelState.Instance == null )
					return "0";
				return Localize.FormatInt(LevelState.Instance.PowerWheelBonus);
			case "%totalscore%":
				if( LevelState.Instance == null )
					return "0";
				return Localize.FormatInt(LevelState.Instance.TotalScore);
			case "%dropcount%":
				if( LevelState.Instance == null )
					return "0";
				return Localize.FormatInt(LevelState.Instance.DropCount);
			case "%match4count%":
				if( LevelState.Instance == null )
					return "0";
				return LevelState.Instance.Match4Count.ToString();
			case "%match5count%":
				if( LevelState.Instance == null )
					return "0";
				return LevelState.Instance.Match5Count.ToString();
			case "%achievementcompleted%":
				// Unlike the level tokens, the achievement tokens check no instance for null.
				return AchievementManager.Instance.GetCompletedAchievements().ToString();
			case "%achievementtotal%":
				return AchievementManager.Instance.GetNumAchievements().ToString();
		}
		return null;
	}
	
	void Awake()
	{
		Utils.Log( "GameState: Awake - The game is now active" );
		// The parser is added every time Awake runs on a GameState.
		StringFormatter.Instance.AddStringParser( new StringFormatter.ParseString(JOMStringParser) );
		
		// Keeps this object, and the settings it holds, alive across scene loads.
		DontDestroyOnLoad(this);

		// Stored ints are cast straight back into the theme enums.
		themeBackground = (ThemeBackground)PlayerPrefs.GetInt("BackgroundTheme", (int)ThemeBackground.ZenDay );
		themeMarbles = (ThemeMarbles)PlayerPrefs.GetInt("MarblesTheme", (int)ThemeMarbles.Standard );
		
		// The sound and speed options are read back as the option dialogs saved them.
		musicVolume = PlayerPrefs.GetFloat( c_MusicVolume, musicVolume );
		soundFXVolume = PlayerPrefs.GetFloat( c_SoundFXVolume, soundFXVolume );
		inGameMusic = PlayerPrefs.GetInt( c_MusicEnabled, 1 ) == 1;
		soundFXEnabled = PlayerPrefs.GetInt( c_SoundFXEnabled, 1 ) == 1;
		// With no saved value, T is 0, which gives normal 9.81 gravity, and SetGameSpeed writes
		// that value back.
		SetGameSpeed( PlayerPrefs.GetFloat( c_Gravity, 0 ) );
		
		numMatches = new int[c_MaxMatchCount];
		
		// A fresh install has no key, so the default of 1 marks the first play.
		firstGamePlay = ( PlayerPrefs.GetInt( c_FirstPlay, 1 ) == 1 );
	}
			
	void OnApplicationPause(bool paused)
	{
	}
	
	// Binds the power-up counts to GameDB's user section: from Start, and again after each load,
	// since a reset or a cloud restore gives GameDB a new user section and reloads the main menu.
	void OnLevelWasLoaded(int level)
	{
		// A key that is absent reads as 0.
		numBombs 	= GameDB.Instance.GetDBInt("ReefShark", 0 );
		numHourglass= GameDB.Instance.GetDBInt("WhaleShark", 0 );
		numLightning= GameDB.Instance.GetDBInt("Moray", 0 );
		numFire	 	= GameDB.Instance.GetDBInt("Stingray", 0 );
	}
			
	void Start()
	{
		isPremiumVersion = new PersistentBool("GoldFish", false);
		unlimitedTime = new PersistentBool("BirdWrasse", false);
		
		// When GameDB asks for a reset, both purchased flags are cleared right after loading.
		if( GameDB.Instance.ResetPremium )
		{
			isPremiumVersion.Value = false;
			unlimitedTime.Value = false;
		}
		
		useLaserPointer = new PersistentBool("Damsel", false);
		lockOrientation = new PersistentBool("Tang", false);
		// Applies the saved lock to the screen's rotation.
		LockOrientation = LockOrientation;
		
		numCoins	= new PersistentInt("FireAngel", 500);
		// Unity does not send OnLevelWasLoaded for the scene that starts the game, so the counts
		// are bound here by an explicit call.
		OnLevelWasLoaded(Application.loadedLevel);
		
		// Each of these classes has its Create called once here, at startup.
		Match4.Create();
		Match5.Create();
		ZenMarbles.Create();
		Bombadier.Create();
		PowerUser.Create();
		Score5000.Create();
		Score10000.Create();
		TimeShifter.Create();
		FireBalls.Create();
		Grabber.Create();
		LightningBlaster.Create();
		PeachTree.Create();
		Charger.Create();

		// A scene-placed GameState may lack the Store that Instance adds, and every line below
		// depends on it.
		Utils.Assert( Store.Instance != null, "Where is the store?" );
		
		// Which store items are offered depends on the ApplicationState build flags.
		if( ApplicationState.Instance.IsFreemium )
			Store.Instance.AddStoreItem( new JOMStoreItem( 0, "unlock", "BuyUnlockGame",		"Charge the power wheel", "$2.99",		2.99f,		1, StoreItem.CurrencyType.IAP, true		) );
		
		if( ApplicationState.Instance.IsFreeToPlay )
			Store.Instance.AddStoreItem( new JOMStoreItem( 0, "unlimitedtime", "BuyUnlimitedTime",		"Unlimited Time", "$2.99",		2.99f,		1, StoreItem.CurrencyType.IAP, true		) );
		
		Store.Instance.AddStoreItem( new JOMStoreItem( 0, "lightning", "BuyLightning",		"Destroy all marbles of one type", null, 	400.0f,		5, StoreItem.CurrencyType.InGameCurrency, true		) );
		Store.Instance.AddStoreItem( new JOMStoreItem( 0, "bomb", "BuyCherryBomb",	 	 	"Destroy marbles in a given area", null,		250.0f,		5, StoreItem.CurrencyType.InGameCurrency, true		) );
		Store.Instance.AddStoreItem( new JOMStoreItem( 0, "fire", "BuyFire",				"Thaw frozen marbles in a given area", null,	250.0f,		5, StoreItem.CurrencyType.InGameCurrency, true		) );
		Store.Instance.AddStoreItem( new JOMStoreItem( 0, "hourglass", "BuyHourglass",		"Add game time", null, 						250.0f,		5, StoreItem.CurrencyType.InGameCurrency, true		) );
		Store.Instance.AddStoreItem( new JOMStoreItem( 0, "powerwheel", "BuyPower",			"Charge the power wheel", null, 				100.0f,		5, StoreItem.CurrencyType.InGameCurrency, true		) );
		
		if( ApplicationState.Instance.IsPreRelease )
			Store.Instance.AddStoreItem( new JOMStoreItem( 0, "godmode", "GodMode",			"Charge the power wheel", null, 			0.0f,		5, StoreItem.CurrencyType.InGameCurrency, true		) );
		
		if( !ApplicationState.Instance.IsGameFree )
		{
			Store.Instance.AddStoreItem( new JOMStoreItem( 1, "1000coins", "Buy1kCoins",	 "Buy 1,000 coins", "$0.99", 0.99f,  1, StoreItem.CurrencyType.IAP, true ) );
			Store.Instance.AddStoreItem( new JOMStoreItem( 1, "5000coins", "Buy5kCoins",	 "Buy 5,000 coins", "$1.99", 1.99f,  1, StoreItem.CurrencyType.IAP, true ) );
			Store.Instance.AddStoreItem( new JOMStoreItem( 1, "10000coins","Buy10kCoins",	 "Buy 10,000 coins", "$2.99", 2.99f, 1, StoreItem.CurrencyType.IAP, true ) );
			Store.Instance.AddStoreItem( new JOMStoreItem( 1, "15000coins","Buy15kCoins",	 "Buy x,xxx coins", "$3.99", 3.99f,  1, StoreItem.CurrencyType.IAP, true ) );
			Store.Instance.AddStoreItem( new JOMStoreItem( 1, "25000coins","Buy25kCoins",	 "Buy 25,000 coins", "$4.99", 4.99f, 1, StoreItem.CurrencyType.IAP, true ) );
		}
	}
	
	private void PreloadAssets()
	{
		// Creates at most one source per call and returns right after it. The order is positive,
		// then positive4, then positive5, then negative, so full pools take 5+5+5+3, or 18,
		// frames.
		if( (createdPositiveAudio < c_MaxPosAudio) && positiveAudio )
		{
			GameObject clone = Instantiate( positiveAudio ) as GameObject;
			if( clone )
			{
				posAudio[createdPositiveAudio] = clone.GetComponent(typeof(AudioSource)) as AudioSource;
				clone.name = "Positive Audio " + createdPositiveAudio.ToString();
				// In the editor, the clones are placed under this object's transform.
				if( Application.isEditor )
					posAudio[createdPositiveAudio].transform.parent = transform;
				DontDestroyOnLoad(clone);
				createdPositiveAudio++;
				return;
			}
			// After a failed clone the method moves on to the next pool in the same call. The
			// failed pool is tried again on the next frame.
			Utils.LogError ( "Failed to create positive audio source" );
        }
		
		if( (createdPositiveAudio4 < c_MaxPosAudio) && positiveAudio4 )
		{
			GameObject clone = Instantiate( positiveAudio4 ) as GameObject;
			if( clone )
			{
				posAudio4[createdPositiveAudio4] = clone.GetComponent(typeof(AudioSource)) as AudioSource;
				clone.name = "Positive Audio4 " + createdPositiveAudio4.ToString();
				if( Application.isEditor )
					posAudio4[createdPositiveAudio4].transform.parent = transform;
				DontDestroyOnLoad(clone);
				createdPositiveAudio4++;
				return;
			}
			Utils.LogError ( "Failed to create positive audio source" );
		}
		
		if( (createdPositiveAudio5 < c_MaxPosAudio) && positiveAudio5 )
		{
			GameObject clone = Instantiate( positiveAudio5 ) as GameObject;
			if( clone )
			{
				posAudio5[createdPositiveAudio5] = clone.GetComponent(typeof(AudioSource)) as AudioSource;
				clone.name = "Positive Audio5 " + createdPositiveAudio5.ToString();
				if( Application.isEditor )
					posAudio5[createdPositiveAudio5].transform.parent = transform;
				DontDestroyOnLoad(clone);
				createdPositiveAudio5++;
				return;
			}
			Utils.LogError ( "Failed to create positive audio source" );
		}
		
		if( (createdNegativeAudio < c_MaxNegAudio) && negativeAudio )
		{
			GameObject clone = Instantiate( negativeAudio ) as GameObject;
			if( clone )
			{
				negAudio[createdNegativeAudio] = clone.GetComponent(typeof(AudioSource)) as AudioSource;
				clone.name = "Negative Audio " + createdNegativeAudio.ToString();
				DontDestroyOnLoad(clone);
				if( Application.isEditor )
					negAudio[createdNegativeAudio].transform.parent = transform;
				createdNegativeAudio++;
				return;
			}
		}
		
		// Reached only when no pool below its size still has a prefab to clone. A failed negative
		// clone also lands here.
		Preloading = false;
	}
	
	void Update()
	{
		if( Preloading )
			PreloadAssets();
		// Loads the pending scene once its time has come, clears the request, and sets timeScale
		// back to 1, which also ends any pause.
		if( deferredLoadLevel.Length > 0 && Time.realtimeSinceStartup >= deferredLoadTime )
		{
			Application.LoadLevel( deferredLoadLevel );
			deferredLoadLevel = string.Empty;
			Time.timeScale = 1.0f;
		}
	}
}
