// Stand-in for the Google Play Games saved-games API (GooglePlayGames.BasicApi.SavedGame): the types the game uses.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame;

public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, AuthenticationError = -3 }
public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, TimeoutError = -2, AuthenticationError = -3 }
public enum ConflictResolutionStrategy { UseLongestPlaytime = 1 }

public interface ISavedGameMetadata
{
	string Filename { get; }
	DateTime LastModifiedTimestamp { get; }
}

public struct SavedGameMetadataUpdate
{
	/// <summary>
	/// The With methods drop their arguments and Build returns an empty update, unlike the plugin,
	/// whose update carries the new description, cover image and played time.
	/// </summary>
	public struct Builder
	{
		public Builder WithUpdatedDescription(string description) => this;
		public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) => this;
		public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) => this;
		public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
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
