/*
 * Token and email access; GetEmail comes in a direct form and a callback form, and GetIdToken
 * needs a server client id.
 */
using System;

namespace GooglePlayGames
{
	internal interface TokenClient
	{
		string GetEmail();

		void GetEmail(Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);

		string GetAccessToken();

		void GetIdToken(string serverClientId, Action<string> idTokenCallback);

		void SetRationale(string rationale);
	}
}
