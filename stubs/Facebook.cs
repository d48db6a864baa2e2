// Stand-in for the Facebook SDK (a sign-in service): log-in succeeds with a local account; feed and
// app requests answer their callback with a result. cancelNextLogin makes the next log-in fail, as
// when the user cancels.
using System;
using System.Collections.Generic;

public class FBResult {
	public string Text;
	public string Error;
	public FBResult (string text, string error = null) { Text = text; Error = error; }
}

public static class FB {
	public static bool IsLoggedIn { get; private set; }
	public static bool cancelNextLogin;

	public static void Reset () { IsLoggedIn = false; cancelNextLogin = false; }

	public static void Init (Action onInitComplete, Action<bool> onHideUnity = null) { onInitComplete (); }

	public static void Login (string scope = "", Action<FBResult> callback = null) {
		IsLoggedIn = !cancelNextLogin;
		cancelNextLogin = false;
		Console.WriteLine ("[facebook] log-in " + (IsLoggedIn ? "as the local account" : "cancelled"));
		callback?.Invoke (IsLoggedIn ? new FBResult ("{\"user_id\":\"local\"}") : new FBResult ("", "cancelled"));
	}

	public static void Feed (string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", Action<FBResult> callback = null) {
		Console.WriteLine ("[facebook] feed: " + linkName + " " + link);
		callback?.Invoke (new FBResult ("{\"id\":\"local-post\"}"));
	}

	public static void AppRequest (string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", Action<FBResult> callback = null) {
		Console.WriteLine ("[facebook] app request: " + title + ": " + message);
		callback?.Invoke (new FBResult ("{\"request\":\"local-request\"}"));
	}
}
