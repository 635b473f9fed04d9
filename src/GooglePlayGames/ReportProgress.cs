/*
 * Signature for reporting a progress value for an id, with a callback that receives whether it
 * succeeded.
 */
using System;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
