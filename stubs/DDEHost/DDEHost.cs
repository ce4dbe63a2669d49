// Stand-in for the launcher app ("DDE") that starts the AR viewer: it answers the viewer's JNI calls from a JSON file, DDE_HOST (default stubs/DDEHost/dde.json). A relative content path is taken from that file's folder.
using System;
using System.IO;
using System.Text.Json;

public static class DDEHost
{
	/// <summary>The file named by DDE_HOST, looked for in the working folder, then above the program.</summary>
	static string HostFile()
	{
		string name = Environment.GetEnvironmentVariable("DDE_HOST");
		if (string.IsNullOrEmpty(name)) name = Path.Combine("stubs", "DDEHost", "dde.json");
		if (Path.IsPathRooted(name) || File.Exists(name)) return Path.GetFullPath(name);
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, name))) return Path.Combine(d.FullName, name);
		throw new FileNotFoundException("The launcher's answers are not found: " + name);
	}

	internal static object Call(string method)
	{
		string file = HostFile();
		JsonElement answer;
		if (!JsonDocument.Parse(File.ReadAllText(file)).RootElement.TryGetProperty(method, out answer))
			throw new Exception("java.lang.NoSuchMethodError: " + method);
		if (answer.ValueKind == JsonValueKind.Number) return answer.GetInt32();
		string text = answer.GetString();
		if (method == "getContentPath" && !Path.IsPathRooted(text))
			text = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), text)).TrimEnd('/') + "/";
		return text;
	}
}
