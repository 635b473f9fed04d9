/*
 * Platform hooks for the games client: popup placement, a platform configuration built from client
 * settings, token client creation with a reset flag, and player stats returned through a status
 * callback.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using System;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
		PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient(bool reset);
		void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
	}
}
