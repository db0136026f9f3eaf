using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Models;
using SQLite;

namespace BraroVan.Services
{
    /// <summary>
    /// The app's local sqlite database (sqlite-net): sign-ins, access tokens, this device's
    /// messenger, push tokens, the version answer and the cached home banners. Add*/Update*/Delete*
    /// answer true when a row was written.
    /// </summary>
    public class LocalDataBase
    {
        #region Fields

        private readonly SQLiteAsyncConnection database;

        #endregion

        public LocalDataBase(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
        }

        /// <summary>
        /// Creates the tables that do not exist yet (and adds new columns to existing ones).
        /// </summary>
        public async Task InitializeTables()
        {
            await database.CreateTableAsync<Login>();
            await database.CreateTableAsync<AccessToken>();
            await database.CreateTableAsync<Messenger>();
            await database.CreateTableAsync<Firebase>();
            await database.CreateTableAsync<AppVersion>();
            await database.CreateTableAsync<DownloadedImage>();
        }

        #region Login

        public async Task<bool> AddLogin(Login login)
        {
            return await database.InsertAsync(login) > 0;
        }

        public async Task<bool> UpdateLogin(Login login)
        {
            return await database.UpdateAsync(login) > 0;
        }

        /// <summary>
        /// Marks the sign-in as ended now.
        /// </summary>
        public async Task<bool> UpdateLogout(Login login)
        {
            if (login == null)
            {
                return false;
            }
            login.LogoutOn = DateTime.UtcNow;
            return await database.UpdateAsync(login) > 0;
        }

        public Task<Login> GetLoginOfSpecificUser(long userId)
        {
            return database.Table<Login>().Where(l => l.UserId == userId).OrderByDescending(l => l.LoginOn).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The latest sign-in on this device, whoever made it; null when there is none.
        /// </summary>
        public Task<Login> ReadMostRecentLogin()
        {
            return database.Table<Login>().OrderByDescending(l => l.LoginOn).FirstOrDefaultAsync();
        }

        #endregion

        #region Access token

        /// <summary>
        /// CreatedOn is set to now: every row written holds a token the server has just issued.
        /// </summary>
        public async Task<bool> AddAccessToken(AccessToken accessToken)
        {
            accessToken.CreatedOn = DateTime.UtcNow;
            return await database.InsertAsync(accessToken) > 0;
        }

        /// <summary>
        /// Rewrites the row with accessToken.Id; CreatedOn is set to now, as in AddAccessToken.
        /// </summary>
        public async Task<bool> UpdateAccessToken(AccessToken accessToken)
        {
            accessToken.CreatedOn = DateTime.UtcNow;
            return await database.UpdateAsync(accessToken) > 0;
        }

        public Task<AccessToken> GetAccessTokenOfSpecificUser(long userId)
        {
            return ReadMostRecentAccessToken(userId);
        }

        public Task<AccessToken> ReadMostRecentAccessToken(long userId)
        {
            return database.Table<AccessToken>().Where(a => a.UserId == userId).OrderByDescending(a => a.Id).FirstOrDefaultAsync();
        }

        #endregion

        #region Messenger

        /// <summary>
        /// Stores the messenger the server generated (Id and Guid of obMessenger) as this
        /// device's only messenger row.
        /// </summary>
        public async Task<bool> AddMessengerInfo(obMessenger obMessenger)
        {
            Messenger messenger = new Messenger();
            messenger.MsngrId = Convert.ToInt64(obMessenger.Id);
            messenger.Guid = obMessenger.Guid;
            messenger.CreatedOn = obMessenger.CreatedOn ?? DateTime.UtcNow;
            messenger.MessengerType = Convert.ToByte(obMessenger.MessengerType);
            return await AddMessengerInfoN(messenger);
        }

        /// <summary>
        /// Stores messenger as this device's only messenger row (older rows are removed).
        /// </summary>
        public async Task<bool> AddMessengerInfoN(Messenger messenger)
        {
            await database.DeleteAllAsync<Messenger>();
            return await database.InsertAsync(messenger) > 0;
        }

        public async Task<bool> UpdateMessengerInfo(Messenger messenger)
        {
            return await database.UpdateAsync(messenger) > 0;
        }

        public async Task<bool> DeleteMessengerInfo(Messenger messenger)
        {
            return await database.DeleteAsync(messenger) > 0;
        }

        public Task<Messenger> ReadMessengerInfo()
        {
            return database.Table<Messenger>().OrderByDescending(m => m.Id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// "MsngrId-Guid" of this device's messenger, or "" when there is none.
        /// </summary>
        public async Task<string> ReadMessengerIdAsString()
        {
            Messenger messenger = await ReadMessengerInfo();
            if (messenger == null || messenger.MsngrId <= 0)
            {
                return "";
            }
            return Convert.ToString(messenger.MsngrId) + "-" + messenger.Guid;
        }

        #endregion

        #region Firebase

        /// <summary>
        /// Inserts a new row; a row that already has an Id (it was read or added before) is
        /// rewritten instead, so adding the same object twice keeps one row.
        /// </summary>
        public async Task<bool> AddFirebaseToken(Firebase firebase)
        {
            if (firebase.Id > 0)
            {
                return await UpdateFirebaseToken(firebase);
            }
            return await database.InsertAsync(firebase) > 0;
        }

        public async Task<bool> UpdateFirebaseToken(Firebase firebase)
        {
            return await database.UpdateAsync(firebase) > 0;
        }

        public Task<Firebase> ReadFirebaseToken(string token, long tokenCreationTime)
        {
            return database.Table<Firebase>().Where(f => f.Token == token && f.TokenCreationTime == tokenCreationTime).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The newest row of the token provider (a Models.TokenProvider as a byte).
        /// </summary>
        public Task<Firebase> ReadFirebaseTokenLatest(byte tokenProvider)
        {
            return database.Table<Firebase>().Where(f => f.TokenProvider == tokenProvider).OrderByDescending(f => f.Id).FirstOrDefaultAsync();
        }

        #endregion

        #region App version

        public async Task<bool> AddAppVersion(AppVersion appVersion)
        {
            return await database.InsertAsync(appVersion) > 0;
        }

        public async Task<bool> UpdateAppVersion(AppVersion appVersion)
        {
            return await database.UpdateAsync(appVersion) > 0;
        }

        public async Task<bool> DeleteAppVersion(AppVersion appVersion)
        {
            return await database.DeleteAsync(appVersion) > 0;
        }

        /// <summary>
        /// The row of the given current version and version code; null when there is none.
        /// </summary>
        public Task<AppVersion> ReadAppVersionDetails(string cv, string cvc)
        {
            return database.Table<AppVersion>().Where(a => a.CV == cv && a.CVC == cvc).OrderByDescending(a => a.Id).FirstOrDefaultAsync();
        }

        public Task<List<AppVersion>> ReadAppVersionAll()
        {
            return database.Table<AppVersion>().ToListAsync();
        }

        #endregion

        #region Downloaded images

        public Task<List<DownloadedImage>> ReadDownloadedImagesAll()
        {
            return database.Table<DownloadedImage>().ToListAsync();
        }

        /// <summary>
        /// At most count images that may be shown (enabled and activated), most recently
        /// activated first.
        /// </summary>
        public Task<List<DownloadedImage>> ReadDownloadedImagesForDisplay(int count)
        {
            return database.Table<DownloadedImage>().Where(i => i.IsEnabled && i.ActivatedTS > 0).OrderByDescending(i => i.ActivatedTS).Take(count).ToListAsync();
        }

        public async Task<bool> InsertOrReplaceDownloadedImage(DownloadedImage image)
        {
            return await database.InsertOrReplaceAsync(image) > 0;
        }

        /// <summary>
        /// Removes the images that may no longer be shown (disabled or not activated), as the
        /// home banner list does after a refresh from the server.
        /// </summary>
        public async Task<bool> SyncLocalImagesDB()
        {
            await database.ExecuteAsync("DELETE FROM DownloadedImage WHERE IsEnabled = 0 OR ActivatedTS <= 0");
            return true;
        }

        #endregion
    }
}
