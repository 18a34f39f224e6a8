/*
 * A MonoBehaviour singleton that loads a saved text database into a tree of Database nodes,
 * exposes the current level's settings and the player's progress, and writes changes back. Awake
 * calls SetupDatabase, which parses the string saved under the profile key (or the default asset)
 * and keeps the "Levels" and UserData subtrees. SetPuzzle and then SetLevelDB choose
 * currentPuzzleDB and currentLevelDB, which most getters read, each with its own fallback when no
 * level is selected. Several setters raise dbDirty, and Update then saves the whole tree through
 * SaveDatabase. GameSaverRestore can swap in a tree handed back by GameSaver.
 */
using UnityEngine;
using MasterBlaster;

public class GameDB : MonoBehaviour
{
	/// <summary>
	/// Keys looked up inside the level, puzzle or user subtrees. "Puzzle" (c_NumPuzzles) is read in
	/// three places with different meanings and defaults: the level's active puzzle index, the
	/// puzzle's image index and the level's piece count.
	/// </summary>
	private const string c_BallTypes = "BallTypes";
	private const string c_NumBalls = "NumBalls";
	private const string c_Piece1 = "Piece1";
	private const string c_Piece2 = "Piece2";
	private const string c_NumPuzzles = "Puzzle";
	private const string c_LevelPlayed = "LevelPlayed";
	private const string c_ItemsRemaining = "Remaining";
	private const string c_Locked1Probability = "Lock1";
	private const string c_Locked2Probability = "Lock2";
	private const string c_DelayBallDrop = "StartDelay";
	private const string c_Frozen = "Freeze";
	private const string c_Bombs = "Bomb";
	private const string c_Lightning = "Lightning";
	private const string c_Hourglass = "Hourglass";
	private const string c_Fire = "Fire";
	private const string c_BombsStore = "BombNoStore";
	private const string c_LightningStore = "LightningNoStore";
	private const string c_HourglassStore = "HourglassNoStore";
	private const string c_FireStore = "FireNoStore";
	private const string c_Clouds = "Clouds";
	private const string c_Redrop = "Redrop";
	private const string c_Snow = "Snow";
	private const string c_Rain = "Rain";
	private const string c_MaxEmitterVel = "MaxEmitterVelocity";
	private const string c_MaxEmitY = "EmitYMax";
	private const string c_MinEmitY = "EmitYMin";
	private const string c_Recharge = "TimeRecharge";
	private const string c_LevelTime = "Time";
	private const string c_CompletePuzzle = "Completed";
	private const string c_Companion1 = "Monkey";
	private const string c_Companion2 = "Piglet";
	private const string c_Companion3 = "Sandy";
	private const string c_Horseback = "Horseback";
	private const string c_Milestone = "Milestone";
	private const string c_NextLevel = "NextLevel";
	private const string c_ObstacleCount = "Obstacles";
	private const string c_MinMarbleSize = "MinMarbleSize";
	private const string c_MaxMarbleSize = "MaxMarbleSize";
	private const string c_LastPuzzle = "LastPuzzle";
	private const string c_Banner = "DropBanner";
	private const string c_Marbleset = "Marbleset";
	private const string c_Pebble = "Pebble";
	private const string c_FirstShowStoryPage = "FirstStoryPage";
	private const string c_StoryElement = "StoryElement";
	private const string c_BestScore = "Score";
	private const string c_UserData = "UserData";

	/// <summary>
	/// Assigned only at the end of Awake, after setup, so Instance is still null while
	/// SetupDatabase runs.
	/// </summary>
	static GameDB s_DB;
	/// <summary>
	/// Used when no save exists under the profile key, when the config sets ResetMap, and by
	/// ResetGameDatabase.
	/// </summary>
	public TextAsset defaultDB;		// default database to copy from..
	/// <summary>
	/// When this is unassigned, the config is read from a file path instead.
	/// </summary>
	public TextAsset configDBText;
	public int startLevelIndex = 0;
	/// <summary>
	/// Position of the level inside currentPuzzleDB; the piece checks scan the levels below it.
	/// </summary>
	public int currentLevelIndex = 0;
	/// <summary>
	/// Set from outside through CurrentLevelIndexAbsolute; LevelDuration and the LevelCompleted
	/// setter read it.
	/// </summary>
	public int currentAbsoluteIndex = 0;
	/// <summary>
	/// Polled in Update, so any number of changes within one frame leads to a single save.
	/// </summary>
	public bool dbDirty = false;
	/// <summary>
	/// Filled in Start; when true, the power-up getters add the "NoStore" counts to the base
	/// counts.
	/// </summary>
	public bool storeSupport = false;
	public bool isFreestyle = false;
	public int freestyleIndex = 0;

	/// <summary>
	/// masterDB is the root; gameDB is its "Levels" child holding puzzles, and each puzzle holds
	/// level nodes; userDB is the UserData child. The current puzzle and level point into this
	/// tree.
	/// </summary>
	private Database masterDB;
	private Database gameDB;
	private Database currentPuzzleDB;
	private Database currentLevelDB;
	private Database gameConfig;
	private Database userDB;

	/// <summary>
	/// Also the PlayerPrefs key that the whole tree is saved under.
	/// </summary>
	public string userProfile = "defaultProfile";

	/// <summary>
	/// PuzzleName holds the puzzle image index as text; LevelDB holds the puzzle node's name, which
	/// CurrentPuzzleName returns.
	/// </summary>
	public string PuzzleName = string.Empty;
	public string LevelDB = string.Empty;

#region static properties
	public static GameDB Instance
	{
		get
		{
			return s_DB;
		}
	}
#endregion

	public void SetupDatabase( string userProfile )
	{
		// Falls back to the default asset text when nothing has yet been saved under this key.
		string desc = PlayerPrefs.GetString( userProfile, defaultDB.text );
		string configDB = null;

		if( configDBText == null )
		{
			try
			{
				// A relative path; any read error is swallowed, leaving configDB null.
				System.IO.StreamReader reader = new System.IO.StreamReader( "assets/GameOptions.txt" );
				configDB = reader.ReadToEnd();
				reader.Close();
			}
			catch {}

			// An empty file counts as no config.
			if( configDB != null && configDB.Length == 0 )
				configDB = null;
		}
		else
		{
			configDB = configDBText.text;
		}

		if( configDB != null )
		{
			gameConfig = new Database();
			DatabaseLoader.LoadDatabase( gameConfig, configDB );

			// ResetMap swaps in the default text for this load only; the old save in PlayerPrefs
			// is overwritten on the next save.
			if( gameConfig.GetBoolValue("ResetMap", false) )
			{
				desc = defaultDB.text;
				Debug.Log("Database reset");
			}
		}
		else
		{
			// An empty config keeps gameConfig non-null, so its lookups return their defaults.
			gameConfig = new Database();
		}

		masterDB = new Database();

		DatabaseLoader.LoadDatabase( masterDB, desc );

		gameDB = masterDB.GetSubDB("Levels");

		// setup user data
		userDB = masterDB.GetSubDB(c_UserData);
		// A save without a UserData node gets an empty one, created inside masterDB so it is saved
		// with the rest of the tree.
		if (userDB == null)
		{
			userDB = masterDB.CreateSubDB(c_UserData);
		}

		// Stored after loading; SaveDatabase uses it as the PlayerPrefs key.
		this.userProfile = userProfile;

		// GameSaverRestore is registered as the callback that receives restored data.
		GameSaver.Instance.Sync(GameSaver.State.NotifyConflict);
		GameSaver.Instance.RegisterRestoreDataCallback(GameSaverRestore);
	}

	/// <summary>
	/// Accepts restored text only if it parses, has a "Levels" node, and has as many puzzles as the
	/// current tree. For example, 6 puzzles now and 5 in the data means the data is ignored. Any
	/// exception or failed check returns before the fields change, so the current state stays
	/// intact.
	/// </summary>
	void GameSaverRestore(string newdata)
	{
		try
		{
			Database gameMasterDB = new Database();
			DatabaseLoader.LoadDatabase(gameMasterDB, newdata);

			Database gameLevelsDB = gameMasterDB.GetSubDB("Levels");

			if(gameLevelsDB == null)
			{
				return;
			}

			if (gameDB.GetNumSubDB() != gameLevelsDB.GetNumSubDB())
			{
				return;
			}

			// The root and its Levels child are swapped together, only after every check has
			// passed, so they always belong to the same tree.
			masterDB = gameMasterDB;
			gameDB = gameLevelsDB;
		}
		catch
		{
			return;
		}

		// userDB must point into the new root; otherwise user data would keep going to the
		// discarded tree.
		userDB = masterDB.GetSubDB(c_UserData);
		if (userDB == null)
		{
			userDB = masterDB.CreateSubDB(c_UserData);
		}

		// The restored data is saved as any other change. Returning to the main menu makes screens
		// rebuild from it.
		dbDirty = true;
		LevelLoader.LoadMainMenu();
	}

	/// <summary>
	/// These four build a fresh wrapper over a userDB entry on every call, each carrying the
	/// caller's default.
	/// </summary>
	public DatabaseInt GetDBInt( string name, int defaultValue )
	{
		return new DatabaseInt(userDB, name, defaultValue);
	}

	public DatabaseBool GetDBBool( string name, bool defaultValue )
	{
		return new DatabaseBool(userDB, name, defaultValue);
	}

	public DatabaseString GetDBString( string name, string defaultValue )
	{
		return new DatabaseString(userDB, name, defaultValue);
	}

	public DatabaseFloat GetDBFloat( string name, float defaultValue )
	{
		return new DatabaseFloat(userDB, name, defaultValue);
	}

	/// <summary>
	/// Rebuilds from the default asset and saves at once rather than waiting for the dirty flag.
	/// </summary>
	public void ResetGameDatabase()
	{
		masterDB = new Database();

		DatabaseLoader.LoadDatabase( masterDB, defaultDB.text );

		gameDB = masterDB.GetSubDB("Levels");

		// setup user data
		userDB = masterDB.GetSubDB(c_UserData);
		if (userDB == null)
		{
			userDB = masterDB.CreateSubDB(c_UserData);
		}

		SaveDatabase();
	}

	public bool IsDirty
	{
		set
		{
			dbDirty = value;
		}

		get
		{
			return dbDirty;
		}
	}

	public void SaveDatabase()
	{
		// Saved twice: PlayerPrefs gets the SaveFlags.Default form and GameSaver gets the plain
		// ToString form.
		PlayerPrefs.SetString( userProfile, masterDB.ToString(Database.SaveFlags.Default) );
		GameSaver.Instance.SaveData(masterDB.ToString(), GameSaver.State.Quiet);
	}

	//Assigns new puzzle.
	public void SetPuzzle( string name )
	{
		// A lookup by name in gameDB; when the name is missing the error is logged and
		// currentPuzzleDB becomes null, so getters such as MarbleSet return their defaults.
		currentPuzzleDB = gameDB.GetSubDB( name );

		if ( currentPuzzleDB == null )
		{
			Debug.LogError( "Unable to find puzzle database: " + name );
		}
	}

	/// <summary>
	/// The setter changes only the in-memory config, which SaveDatabase does not write. The getter
	/// returns false outside pre-release builds, whatever the config says.
	/// </summary>
	public bool IsGod
	{
		set
		{
			if ( gameConfig != null )
				gameConfig.SetBoolValue("God", value);
		}

		get
		{
			// God is a pre-release aid: a release build ignores it.
			if ( gameConfig != null && ApplicationState.Instance.IsPreRelease )
			{
				return gameConfig.GetBoolValue("God", false);
			}
			return false;
		}
	}

	public bool ResetPremium
	{
		get
		{
			if ( gameConfig != null )
				return gameConfig.GetBoolValue("ResetPremium", false);

			return false;
		}
	}

	public int NumPuzzles
	{
		get
		{
			return gameDB.GetNumSubDB();
		}
	}

	public string CurrentPuzzleName
	{
		get
		{
			return LevelDB;
		}
	}

	/// <summary>
	/// Looks up the puzzle by its position among the Levels children, not by name.
	/// </summary>
	public string GetPuzzleName( int index )
	{
		Database db = gameDB.GetSubDB( index );

		return db.DBName;
	}

	public int MarbleSet
	{
		get
		{
			return currentPuzzleDB == null ? 0 : currentPuzzleDB.GetIntValue(c_Marbleset, 0);
		}
	}

	public bool HasCompanion(int index)
	{
		// Indices 0, 1 and 2 map to the three companion flags in userDB; any other index returns
		// false.
		switch( index )
		{
			case 0: return userDB.GetBoolValue(c_Companion1, false);
			case 1: return userDB.GetBoolValue(c_Companion2, false);
			case 2: return userDB.GetBoolValue(c_Companion3, false);
		}
		return false;
	}

	/// <summary>
	/// The old flag is read before the write, so a story element is queued only when a companion
	/// goes from absent to present. For example, setting index 1 to true when it is already true
	/// leaves StoryElement alone. The method marks the database dirty for any index and returns
	/// false in every case.
	/// </summary>
	public bool SetCompanion(int index, bool value)
	{
		dbDirty = true;

		bool hadCompanion = HasCompanion(index);

		switch(index)
		{
			case 0: 
				userDB.SetBoolValue(c_Companion1, value); 
				if (value && hadCompanion == false)
				{
					StoryElement = c_Companion1;
				}
				break;

			case 1: 
				userDB.SetBoolValue(c_Companion2, value);
				if (value && hadCompanion == false)
				{
					StoryElement = c_Companion2;
				}
				break;

			case 2: 
				userDB.SetBoolValue(c_Companion3, value);
				if (value && hadCompanion == false)
				{
					StoryElement = c_Companion3;
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// Kept in userDB; the setter does nothing when userDB is null, and the getter then returns an
	/// empty string.
	/// </summary>
	public string StoryElement
	{
		set
		{
			if (userDB != null)
			{
				userDB.SetStringValue(c_StoryElement, value);
				dbDirty = true;
			}
		}

		get
		{
			return userDB != null ? userDB.GetStringValue(c_StoryElement, string.Empty) : string.Empty;
		}
	}

	public bool IsMonkOnHorse
	{
		set
		{
			// The same check-before-write pattern: "dragon" is queued only on the first change to
			// true.
			if (value && IsMonkOnHorse == false)
			{
				StoryElement = "dragon";
			}
			userDB.SetBoolValue(c_Horseback, value);

			dbDirty = true;
		}

		get
		{
			return userDB.GetBoolValue(c_Horseback, false);
		}
	}

	public int GetJarIndex
	{
		get
		{
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue("Jar", 0);
		}
	}

	public bool ShowFirstStoryPage
	{
		get
		{
			// Defaults to true, both with no user data and with the key missing.
			return userDB == null ? true : userDB.GetBoolValue(c_FirstShowStoryPage, true);
		}

		set
		{
			if (userDB != null)
			{
				userDB.SetBoolValue(c_FirstShowStoryPage, value);
				dbDirty = true;
			}
		}
	}

	public int GetNumPebbles
	{
		get
		{
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue(c_Pebble, 0);
		}
	}

	public int GetActivePuzzleIndex
	{
		get
		{
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue(c_NumPuzzles, 0);
		}
	}

	public int GetPuzzleImageIndex
	{
		get
		{
			// Reads "Puzzle" from the puzzle node, whereas GetActivePuzzleIndex reads it from the
			// level node.
			return currentPuzzleDB == null ? 0 : currentPuzzleDB.GetIntValue(c_NumPuzzles, 0);
		}
	}

	public string GetDropBanner
	{
		get
		{
			return currentLevelDB == null ? "standard" : currentLevelDB.GetStringValue(c_Banner, "standard");
		}
	}

	public float EmitYMax
	{
		get
		{
			return currentLevelDB == null ? 8 : currentLevelDB.GetFloatValue(c_MaxEmitY, 8.0f);
		}
	}

	public float EmitYMin
	{
		get
		{
			return currentLevelDB == null ? 6 : currentLevelDB.GetFloatValue(c_MinEmitY, 6.0f);
		}
	}

	public bool PuzzleCompleted
	{
		get
		{
			return currentLevelDB == null ? false : currentLevelDB.GetBoolValue(c_CompletePuzzle, false);
		}
	}

	public bool IsLastPuzzle
	{
		get
		{
			return currentLevelDB == null ? false : currentLevelDB.GetBoolValue(c_LastPuzzle, false);
		}
	}

	public float MinMarbleSize
	{
		get
		{
			return currentLevelDB == null ? 1.0f : currentLevelDB.GetFloatValue(c_MinMarbleSize, 1.0f);
		}
	}

	public float MaxMarbleSize
	{
		get
		{
			return currentLevelDB == null ? 1.0f : currentLevelDB.GetFloatValue(c_MaxMarbleSize, 1.0f);
		}
	}

	public int NumObstacleMarbles
	{
		get
		{
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue(c_ObstacleCount, 0);
		}
	}

	public int RechargeTime
	{
		get
		{
			return currentLevelDB == null ? 60 : currentLevelDB.GetIntValue(c_Recharge, 60);
		}
	}

	public int LevelDuration
	{
		get
		{
			if (currentLevelDB == null)
				return 60;

			// A free-to-play build shortens levels above absolute index 20 by 10%, truncated. For
			// example, Time 240 at index 25 gives 216, and Time 75 gives 67 (67.5 truncated).
			// Index 20 itself is not reduced.
			if ( this.CurrentLevelIndexAbsolute > 20 && ApplicationState.Instance.IsFreeToPlay)
			{
				return (int)(currentLevelDB.GetIntValue(c_LevelTime, 240) * 0.9f);
			}

			return currentLevelDB.GetIntValue(c_LevelTime, 240);
		}
	}

	public int GetNumLevelsInPuzzle
	{
		get
		{
			// Unlike most getters, this one has no null guard; a puzzle must already be selected.
			return currentPuzzleDB.GetNumSubDB();
		}
	}

	// this is for the new map screen, we setup a puzzle, which is a puzzle counter, so Koi puzzle 1, Koi puzzle2, etc
	public bool SetLevelDB(int index)
	{
		// currentLevelIndex is stored even when the index has no level, so a false return still
		// leaves the index changed.
		currentLevelDB = currentPuzzleDB.GetSubDB(index);
		currentLevelIndex = index;
		
		isFreestyle = false;

		// Reads currentPuzzleDB, so a puzzle must be set first.
		PuzzleName = GetPuzzleImageIndex.ToString();
		LevelDB = currentPuzzleDB.DBName;

		return ( currentLevelDB != null );
	}

	public void SetFreestylePlay(int index)
	{
		// FreePlay is laid out as difficulty nodes, each holding candidate levels.
		Database freestyleDB = masterDB.GetSubDB("FreePlay");
		Utils.Assert(freestyleDB != null, "Unable to locate freestyle database");

		// the 1st level is the difficulty level database (1, 2, 3, etc)
		currentPuzzleDB = freestyleDB.GetSubDB( index );
		Utils.Assert(currentPuzzleDB != null, "Unable to locate difficulty level database " + index);
		// the 2nd level is the current level, picked at random
		int maxLevels = currentPuzzleDB.GetNumSubDB();
		// Random.Range with int bounds excludes the maximum, so a puzzle with 3 levels picks 0, 1
		// or 2. currentLevelIndex, PuzzleName and LevelDB are left unchanged.
		currentLevelDB = currentPuzzleDB.GetSubDB( Random.Range(0, maxLevels) ); 
		isFreestyle = true;

		freestyleIndex = index;
	}

	public  bool IsFreeStylePlay
	{
		get
		{
			return isFreestyle;
		}
	}

	public int CurrentFreestyleIndex
	{
		get
		{
			return freestyleIndex;
		}
	}

	public bool IsPuzzlePieceDone(int index)
	{
		// The caller's index starts at 0, while Piece1/Piece2 values start at 1. For example,
		// index 2 looks for 3 among levels 0 through currentLevelIndex - 1.
		index++; //We need the check against the right number.
		for ( int i = 0; i < currentLevelIndex; ++i )
		{
			//First get the Level db.
			Database db = currentPuzzleDB.GetSubDB( i );

			//Error handeling.
			if( db == null )
				continue;

			//Directly get the pieces we want to the level.
			if( index == db.GetIntValue( c_Piece1, -1 ) || index == db.GetIntValue( c_Piece2, -1 ) )
				return true;
		}

		return false;
	}

	// level hasn't been marked completed yet, we are on this level
	public bool IsPuzzlePieceDoneCompleted(int index)
	{
		index++; //We need the check against the right number.
		int indexToCheck = currentLevelIndex;

		// Once the current level is marked completed, its pieces count as well.
		if( LevelCompleted )
			indexToCheck++;
		
		//If we just completed the level then add one more index.
		for ( int i = 0; i < indexToCheck; ++i )
		{
			//First get the Level db.
			Database db = currentPuzzleDB.GetSubDB( i );

			//Error handeling.
			if( db == null )
				continue;

			//Directly get the pieces we want to the level.
			if( index == db.GetIntValue( c_Piece1, -1 ) || index == db.GetIntValue( c_Piece2, -1 ) )
				return true;
		}

		return false;
	}

	public string CurrentLevelName
	{
		get{ return currentLevelDB.DBName; }
	}

	//Level is completed, go back and revel garden.
	public bool IsPuzzlePieceDoneThisLevel(int index)
	{
		// Unlike the two methods above, this one does not increment the index, so the index is
		// matched against the stored values as given.
		if( LevelCompleted == false )
			return false;

		//Directly get the pieces we want to the level.
		return ( index == currentLevelDB.GetIntValue( c_Piece1, -1 ) || index == currentLevelDB.GetIntValue( c_Piece2, -1 ) );
	}

	public float MaxEmitterVelocity( float defaultVelocity )
	{
		if ( currentLevelDB == null )
		{
			Debug.Log("There is no current level db");
			return defaultVelocity;
		}
		return currentLevelDB.GetFloatValue( c_MaxEmitterVel, defaultVelocity );
	}

	public int NumBallTypes
	{
		get
		{
			return currentLevelDB == null ? 5 : currentLevelDB.GetIntValue(c_BallTypes, 5);
		}
	}

	public int NumBalls
	{
		get
		{
			return currentLevelDB == null ? 20 : currentLevelDB.GetIntValue(c_NumBalls, 20);
		}
	}

	public int NumPuzzlePieces
	{
		get
		{
			return currentLevelDB == null ? 1 : currentLevelDB.GetIntValue(c_NumPuzzles, 1);
		}
	}

	public int NumBombPieces
	{
		get
		{
			if (currentLevelDB == null)
				return 0;

			int store = storeSupport == true ? currentLevelDB.GetIntValue(c_BombsStore, 0) : 0;

			// The setter writes only the base key, so with store support the getter returns more
			// than was set. For example, Bomb 2 and BombNoStore 1 read as 3; setting 3 stores Bomb
			// 3, which then reads as 4. The setter does not mark the database dirty; the same
			// holds for the Fire, Lightning and Hourglass counts.
			return currentLevelDB.GetIntValue(c_Bombs, 0) + store;
		}

		set
		{	
			if ( currentLevelDB != null )
				currentLevelDB.SetIntValue(c_Bombs, value);
		}
	}

	public int NumFirePieces
	{
		get
		{
			if (currentLevelDB == null)
				return 0;

			int store = storeSupport == true ? currentLevelDB.GetIntValue(c_FireStore, 0) : 0;

			return currentLevelDB.GetIntValue(c_Fire, 0) + store;
		}

		set
		{	
			if ( currentLevelDB != null )
				currentLevelDB.SetIntValue(c_Fire, value);
		}
	}

	public int NumRedropPieces
	{
		get
		{
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue(c_Redrop, 0);
		}
	}

	public int NumLightningPieces
	{
		get
		{
			if (currentLevelDB == null)
				return 0;

			int store = storeSupport == true ? currentLevelDB.GetIntValue(c_LightningStore, 0) : 0;

			return currentLevelDB.GetIntValue(c_Lightning, 0) + store;
		}

		set
		{	
			if ( currentLevelDB != null )
				currentLevelDB.SetIntValue(c_Lightning, value);
		}
	}

	public int NumHourglassPieces
	{
		get
		{
			if (currentLevelDB == null)
				return 0;

			int store = storeSupport == true ? currentLevelDB.GetIntValue(c_HourglassStore, 0) : 0;

			return currentLevelDB.GetIntValue(c_Hourglass, 0) + store;
		}

		set
		{	
			if ( currentLevelDB != null )
				currentLevelDB.SetIntValue(c_Hourglass, value);
		}
	}

	public int GetPuzzlePiece(int index)
	{
		if (currentLevelDB != null)
		{
			if (index == 0)
				return currentLevelDB.GetIntValue(c_Piece1, 1);
			
			// Any index other than 0 reads Piece2, which defaults to Piece1's value. For example,
			// Piece1 4 with no Piece2 returns 4 for both indices.
			return currentLevelDB.GetIntValue(c_Piece2, GetPuzzlePiece(0 ));
		}

		return 0;
	}

	public int Lock1Probability
	{
		get
		{
			// Returns -1 both with no level and with the key missing.
			return currentLevelDB == null ? -1 : currentLevelDB.GetIntValue(c_Locked1Probability, -1);
		}
	}

	public float DelayBallDrop
	{
		get
		{
			// Returns 0 with no level, but 4 when the level lacks the key.
			return currentLevelDB == null ? 0 : currentLevelDB.GetFloatValue(c_DelayBallDrop, 4);
		}
	}

	public int Lock2Probability
	{
		get
		{
			// Returns 0 with no level, but -1 when the level lacks the key.
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue(c_Locked2Probability, -1);
		}
	}

	public int FreezeProbability
	{
		get
		{
			return currentLevelDB == null ? -1 : currentLevelDB.GetIntValue(c_Frozen, -1);
		}
	}

	public bool HasSnow
	{
		get
		{
			return currentLevelDB == null ? false : currentLevelDB.GetBoolValue(c_Snow, false);
		}
	}

	public bool HasRain
	{
		get
		{
			return currentLevelDB == null ? false : currentLevelDB.GetBoolValue(c_Rain, false);
		}
	}

	public bool IsMilestone
	{
		get
		{
			return currentLevelDB == null ? false : currentLevelDB.GetBoolValue(c_Milestone, false);
		}
	}

	public bool GetLevelCompleted( int level )
	{
		// Positions past the last level return false rather than throwing.
		Database db = currentPuzzleDB.GetSubDB( level );

		if ( db == null )
			return false;

		return db.GetBoolValue(c_LevelPlayed, false);
	}

	public int GetLevelScore( int level )
	{
		Database db = currentPuzzleDB.GetSubDB( level );

		if ( db == null )
			return 0;

		return db.GetIntValue(c_BestScore, 0);
	}

	// score for the current level
	public int LevelScore
	{
		get
		{
			return currentLevelDB == null ? 0 : currentLevelDB.GetIntValue(c_BestScore, 0);
		}

		set
		{
			// Keeps only the best score: with 500 stored, setting 450 changes nothing. This setter
			// does not mark the database dirty.
			if (value > this.LevelScore && currentLevelDB != null)
			{
				currentLevelDB.SetIntValue(c_BestScore, value);
			}
		}
	}

	// has the current level been completed
	public bool LevelCompleted
	{
		get
		{
			return currentLevelDB == null ? false : currentLevelDB.GetBoolValue(c_LevelPlayed, false);
		}

		set
		{
			Debug.Log("The level is completed.");

			// Freestyle levels are picked at random, so their progress and unlocks are never
			// recorded.
			if ( currentLevelDB == null || IsFreeStylePlay == true ) // if no current db or we are in freestyle mode, don't do anything
				return;

			if ( value )
			{
				// These lowercase keys are read from the level node. They trigger the userDB flags
				// and their story elements only when a level that carries them is completed.
				if (currentLevelDB.GetBoolValue("horseback", false) == true)
				{
					this.IsMonkOnHorse = true;
				}
				
				if (currentLevelDB.GetBoolValue("monkeyking", false) == true)
				{
					this.SetCompanion(0, true);
				}

				if (currentLevelDB.GetBoolValue("piglet", false) == true)
				{
					this.SetCompanion(1, true);
				}

				if (currentLevelDB.GetBoolValue("sandy", false) == true)
				{
					this.SetCompanion(2, true);
				}
			}

			currentLevelDB.SetBoolValue(c_LevelPlayed, value);

			int index = this.CurrentLevelIndexAbsolute;
			// This log runs before NextLevelIndex is updated, so it prints the old value.
			Debug.Log("The current level is: " + index + " and next is: " + NextLevelIndex);
		
			// Runs for true and false alike. For example, absolute index 10 gives 11, and index 71
			// gives 72, which the setter stores as 71.
			NextLevelIndex = index + 1;

			GameState.Instance.MoveCharacterPieces = true;
			this.dbDirty = true;
		}
	}

	public int NextLevelIndex
	{
		get
		{
			return userDB.GetIntValue(c_NextLevel, 0);
		}

		set
		{
			if (value >= 72)
			{
				value = 71;
			}
			userDB.SetIntValue(c_NextLevel, value);
		}
	}

	//For reference to game database.
	public int CurrentLevelIndexAbsolute
	{
		get{ return currentAbsoluteIndex;}
		set{ currentAbsoluteIndex = value; }
	}

	//This is done becuase we need to store some db values for next,
	//but this can change depending on where we are on the map.
	//So we create a reference variable to the index.
	public int CurrentLevelIndex
	{
		get{ return currentLevelIndex; }
	}

#region unity 

	void Awake()
	{
		if( s_DB != null && s_DB != this )
		{
			// Only this component is destroyed, and this happens before setup, so the instance
			// already registered keeps its data.
			Object.DestroyObject(this);
			return;
		}
		
		SetupDatabase( userProfile );

		if( currentPuzzleDB == null )
		{
			// Without a chosen puzzle, Awake selects "Koi" at startLevelIndex so the level getters
			// have data.
			SetPuzzle("Koi");
			SetLevelDB( startLevelIndex );
		}

		s_DB = this;
		
		Object.DontDestroyOnLoad( this );

	}

	void Start()
	{
        // Must run before any power-up count is read for the store totals to be included.
        storeSupport = Store.Instance.CanSupportFeature( Store.StoreCapabilities.IAP );
	}
	
	void Update()
	{
		// Saving here rather than in each setter collapses many changes within one frame into a
		// single write.
		if(dbDirty)
		{
			SaveDatabase();
			dbDirty = false;
		}
	}

#endregion

}
