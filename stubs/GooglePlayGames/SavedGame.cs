// Stand-in for the Google Play Games saved-games API (GooglePlayGames.BasicApi.SavedGame): the types the game uses.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame;

public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }
public enum ConflictResolutionStrategy { UseLongestPlaytime = 1, UseOriginal = 2, UseUnmerged = 3 }

public interface ISavedGameMetadata
{
	bool IsOpen { get; }
	string Filename { get; }
	string Description { get; }
	TimeSpan TotalTimePlayed { get; }
	DateTime LastModifiedTimestamp { get; }
}

public struct SavedGameMetadataUpdate
{
	public string UpdatedDescription { get; private set; }
	public byte[] UpdatedPngCoverImage { get; private set; }
	public TimeSpan? UpdatedPlayedTime { get; private set; }

	public struct Builder
	{
		SavedGameMetadataUpdate update;
		public Builder WithUpdatedDescription(string description) { update.UpdatedDescription = description; return this; }
		public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) { update.UpdatedPngCoverImage = newPngCoverImage; return this; }
		public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { update.UpdatedPlayedTime = newPlayedTime; return this; }
		public SavedGameMetadataUpdate Build() => update;
	}
}

public interface ISavedGameClient
{
	void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
	void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
	void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);
	void Delete(ISavedGameMetadata metadata);
}
