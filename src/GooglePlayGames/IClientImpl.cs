/*
 * Platform hooks for the games client. They build the platform configuration, create a token
 * client that can optionally be reset, and fetch player stats for a native client pointer. The
 * stats arrive through a callback together with a status code.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native;
    using GooglePlayGames.Native.PInvoke;
    using UnityEngine;

    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);

    interface IClientImpl {
        Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClient, Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
    }
}
