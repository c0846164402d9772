// Stand-in for the Facebook Graph API as the game calls it over HTTP (EGHttpConfig.GraphURL, XEDIEN_GRAPH_URL =
// this server's address): GET me?access_token=T and GET <id>/picture, answered plainly (not encrypted).
using System.Text.Json.Nodes;

public partial class GameServer
{
	// The Facebook stand-in (stubs/Unity/Prime31) gives its user the token FACEBOOK_TOKEN + that user's id.
	public const string FACEBOOK_TOKEN = "standin-fb-token-";

	// "me": {"id", "name"} of the token's user, or {"error": ...} for a token the stand-in did not give;
	// a picture is an empty image.
	static string Graph(string path, string token)
	{
		if (path.EndsWith("/picture"))
			return "";
		if (path == "/me" && token != null && token.StartsWith(FACEBOOK_TOKEN) && token.Length > FACEBOOK_TOKEN.Length)
			return new JsonObject { ["id"] = token.Substring(FACEBOOK_TOKEN.Length), ["name"] = "Facebook " + token.Substring(FACEBOOK_TOKEN.Length) }.ToJsonString();
		return new JsonObject { ["error"] = new JsonObject { ["message"] = "Invalid OAuth access token.", ["type"] = "OAuthException", ["code"] = 190 } }.ToJsonString();
	}
}
