/*
 * Delegate that reports progress on an id, with a bool completion callback.
 */
using System;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
