// Stand-in for the Google Play Games saved-games service: each saved game is the file <PlayGamesPlatform.SavesDirectory>/<name>.bin; FetchAllSavedGames lists them by name, as the service promises no order; offline answers TimeoutError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames;

class FileSavedGameClient : ISavedGameClient
{
	class Metadata : ISavedGameMetadata
	{
		public string Filename { get; set; }
		public DateTime LastModifiedTimestamp { get; set; }
	}

	static string PathOf(string filename) => Path.Combine(PlayGamesPlatform.SavesDirectory, filename + ".bin");
	static Metadata Meta(string filename) => new Metadata { Filename = filename, LastModifiedTimestamp = File.GetLastWriteTime(PathOf(filename)) };

	static SavedGameRequestStatus Status() =>
		EngineHost.Offline ? SavedGameRequestStatus.TimeoutError : PlayGamesPlatform.Instance.IsAuthenticated() ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;

	/// <summary>
	/// The data source and conflict strategy are ignored here. Each save is one local file, so
	/// there is never a conflict to resolve, unlike the plugin, which merges conflicting cloud
	/// copies.
	/// </summary>
	public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
	{
		var s = Status();
		if (s == SavedGameRequestStatus.Success && !File.Exists(PathOf(filename)))
		{
			Directory.CreateDirectory(PlayGamesPlatform.SavesDirectory);
			File.WriteAllBytes(PathOf(filename), new byte[0]);
		}
		callback(s, s == SavedGameRequestStatus.Success ? Meta(filename) : null);
	}

	public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
	{
		var s = Status();
		if (s != SavedGameRequestStatus.Success)
		{
			callback(s, null);
			return;
		}
		File.WriteAllBytes(PathOf(metadata.Filename), updatedBinaryData);
		callback(s, Meta(metadata.Filename));
	}

	public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
	{
		var s = Status();
		completedCallback(s, s == SavedGameRequestStatus.Success ? File.ReadAllBytes(PathOf(metadata.Filename)) : null);
	}

	public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
	{
		var s = Status();
		var dir = new DirectoryInfo(PlayGamesPlatform.SavesDirectory);
		var files = s == SavedGameRequestStatus.Success && dir.Exists ? dir.GetFiles("*.bin").OrderBy(f => f.Name) : Enumerable.Empty<FileInfo>();
		callback(s, files.Select(f => (ISavedGameMetadata)Meta(Path.GetFileNameWithoutExtension(f.Name))).ToList());
	}

	/// <summary>
	/// No UI is shown, unlike the plugin. The first save by name is picked, and an empty list
	/// counts as the user closing the UI.
	/// </summary>
	public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
	{
		FetchAllSavedGames(DataSource.ReadCacheOrNetwork, (s, list) =>
		{
			if (s != SavedGameRequestStatus.Success) callback(Enum.Parse<SelectUIStatus>(s.ToString()), null);
			else if (list.Count == 0) callback(SelectUIStatus.UserClosedUI, null);
			else callback(SelectUIStatus.SavedGameSelected, list[0]);
		});
	}

	public void Delete(ISavedGameMetadata metadata)
	{
		if (Status() == SavedGameRequestStatus.Success) File.Delete(PathOf(metadata.Filename));
	}
}
