/*
 * Signature for reporting a progress value by id, with success answered through a boolean
 * callback.
 */
using System;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
