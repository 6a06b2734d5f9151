/*
 * Holds per-player bowling records as a tree: a match info owns games, a game owns frames, a frame
 * owns throws, and a throw keeps its starting and toppled pin layouts. Each level has two
 * encodings. One is a bit-packed form through Writer/Reader led by a version byte, used for saved
 * strings. The other is a byte-per-field form for Photon's StreamBuffer, where each
 * PhotonSerialize returns its byte count by adding its children's counts. Both frame writers leave
 * out a last throw that has no toppled layout yet. Helper methods derive score marks, strike runs
 * and cleared or closed counts from the stored throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BitStore;

// -- Player Data -------------------------------------------------------------
public class PlayerFrameInfo : Serializable
{
	/// <summary>
	/// Written as a single bit. PlayerGameInfo.TotalFramesCleared reads it only for the last frame.
	/// </summary>
	public	bool						isCleared;
	private	List<PlayerThrowInfo>		_throws;

	// -- Life Cycle ----------------------------------

	public PlayerFrameInfo() 
	{ 
		_throws = new List<PlayerThrowInfo>();
	}

	/// <summary>
	/// The throw list is created inside RestoreVersion1, not here.
	/// </summary>
	public PlayerFrameInfo(Reader reader) 
	{ 
		Restore(reader);
	}

	// -- Accessors -----------------------------------

	public List<PlayerThrowInfo> throws { get { return _throws; } }

	// -- Serialization -------------------------------

	public void Serialize(Writer writer)
	{
		// Layout is a version byte, one bit for isCleared, an 8-bit throw count (up to 255), then
		// each throw.
		writer.WriteByteAlignedInteger(1, 1); // Version

		writer.WriteBits(isCleared ? 1UL : 0UL, 1);

		// If the last throw isn't finished, we need to remove it.
		int throwsCount = _throws.Count;
		if (throwsCount > 0)
		{
			PlayerThrowInfo lastThrow = _throws[throwsCount-1];
			if (!lastThrow.IsThrowFinished())
				--throwsCount;
		}

		// The reduced count keeps the count and the throws that follow consistent. With three
		// throws and an unfinished third, 2 is written and only the first two throws follow.
		writer.WriteBits((ulong)throwsCount, 8);
		for (int throwInd = 0; throwInd < throwsCount; ++throwInd)
			_throws[throwInd].Serialize(writer);
	}

	public void Restore(Reader reader)
	{
		// The version is read so that the bit fields start at the right position. Only the
		// version-1 layout is parsed.
		int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(1);
		RestoreVersion1(reader, versionBeingLoaded);
	}

	private void RestoreVersion1(Reader reader, int versionBeingLoaded)
	{
		isCleared = reader.ReadBits(1) == 1;

		// A fresh list replaces whatever throws the object held before.
		_throws = new List<PlayerThrowInfo>();
		int throwsCount = (int)reader.ReadBits(8);
		for (int throwInd = 0; throwInd < throwsCount; ++throwInd)
			_throws.Add(new PlayerThrowInfo(reader));
	}

	/// <summary>
	/// Writes a flag byte, a count byte and then each throw, so the returned length is 2 plus the
	/// lengths returned for the throws.
	/// </summary>
	public static short PhotonSerialize(ExitGames.Client.Photon.StreamBuffer outStream, object customObject)
	{
		short serializedLength = 0;

		PlayerFrameInfo frameInfo = (PlayerFrameInfo)customObject;

		outStream.WriteByte(frameInfo.isCleared ? (byte)1 : (byte)0);
		++serializedLength;

		// If the last throw isn't finished, we need to remove it.
		int throwsCount = frameInfo.throws.Count;
		if (throwsCount > 0 && !frameInfo.LastThrow.IsThrowFinished())
			--throwsCount;

		outStream.WriteByte((byte)throwsCount);
		++serializedLength;
		for (int throwInd = 0; throwInd < throwsCount; ++throwInd)
			serializedLength += PlayerThrowInfo.PhotonSerialize(outStream, frameInfo.throws[throwInd]);

		return serializedLength;
	}

	/// <summary>
	/// Reads in the same order PhotonSerialize writes. length is passed down unchanged.
	/// </summary>
	public static object PhotonDeserialize(ExitGames.Client.Photon.StreamBuffer inStream, short length)
	{
		PlayerFrameInfo frameInfo = new PlayerFrameInfo();
		
		frameInfo.isCleared = inStream.ReadByte() == 1;

		frameInfo._throws = new List<PlayerThrowInfo>();
		int throwsCount = inStream.ReadByte();
		for (int throwInd = 0; throwInd < throwsCount; ++throwInd)
		{
			PlayerThrowInfo throwInfo = (PlayerThrowInfo)PlayerThrowInfo.PhotonDeserialize(inStream, length);
			frameInfo._throws.Add(throwInfo);
		}

		return frameInfo;
	}


	// -- Tool Methods --------------------------------

	public PlayerThrowInfo LastThrow
	{
		get
		{
			if (throws.Count <= 0)
				return null;
			return throws[throws.Count-1];
		}
	}

	/// <summary>
	/// The new throw has no toppled layout, so IsThrowFinished stays false until ToppledPinLayout
	/// is set.
	/// </summary>
	public void AddThrow(PinLayout startingPinLayout)
	{
		PlayerThrowInfo newThrow = new PlayerThrowInfo(startingPinLayout);
		throws.Add(newThrow);
	}

	public string PointsDescriptionForThrowNumber(int throwNumberInFrame)
	{
		// throwNumberInFrame is 1-based and must lie between 1 and the throw count.
		PlayerThrowInfo throwInfo = throws[throwNumberInFrame-1];

		// When the throw isn't done we don't show anything
		if (GameRulesJudicator.PointsForThrow(throwInfo) == GameRulesJudicator.SCORE_NOT_SET)
			return string.Empty;

		// Throw 1 toppling all its pins gives "X". A later throw gives "X" if the throw before it
		// also toppled all its pins (a fresh rack). A third throw after a partial second throw
		// shows its points. Any other all-pins throw gives "/". A partial throw shows its points,
		// or "-" for zero.
		if (throwInfo.AreAllPinsToppled())
		{
			// "X" for first throw
			if (throwNumberInFrame == 1)
				return "X";

			// "X" for second throw of an extra frame
			PlayerThrowInfo previousThrowInfo = throws[throwNumberInFrame-2];
			if (previousThrowInfo.AreAllPinsToppled())
				return "X";

			// Third throw of an extra throw is an actual number
			if (throwNumberInFrame == 3)
				return string.Format("{0}", GameRulesJudicator.PointsForThrow(throwInfo));

			return "/";
		}
		else
		{
			int points = GameRulesJudicator.PointsForThrow(throwInfo);
			if (points > 0)
				return string.Format("{0}", GameRulesJudicator.PointsForThrow(throwInfo));
			return "-";
		}
	}

	/// <summary>
	/// Walks from the newest throw back. Each throw that toppled all its pins adds one. The first
	/// that did not ends the walk and returns the count minus one, never below 0. For a partial
	/// throw followed by two full ones the walk sees 2 and returns 1; three full throws return 3.
	/// </summary>
	public int TotalStrikesInARow()
	{
		List<PlayerThrowInfo> reverseThrows = new List<PlayerThrowInfo>();
		reverseThrows.AddRange(throws);
		reverseThrows.Reverse();

		int totalStrikesInARow = 0;
		foreach (PlayerThrowInfo thisThrow in reverseThrows)
		{
			if (!thisThrow.AreAllPinsToppled())
				return Mathf.Max(0, --totalStrikesInARow);

			++totalStrikesInARow;
		}

		return totalStrikesInARow;
	}

	/// <summary>
	/// True when the last throw toppled every pin it faced, such as a strike or a spare. False when
	/// the frame has no throws.
	/// </summary>
	public bool IsClosed()
	{
		if (throws.Count <= 0)
			return false;

		PlayerThrowInfo lastThrow = throws[throws.Count-1];
		return lastThrow.AreAllPinsToppled();
	}
}

public class PlayerGameInfo : Serializable
{
	public	Strike.eGameRules	gameRules;
	public	Strike.eLevel		level;
	public	int					totalFrames;
	public  int					totalAttemptsRemaining;
	public  int					totalContinuesRemaining;
	private List<PlayerFrameInfo> _frames;

	// -- Life Cycle ----------------------------------

	public PlayerGameInfo() 
	{ 
		_frames = new List<PlayerFrameInfo>();
	}

	/// <summary>
	/// Attempts and continues start at 0 and the frame list starts empty.
	/// </summary>
	public PlayerGameInfo(Strike.eGameRules GameRules, int TotalFrames, Strike.eLevel Level = Strike.eLevel.NA) 
	{ 
		gameRules = GameRules;
		level = Level;
		totalFrames = TotalFrames;
		_frames = new List<PlayerFrameInfo>();
	}

	public PlayerGameInfo(Reader reader) 
	{ 
		Restore(reader);
	}

	// -- Accessors -----------------------------------

	public List<PlayerFrameInfo> frames { get { return _frames; } }


	// -- Serialization -------------------------------

	public void Serialize(Writer writer)
	{
		// Version 2 layout is 8 bits of rules, 4 of level, 8 of totalFrames, 4 each of attempts
		// and continues, an 8-bit frame count, then the frames. The widths bound level, attempts
		// and continues to 0–15.
		writer.WriteByteAlignedInteger(2UL, 1); // Version
		writer.WriteBits((ulong)gameRules, 8);
		writer.WriteBits((ulong)level, 4);
		writer.WriteBits((ulong)totalFrames, 8);
		writer.WriteBits((ulong)totalAttemptsRemaining, 4);
		writer.WriteBits((ulong)totalContinuesRemaining, 4);

		// A game which hasn't started doesn't have its list of frames initiated
		writer.WriteBits(_frames == null ? 0UL : (ulong)_frames.Count, 8);

		if (_frames != null)
		{
			foreach (PlayerFrameInfo thisFrame in _frames)
				thisFrame.Serialize(writer);
		}
	}

	public void Restore(Reader reader)
	{
		int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(1);
		// RestoreVersion2 handles both versions, falling back to RestoreVersion1 for version 1.
		RestoreVersion2(reader, versionBeingLoaded);
	}

	private void RestoreVersion1(Reader reader, int versionBeingLoaded)
	{
		gameRules = (Strike.eGameRules)reader.ReadBits(8);

		ulong levelAsULong = reader.ReadBits(4);
		if (levelAsULong == 15UL) // In a previous version, we used to reserve 15 as the invalid number.
			level = Strike.eLevel.NA;
		else
			level = (Strike.eLevel)levelAsULong;

		// The 10 bits are read and discarded only to keep the reader aligned with the fields that
		// follow.
		reader.ReadBits(10); // Used to be called "frames", which is unused.

		totalAttemptsRemaining = (int)reader.ReadBits(4);
		totalContinuesRemaining = (int)reader.ReadBits(4);

		_frames = new List<PlayerFrameInfo>();
		int framesCount = (int)reader.ReadBits(8);
		for (int frameInd = 0; frameInd < framesCount; ++frameInd)
			_frames.Add(new PlayerFrameInfo(reader));
	}

	private void RestoreVersion2(Reader reader, int versionBeingLoaded)
	{
		// Version 1 data carries no frame total, so 10 is set after reading.
		if (versionBeingLoaded == 1)
		{
			RestoreVersion1(reader, versionBeingLoaded);
			totalFrames = 10;
			return;
		}

		gameRules = (Strike.eGameRules)reader.ReadBits(8);

		ulong levelAsULong = reader.ReadBits(4);
		if (levelAsULong == 15UL) // In a previous version, we used to reserve 15 as the invalid number.
			level = Strike.eLevel.NA;
		else
			level = (Strike.eLevel)levelAsULong;

		totalFrames = (int)reader.ReadBits(8);

		totalAttemptsRemaining = (int)reader.ReadBits(4);
		totalContinuesRemaining = (int)reader.ReadBits(4);

		_frames = new List<PlayerFrameInfo>();
		int framesCount = (int)reader.ReadBits(8);
		for (int frameInd = 0; frameInd < framesCount; ++frameInd)
			_frames.Add(new PlayerFrameInfo(reader));
	}

	/// <summary>
	/// Writes five single-byte fields and a frame count byte, then each frame. The returned length
	/// is 6 plus the frames' lengths. Each value is cast to a byte.
	/// </summary>
	public static short PhotonSerialize(ExitGames.Client.Photon.StreamBuffer outStream, object customObject)
	{
		short serializedLength = 0;

		PlayerGameInfo gameInfo = (PlayerGameInfo)customObject;

		outStream.WriteByte((byte)gameInfo.gameRules);
		++serializedLength;

		outStream.WriteByte((byte)gameInfo.level);
		++serializedLength;

		outStream.WriteByte((byte)gameInfo.totalFrames);
		++serializedLength;

		outStream.WriteByte((byte)gameInfo.totalAttemptsRemaining);
		++serializedLength;

		outStream.WriteByte((byte)gameInfo.totalContinuesRemaining);
		++serializedLength;

		int framesCount = gameInfo.frames == null ? 0 : gameInfo.frames.Count;
		outStream.WriteByte((byte)framesCount);
		++serializedLength;

		if (gameInfo.frames != null)
		{
			foreach (PlayerFrameInfo thisFrame in gameInfo.frames)
				serializedLength += PlayerFrameInfo.PhotonSerialize(outStream, thisFrame);
		}

		return serializedLength;
	}

	public static object PhotonDeserialize(ExitGames.Client.Photon.StreamBuffer inStream, short length)
	{
		PlayerGameInfo gameInfo = new PlayerGameInfo();
		
		gameInfo.gameRules = (Strike.eGameRules)inStream.ReadByte();
		gameInfo.level = (Strike.eLevel)inStream.ReadByte();
		gameInfo.totalFrames = inStream.ReadByte();
		gameInfo.totalAttemptsRemaining = inStream.ReadByte();
		gameInfo.totalContinuesRemaining = inStream.ReadByte();
		// The list is always created, so frames is never null after a Photon read even with zero
		// frames.
		gameInfo._frames = new List<PlayerFrameInfo>();
		int framesCount = inStream.ReadByte();
		for (int frameInd = 0; frameInd < framesCount; ++frameInd)
		{
			PlayerFrameInfo frameInfo = (PlayerFrameInfo)PlayerFrameInfo.PhotonDeserialize(inStream, length);
			gameInfo._frames.Add(frameInfo);
		}

		return gameInfo;
	}

    // -- Tool Methods --------------------------------

    public void AddFrame()
    {
        PlayerFrameInfo newFrame = new PlayerFrameInfo();
        frames.Add(newFrame);
    }

    public PlayerFrameInfo LastFrame()
    {
        if (frames.Count == 0)
            return null;
        return frames[frames.Count-1];
    }

    /// <summary>
    /// The 1-based number of the last frame, equal to the frame count, or 0 when there are none.
    /// </summary>
    public int LastFrameNumber()
    {
        return frames.Count;
    }

    public List<PlayerThrowInfo> AllThrows()
    {
        List<PlayerThrowInfo> allThrows = new List<PlayerThrowInfo>();
        foreach (PlayerFrameInfo frame in frames)
            allThrows.AddRange(frame.throws);
        return allThrows;
    }

    /// <summary>
    /// Counts every frame except an uncleared last one. With 4 frames and the last not cleared, the
    /// result is 3. Needs at least one frame, since LastFrame() is dereferenced.
    /// </summary>
    public int TotalFramesCleared()
    {
        int count = frames.Count;
        if (!LastFrame().isCleared)
            count = Mathf.Max(count-1, 0);
        return count;
    }

    /// <summary>
    /// Given how TotalFramesCleared counts, this is true exactly when the last frame is cleared.
    /// </summary>
    public bool AreAllFramesCleared()
    {
        return TotalFramesCleared() == frames.Count;
    }

	/// <summary>
	/// True for a game with no frames.
	/// </summary>
	public bool AreAllFramesClosed()
	{
		foreach (PlayerFrameInfo frame in frames)
		{
			if (!frame.IsClosed())
				return false;
		}
		return true;
	}    

	public int TotalLaunchBallFailures()
	{
		int count = 0;
		List<PlayerThrowInfo> allThrows = AllThrows();
		foreach (PlayerThrowInfo thisThrow in allThrows)
		{
			if (thisThrow.failedToLaunchInTime)
				count++;
		}
		return count;
	}
}

public class PlayerMatchInfo : Serializable
{
	/// <summary>
	/// Saved in 4 bits by version 2 and in 3 bits by version 1.
	/// </summary>
	public	Strike.ePlayResult	result;
	public	bool				isNewHighScore;
	public  int					totalNewAchievements;
	private	List<PlayerGameInfo> _games;

	// -- Life Cycle ----------------------------------

	public PlayerMatchInfo() 
	{ 
		// A new match info starts with no games and a result of StillPlaying.
		_games = new List<PlayerGameInfo>();
		result = Strike.ePlayResult.StillPlaying;
	}

	public PlayerMatchInfo(Reader reader) 
	{ 
		Restore(reader);
	}

	// -- Accessors -----------------------------------

	public List<PlayerGameInfo> games { get { return _games; } }

	// -- Serialization -------------------------------

	public void Serialize(Writer writer)
	{
		// Version 2 layout is 4 bits of result, 1 bit for the high-score flag, 8 bits of
		// achievements, a 4-bit game count (up to 15), then each game.
		writer.WriteByteAlignedInteger(2UL, 1); // Version

		writer.WriteBits((ulong)result, 4);
		writer.WriteBits(isNewHighScore ? 1UL : 0UL, 1);
		writer.WriteBits((ulong)totalNewAchievements, 8);

		// No list of games (e.g. practice mode)
		writer.WriteBits(games == null ? 0UL : (ulong)games.Count, 4);

		if (games != null)
		{
			foreach (PlayerGameInfo thisGame in games)
				thisGame.Serialize(writer);
		}
	}

	public void Restore(Reader reader)
	{
		int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(1);
		_games = new List<PlayerGameInfo>();
		RestoreVersion2(reader, versionBeingLoaded);
	}

	private void RestoreVersion1(Reader reader, int versionBeingLoaded)
	{
		// Version 1 packed the result into 3 bits, one fewer than version 2.
		result = (Strike.ePlayResult)reader.ReadBits(3);
		isNewHighScore = reader.ReadBits(1) == 1;
		totalNewAchievements = (int)reader.ReadBits(8);

		int gamesCount = (int)reader.ReadBits(4);
		// Restore starts _games empty, so a count of zero leaves no games.
		if (gamesCount > 0)
		{
			_games = new List<PlayerGameInfo>();
			for (int gameInd = 0; gameInd < gamesCount; ++gameInd)
				games.Add(new PlayerGameInfo(reader));
		}
	}

	private void RestoreVersion2(Reader reader, int versionBeingLoaded)
	{
		if (versionBeingLoaded == 1)
		{
			RestoreVersion1(reader, versionBeingLoaded);
			return;
		}

		result = (Strike.ePlayResult)reader.ReadBits(4);
		isNewHighScore = reader.ReadBits(1) == 1;
		totalNewAchievements = (int)reader.ReadBits(8);

		int gamesCount = (int)reader.ReadBits(4);
		if (gamesCount > 0)
		{
			_games = new List<PlayerGameInfo>();
			for (int gameInd = 0; gameInd < gamesCount; ++gameInd)
				games.Add(new PlayerGameInfo(reader));
		}
	}

	/// <summary>
	/// Writes three single-byte fields and a game count byte, then each game. The returned length
	/// is 4 plus the games' lengths.
	/// </summary>
	public static short PhotonSerialize(ExitGames.Client.Photon.StreamBuffer outStream, object customObject)
	{
		short serializedLength = 0;

		PlayerMatchInfo matchInfo = (PlayerMatchInfo)customObject;

		outStream.WriteByte((byte)matchInfo.result);
		++serializedLength;

		outStream.WriteByte((byte)(matchInfo.isNewHighScore ? 1 : 0));
		++serializedLength;

		outStream.WriteByte((byte)matchInfo.totalNewAchievements);
		++serializedLength;

		// No game info list (e.g. practice mode).
		int gamesCount = matchInfo.games == null ? 0 : matchInfo.games.Count;
		outStream.WriteByte((byte)gamesCount);
		++serializedLength;

		if (matchInfo.games != null)
		{
			foreach (PlayerGameInfo thisGame in matchInfo.games)
				serializedLength += PlayerGameInfo.PhotonSerialize(outStream, thisGame);
		}

		return serializedLength;
	}

	public static object PhotonDeserialize(ExitGames.Client.Photon.StreamBuffer inStream, short length)
	{
		// The default constructor supplies an empty game list, so zero games leaves an empty list
		// rather than null.
		PlayerMatchInfo matchInfo = new PlayerMatchInfo();
		
		matchInfo.result = (Strike.ePlayResult)inStream.ReadByte();
		matchInfo.isNewHighScore = inStream.ReadByte() == 1;
		matchInfo.totalNewAchievements = inStream.ReadByte();
		int gameCount = inStream.ReadByte();
		if (gameCount > 0)
		{
			matchInfo._games = new List<PlayerGameInfo>();
			for (int gameInd = 0; gameInd < gameCount; ++gameInd)
			{
				PlayerGameInfo gameInfo = (PlayerGameInfo)PlayerGameInfo.PhotonDeserialize(inStream, length);
				matchInfo._games.Add(gameInfo);
			}
		}

		return matchInfo;
	}

	// -- Tool Methods --------------------------------
	
	public PlayerGameInfo LastGame
	{
		get
		{
			if (games.Count == 0)
				return null;
			return games[games.Count-1];
		}
	}

	/// <summary>
	/// Null when there is no game or the last game has no frames.
	/// </summary>
	public PlayerFrameInfo LastFrame
	{
		get
		{
			PlayerGameInfo lastGame = LastGame;
			if (lastGame == null)
				return null;
			if (lastGame.frames.Count == 0)
				return null;
			return lastGame.frames[lastGame.frames.Count-1];
		}
	}

	/// <summary>
	/// Null when any step from game to frame to throw is missing.
	/// </summary>
	public PlayerThrowInfo LastThrow
	{
		get
		{
			PlayerFrameInfo lastFrame = LastFrame;
			if (lastFrame == null)
				return null;
			if (lastFrame.throws.Count == 0)
				return null;
			return lastFrame.throws[lastFrame.throws.Count-1];
		}
	}

	public void AddGame(PlayerGameInfo gameInfo)
	{
		games.Add(gameInfo);
	}
}

public class PlayerThrowInfo : Serializable
{
	/// <summary>
	/// Used only by the Photon encoding, which packs three flags into one byte.
	/// </summary>
	[Flags]
	enum eBitField
	{
		hasToppledPinLayout				= 1 << 0, // Can't use toppledPinLayout!=null, because we have to serialize to CP first before the toppled pin layout is created.
		failedToLaunchInTime			= 1 << 1,
		ballLandedInGutter				= 1 << 2,
	};

	// This will be set to the replay sequence GUID that will be used when replaying this throw.
	public	string				replaySequenceGUID;

	/// <summary>
	/// The pins standing before the throw. The save writer dereferences it, so it must be set
	/// before Serialize.
	/// </summary>
	private	PinLayout			startingPinLayout;
	/// <summary>
	/// Null until the throw ends. Its presence is what IsThrowFinished tests.
	/// </summary>
	private PinLayout			toppledPinLayout;
	public	bool				failedToLaunchInTime;
	public  bool				ballLandedInGutter;

	// -- Data below is not serialized

	private PinLayout			remainingPinLayout;

	// -- Life Cycle ----------------------------------

	public PlayerThrowInfo() { }

	public PlayerThrowInfo(PinLayout pinLayout) 
	{ 
		startingPinLayout = pinLayout;
	}

	public PlayerThrowInfo(Reader reader) 
	{ 
		Restore(reader);
	}

	// -- Serialization -------------------------------

	public void Serialize(Writer writer)
	{
		// Layout is a version byte, the starting layout, a presence bit with an optional toppled
		// layout, then the two flag bits. replaySequenceGUID is not written.
		writer.WriteByteAlignedInteger(1UL, 1); // Version

		startingPinLayout.Serialize(writer);

		// toppledPinLayout may not be serialized.
		if (toppledPinLayout != null)
		{
			writer.WriteBits(1, 1);
			toppledPinLayout.Serialize(writer);
		}
		else
			writer.WriteBits(0, 1);


		writer.WriteBits(failedToLaunchInTime ? 1UL : 0UL, 1);
		writer.WriteBits(ballLandedInGutter ? 1UL : 0UL, 1);
	}

	public void Restore(Reader reader)
	{
		int versionBeingLoaded = (int)reader.ReadByteAlignedInteger(1);
		RestoreVersion1(reader, versionBeingLoaded);
	}

	private void RestoreVersion1(Reader reader, int versionBeingLoaded)
	{
		startingPinLayout = new PinLayout(reader);
		bool hasToppledPinLayout = reader.ReadBits(1) == 1;
		if (hasToppledPinLayout)
			toppledPinLayout = new PinLayout(reader);
		else
			toppledPinLayout = null;

		// Clearing the cache makes RemainingPinLayout recompute from the restored layouts.
		remainingPinLayout = null;

		failedToLaunchInTime = reader.ReadBits(1) == 1;
		ballLandedInGutter = reader.ReadBits(1) == 1;
	}

	/// <summary>
	/// Writes the flag byte, then the starting layout and the toppled layout when present. The
	/// returned length is 1 plus the layout lengths.
	/// </summary>
	public static short PhotonSerialize(ExitGames.Client.Photon.StreamBuffer outStream, object customObject)
	{
		short serializedLength = 0;

		PlayerThrowInfo throwInfo = (PlayerThrowInfo)customObject;

		eBitField bitfield = 0;
		if (throwInfo.toppledPinLayout != null)
			bitfield |= eBitField.hasToppledPinLayout;
		if (throwInfo.failedToLaunchInTime)
			bitfield |= eBitField.failedToLaunchInTime;
		if (throwInfo.ballLandedInGutter)
			bitfield |= eBitField.ballLandedInGutter;
		outStream.WriteByte((byte)bitfield);
		++serializedLength;

		serializedLength += PinLayout.PhotonSerialize(outStream, throwInfo.startingPinLayout);
		if (throwInfo.toppledPinLayout != null)
			serializedLength += PinLayout.PhotonSerialize(outStream, throwInfo.toppledPinLayout);

		return serializedLength;
	}

	public static object PhotonDeserialize(ExitGames.Client.Photon.StreamBuffer inStream, short length)
	{
		PlayerThrowInfo throwInfo = new PlayerThrowInfo();
		
		// The flags come first because they decide whether a toppled layout follows.
		eBitField bitfield = (eBitField)inStream.ReadByte();
		throwInfo.failedToLaunchInTime = (bitfield & eBitField.failedToLaunchInTime) == eBitField.failedToLaunchInTime;
		throwInfo.ballLandedInGutter = (bitfield & eBitField.ballLandedInGutter) == eBitField.ballLandedInGutter;

		throwInfo.startingPinLayout = (PinLayout)PinLayout.PhotonDeserialize(inStream, length);

		if ((bitfield & eBitField.hasToppledPinLayout) == eBitField.hasToppledPinLayout)
			throwInfo.ToppledPinLayout = (PinLayout)PinLayout.PhotonDeserialize(inStream, length);

		return throwInfo;
	}

	// -- Copy ----------------------------------------

	public void Copy(PlayerThrowInfo otherThrowInfo)
	{
		// Layouts are shared by reference; replaySequenceGUID is not copied and the cached remaining
		// layout is cleared.
		startingPinLayout = otherThrowInfo.startingPinLayout;
		toppledPinLayout = otherThrowInfo.toppledPinLayout;
		failedToLaunchInTime = otherThrowInfo.failedToLaunchInTime;
		ballLandedInGutter = otherThrowInfo.ballLandedInGutter;
		remainingPinLayout = null;
	}

	// -- Accessors -----------------------------------

	public PinLayout StartingPinLayout			{ get { return startingPinLayout; } }
	public PinLayout ToppledPinLayout			{ get { return toppledPinLayout; } set { toppledPinLayout = value; } }

	/// <summary>
	/// While the throw is unfinished this returns the starting layout without caching it.
	/// Afterwards it computes the pins in the starting layout that were not toppled, once. Starting
	/// pins 1–10 with 1, 2 and 3 toppled leave 4–10.
	/// </summary>
	public PinLayout RemainingPinLayout			
	{ 
		get
		{ 
			if (remainingPinLayout == null)
			{
				if (toppledPinLayout == null)
					return startingPinLayout;

				List<Strike.PinNumber> remainingPinNumbers = new List<Strike.PinNumber>();
				foreach (Strike.PinNumber pinNumber in startingPinLayout.pinNumbers)
				{
                    if (!toppledPinLayout.Contains(pinNumber))
						remainingPinNumbers.Add(pinNumber);
				}
				// The new layout keeps the starting layout's pin limit.
				remainingPinLayout = new PinLayout(remainingPinNumbers, startingPinLayout.MaxPinNumberAllowed);
			}
			return remainingPinLayout;
		}	
	}

	// -- Tool Methods --------------------------------

	public bool IsThrowFinished()
	{
		return toppledPinLayout != null;
	}

	/// <summary>
	/// False while either layout is missing. Otherwise true when the toppled layout equals the
	/// starting one, so a starting layout of 7 and 10 with both toppled counts as all pins down.
	/// </summary>
	public bool AreAllPinsToppled()
	{
		if (startingPinLayout == null || toppledPinLayout == null)
			return false;
		return toppledPinLayout.Equals(startingPinLayout);
	}
}
