// Stand-in for the Google Play Games saved-games API (GooglePlayGames.BasicApi.SavedGame): each saved game is a file <PlayGamesPlatform.SavesDirectory>/<name>.bin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, InternalError = -1, TimeoutError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime = 1, UseOriginal = 2, UseUnmerged = 3, UseManual = 4, UseLastKnownGood = 5, UseMostRecentlySaved = 6 }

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
}

namespace GooglePlayGames
{
    class SavedGameMetadata : ISavedGameMetadata
    {
        public bool IsOpen { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; } = "";
        public TimeSpan TotalTimePlayed { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }
    }

    class FileSavedGameClient : ISavedGameClient
    {
        static string PathOf(string filename) => Path.Combine(PlayGamesPlatform.SavesDirectory, filename + ".bin");

        static SavedGameRequestStatus Status() =>
            EngineHost.Offline ? SavedGameRequestStatus.TimeoutError
            : !PlayGamesPlatform.Instance.IsAuthenticated() ? SavedGameRequestStatus.AuthenticationError
            : SavedGameRequestStatus.Success;

        static SavedGameMetadata Meta(string filename, bool open) =>
            new SavedGameMetadata { Filename = filename, IsOpen = open, LastModifiedTimestamp = File.GetLastWriteTime(PathOf(filename)) };

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var s = Status();
            if (s == SavedGameRequestStatus.Success && !File.Exists(PathOf(filename)))
            {
                Directory.CreateDirectory(PlayGamesPlatform.SavesDirectory);
                File.WriteAllBytes(PathOf(filename), new byte[0]);
            }
            callback(s, s == SavedGameRequestStatus.Success ? Meta(filename, true) : null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var s = Status();
            if (s != SavedGameRequestStatus.Success) { callback(s, null); return; }
            File.WriteAllBytes(PathOf(metadata.Filename), updatedBinaryData);
            var m = Meta(metadata.Filename, false);
            m.Description = updateForMetadata.UpdatedDescription ?? "";
            m.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime ?? TimeSpan.Zero;
            callback(s, m);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var s = Status();
            completedCallback(s, s == SavedGameRequestStatus.Success ? File.ReadAllBytes(PathOf(metadata.Filename)) : null);
        }

        public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
        {
            var s = Status();
            var list = new List<ISavedGameMetadata>();
            if (s == SavedGameRequestStatus.Success && Directory.Exists(PlayGamesPlatform.SavesDirectory))
                list.AddRange(new DirectoryInfo(PlayGamesPlatform.SavesDirectory).GetFiles("*.bin")
                    .OrderByDescending(f => f.LastWriteTimeUtc).ThenBy(f => f.Name)
                    .Select(f => Meta(Path.GetFileNameWithoutExtension(f.Name), false)));
            callback(s, list);
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            FetchAllSavedGames(DataSource.ReadCacheOrNetwork, (s, list) =>
            {
                if (s != SavedGameRequestStatus.Success) callback((SelectUIStatus)Enum.Parse(typeof(SelectUIStatus), s.ToString()), null);
                else if (list.Count == 0) callback(SelectUIStatus.UserClosedUI, null);
                else callback(SelectUIStatus.SavedGameSelected, list[0]);
            });
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (Status() == SavedGameRequestStatus.Success) File.Delete(PathOf(metadata.Filename));
        }
    }
}
