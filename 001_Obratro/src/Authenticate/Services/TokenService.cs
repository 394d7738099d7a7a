/*
 * Loads saved tokens from tokens.json into an in-memory list and exposes one live token per
 * DomainType through ChannelToken. It also keeps both collections in step when a channel logs out.
 * GetTokenAsync must run before the other members, because it is the only place ChannelToken is
 * created and TokenResource is filled. For each saved token it compares elapsed minutes with
 * ExpiresIn. It then either registers a refresh timer on RefreshTokenHelper for the minutes left
 * or, for expired Twitch and Facebook tokens, refreshes at once. Logout removes a token from both
 * collections, and RemoveTokenResourceAsync then writes the list back to disk.
 */
using Authenticate.Dialogs;
using Authenticate.Enums;
using Authenticate.Helpers;
using Authenticate.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Authenticate.Services {
    public partial class TokenService {
        /// <summary>
        /// Built in the constructor with a reference back to this service. GetTokenAsync registers
        /// per-channel refresh timers on it, and Logout stops the Twitch, Facebook, YouTube and
        /// Dailymotion timers.
        /// </summary>
        private readonly RefreshTokenHelper refreshTokenHelper;
        /// <summary>
        /// One active token per domain. It is null until GetTokenAsync runs, so Logout,
        /// AddChannelToken and IsTokenChannelAvaiable depend on that call having happened first.
        /// </summary>
        internal Dictionary<DomainType, TokenModel> ChannelToken { get; private set; }
        /// <summary>
        /// In-memory copy of the list stored at tokenUriPath; RemoveTokenResourceAsync writes it
        /// back whole after each removal.
        /// </summary>
        internal List<TokenModel> TokenResource { get; set; }
        public readonly Page TargetPage;
        public readonly ElementTheme Theme;
        public AuthenticateDialog AuthenticateDialog { get; set; }

        /// <summary>
        /// Relative path handed to JsonFileHelper for both the read in GetTokenAsync and the write
        /// in RemoveTokenResourceAsync.
        /// </summary>
        internal string tokenUriPath = @"tokens.json";

        public TokenService(Page targetPage, ElementTheme theme) {
            refreshTokenHelper = new RefreshTokenHelper(this);

            Theme = theme;
            TargetPage = targetPage;
        }
        public async Task GetTokenAsync() {
            try {
                if (ChannelToken == null) {
                    // Created only once, so a second call keeps the earlier entries;
                    // Dictionary.Add then throws for a repeated domain and the inner catch skips
                    // that token.
                    ChannelToken = new Dictionary<DomainType, TokenModel>();
                }

                TokenResource = await JsonFileHelper.Instance.ReadDataFromJsonAsync<List<TokenModel>>(tokenUriPath);

                // When the helper returns null, an empty list is kept and the loop is skipped, so
                // ChannelToken stays empty.
                if (TokenResource == null) {
                    TokenResource = new List<TokenModel>();
                    return;
                }

                for (int i = 0; i < TokenResource.Count; i++) {
                    // Any exception for one entry, including a duplicate DomainType hitting
                    // Dictionary.Add, is swallowed here so the remaining tokens still load.
                    try {
                        var channelData = TokenResource[i];
                        var domainType = channelData.DomainType;

                        // check if now - token.value <= tokenDue then
                        TimeSpan diff = DateTime.Now.ToUniversalTime() - channelData.TokenDate.ToUniversalTime();
                        // Counts whole elapsed minutes: with ExpiresIn 60 and 45.8 minutes
                        // elapsed, diffMinutes is 45 and remainingMinutes is 15. A token only
                        // counts as expired once diffMinutes exceeds ExpiresIn, so at exactly 60
                        // it is still valid with 0 minutes left.
                        int diffMinutes = (int)Math.Floor(diff.TotalMinutes);
                        int remainingMinutes = channelData.ExpiresIn - diffMinutes;
                        bool isTokenTimeExpired = diffMinutes > channelData.ExpiresIn;
                        // Runs the same expiry test again; for an expired token it copies
                        // AccessToken from the first saved entry of the same domain before the
                        // token is stored.
                        channelData = RefreshToken(channelData);

                        /// 
                        /// Fetch for Twitch channel data
                        /// 
                        if (domainType == DomainType.Twitch) {
                            ChannelToken.Add(DomainType.Twitch, channelData);

                            // An unexpired token gets a timer for the minutes left. An expired one
                            // is refreshed now, passing the list index i, and the new token
                            // replaces the entry just added and sets the timer from its full
                            // ExpiresIn.
                            if (!isTokenTimeExpired) {
                                refreshTokenHelper.Register("Twitch", remainingMinutes);
                                continue;
                            }

                            TokenModel tokenModel = await TwitchAuth.RefreshTokenAsync(i);
                            ChannelToken[DomainType.Twitch] = RefreshToken(tokenModel);
                            refreshTokenHelper.Register("Twitch", tokenModel.ExpiresIn);
                        }

                        /// 
                        /// Fetch for Google channel data
                        /// 
                        if (domainType == DomainType.Google) {
                            // Google tokens are stored as read, with no timer and no refresh.
                            ChannelToken.Add(DomainType.Google, channelData);
                        }

                        /// 
                        /// Fetch for Facebook channel data
                        /// 
                        if (domainType == DomainType.Facebook) {
                            ChannelToken.Add(DomainType.Facebook, channelData);

                            if (!isTokenTimeExpired) {
                                refreshTokenHelper.Register("Facebook", remainingMinutes);
                                continue;
                            }

                            TokenModel tokenModel = await FacebookAuth.RefreshTokenAsync(i);
                            ChannelToken[DomainType.Facebook] = RefreshToken(tokenModel);
                            refreshTokenHelper.Register("Facebook", tokenModel.ExpiresIn);
                        }

                        /// 
                        /// Fetch for YouTube and Dailymotion channel data
                        /// 
                        if (domainType == DomainType.YouTube || domainType == DomainType.Dailymotion) {
                            ChannelToken.Add(domainType, channelData);
                            // remainingMinutes is passed even when the token has already expired,
                            // in which case it is negative.
                            refreshTokenHelper.Register(domainType == DomainType.YouTube ? Strings.Youtube : Strings.Dailymotion, remainingMinutes);
                        }
                    }
                    catch (Exception) {
                    }
                }
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Recomputes elapsed minutes the same way as GetTokenAsync and returns a valid token
        /// untouched. Otherwise it overwrites AccessToken from the first TokenResource entry with
        /// the same DomainType and returns the same object.
        /// </summary>
        internal TokenModel RefreshToken(TokenModel channelData) {
            TimeSpan diff = DateTime.Now.ToUniversalTime() - channelData.TokenDate.ToUniversalTime();
            int diffMinutes = (int)Math.Floor(diff.TotalMinutes);
            bool isChannelTokenValid = diffMinutes <= channelData.ExpiresIn;

            if (!isChannelTokenValid) {
                var savedToken = TokenResource.Where(t => t.DomainType == channelData.DomainType).FirstOrDefault();
                channelData.AccessToken = savedToken.AccessToken;
            }

            return channelData;
        }
        public async Task Logout(DomainType domainType) {
            // Domains with no live token are ignored, so a second Logout for the same domain does
            // nothing.
            if (!ChannelToken.ContainsKey(domainType)) {
                return;
            }

            switch (domainType) {
                case DomainType.Twitch:
                    // Twitch and Facebook revoke the access token, stop and clear their refresh
                    // timer, and drop the token from ChannelToken before persisting.
                    TwitchAuth.RevokeToken(ChannelToken[DomainType.Twitch].AccessToken);

                    if (refreshTokenHelper.TwitchRefreshTimer != null) {
                        refreshTokenHelper.TwitchRefreshTimer.Stop();
                    }
                    refreshTokenHelper.TwitchRefreshTimer = null;

                    ChannelToken.Remove(DomainType.Twitch);
                    await RemoveTokenResourceAsync(DomainType.Twitch);
                    break;
                case DomainType.Google:
                    // Google revokes and removes its token but has no timer to stop.
                    GoogleAuth.RevokeToken(ChannelToken[DomainType.Google].AccessToken);

                    ChannelToken.Remove(DomainType.Google);
                    await RemoveTokenResourceAsync(DomainType.Google);
                    break;
                case DomainType.Facebook:
                    FacebookAuth.RevokeToken(ChannelToken[DomainType.Facebook].AccessToken);

                    if (refreshTokenHelper.FacebookRefreshTimer != null) {
                        refreshTokenHelper.FacebookRefreshTimer.Stop();
                    }
                    refreshTokenHelper.FacebookRefreshTimer = null;

                    ChannelToken.Remove(DomainType.Facebook);
                    await RemoveTokenResourceAsync(DomainType.Facebook);
                    break;
                case DomainType.YouTube:
                    // YouTube and Dailymotion skip revocation; their ChannelToken entry is removed
                    // inside RemoveTokenResourceAsync.
                    refreshTokenHelper.RefreshYoutube?.Stop();
                    await RemoveTokenResourceAsync(DomainType.YouTube);
                    break;
                case DomainType.Dailymotion:
                    refreshTokenHelper.RefreshDailymotion?.Stop();
                    await RemoveTokenResourceAsync(DomainType.Dailymotion);
                    break;
            }
        }
        /// <summary>
        /// Removes the first stored entry for the domain, then drops the live token and rewrites
        /// the whole list to disk. List.Remove with no match just returns false, and any other
        /// domain value only triggers the rewrite.
        /// </summary>
        internal async Task RemoveTokenResourceAsync(DomainType domainType) {
            switch (domainType) {
                case DomainType.Twitch:
                    var twitch = TokenResource.Where(t => t.DomainType == DomainType.Twitch).FirstOrDefault();
                    TokenResource.Remove(twitch);
                    RemoveChannelToken(DomainType.Twitch);
                    break;
                case DomainType.Google:
                    var google = TokenResource.Where(t => t.DomainType == DomainType.Google).FirstOrDefault();
                    TokenResource.Remove(google);
                    RemoveChannelToken(DomainType.Google);
                    break;
                case DomainType.Facebook:
                    var facebook = TokenResource.Where(t => t.DomainType == DomainType.Facebook).FirstOrDefault();
                    TokenResource.Remove(facebook);
                    RemoveChannelToken(DomainType.Facebook);
                    break;
                case DomainType.YouTube:
                case DomainType.Dailymotion:
                    TokenResource.Remove(TokenResource.Where(t => t.DomainType == domainType).FirstOrDefault());
                    RemoveChannelToken(domainType);
                    break;
            }

            await JsonFileHelper.Instance.WriteDataToJsonAsync<List<TokenModel>>(tokenUriPath, TokenResource);
        }
        internal void RemoveChannelToken(DomainType domainType) {
            // Dictionary.Remove returns false for a missing key, so calling this after Logout has
            // already removed the entry changes nothing.
            _ = ChannelToken.Remove(domainType);
        }
        internal void AddChannelToken(DomainType domainType, TokenModel channelToken) {
            // Dictionary.Add throws ArgumentException if the domain already has a token, so an
            // existing one must be removed with RemoveChannelToken before replacing it.
            ChannelToken.Add(domainType, channelToken);
        }
        /// <summary>
        /// True only while ChannelToken holds an entry for the domain, that is after GetTokenAsync
        /// or AddChannelToken has added one and before it is removed.
        /// </summary>
        public bool IsTokenChannelAvaiable(DomainType domainType) {
            return ChannelToken.ContainsKey(domainType);
        }
    }
}
