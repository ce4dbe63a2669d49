// Stand-in for the app's web back end: one web app answering every host the app names, reached as an HTTP proxy
// (http_proxy=http://127.0.0.1:PORT). Its answers follow from the seed data in data/ and what it has been sent,
// kept under SERVER_DATA (default .server-data).
using System.IO.Compression;
using System.Text.Json;

public static class StandInServer
{
	public static WebApplication Build(string[] args, string dataFolder = null)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.Logging.ClearProviders();
		WebApplication app = builder.Build();
		var store = new Store(dataFolder ?? Environment.GetEnvironmentVariable("SERVER_DATA") ?? ".server-data");

		// The app's internet check opens this page.
		app.MapGet("/", () => Results.Content("<html><body>Search</body></html>", "text/html")).RequireHost("www.google.com");

		app.MapPost("/digi/get_credentials.php", (HttpRequest r) => store.DigiId(Form(r)["device_id"]).ToString()).RequireHost("content.example");
		app.MapPost("/digi/get_digi_subjects.php", (HttpRequest r) => Results.Json(store.Subjects(Form(r)))).RequireHost("content.example");
		app.MapPost("/digi/get_digi_models.php", (HttpRequest r) => Results.Json(store.Models(Form(r)))).RequireHost("content.example");
		app.MapPost("/digi/digi_activity.php", (HttpRequest r) => store.Record("activity", Form(r))).RequireHost("content.example");
		app.MapPost("/digi/digiapp_act_n.php", (HttpRequest r) => store.Purchase(Form(r))).RequireHost("content.example");
		app.MapGet("/zips/{name}.zip", async (string name, HttpResponse response) =>
		{
			byte[] zip = store.Zip(name);
			if (zip == null)
			{
				response.StatusCode = 404;
				return;
			}
			// Sent in tenths over a tenth of a second, as over a real network, so the app sees its progress.
			response.ContentType = "application/zip";
			response.ContentLength = zip.Length;
			int chunk = zip.Length / 10 + 1;
			for (int at = 0; at < zip.Length; at += chunk)
			{
				await response.Body.WriteAsync(zip.AsMemory(at, Math.Min(chunk, zip.Length - at)));
				await response.Body.FlushAsync();
				await Task.Delay(10);
			}
		}).RequireHost("models.example");
		app.MapGet("/3dassets/{**path}", (string path) => store.Asset(path) is byte[] asset ? Results.File(asset, "application/octet-stream") : Results.NotFound()).RequireHost("models.example");
		app.MapPost("/digi/upload_image.php", (HttpRequest r) => store.Upload(Form(r), r.Form.Files.GetFile("appimage"))).RequireHost("server.example");
		app.MapPost("/digi/update_rid.php", (HttpRequest r) => store.Record("registrations", Form(r))).RequireHost("server.example");
		app.MapPost("/digi/feedback.php", (HttpRequest r) => store.Record("feedback", Form(r))).RequireHost("server.example");
		app.MapPost("/digi/update_clicks.php", (HttpRequest r) => store.Record("clicks", Form(r))).RequireHost("cr.gallarel.example");
		return app;
	}

	static Dictionary<string, string> Form(HttpRequest r)
	{
		return r.HasFormContentType ? r.Form.ToDictionary(f => f.Key, f => f.Value.ToString()) : new Dictionary<string, string>();
	}

	public static void Main(string[] args)
	{
		Build(args).Run();
	}
}

/// <summary>The seed data shipped beside the server, and what devices have sent, kept in the data folder.</summary>
public class Store
{
	readonly string folder;
	readonly string seed = Path.Combine(AppContext.BaseDirectory, "data");
	readonly object gate = new object();
	static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public Store(string folder)
	{
		this.folder = Path.GetFullPath(folder);
		Directory.CreateDirectory(this.folder);
	}

	JsonElement Seed(string name) { return JsonDocument.Parse(File.ReadAllText(Path.Combine(seed, name))).RootElement; }

	List<Dictionary<string, string>> Records(string kind)
	{
		string path = Path.Combine(folder, kind + ".jsonl");
		return File.Exists(path) ? File.ReadAllLines(path).Select(l => JsonSerializer.Deserialize<Dictionary<string, string>>(l)).ToList() : new List<Dictionary<string, string>>();
	}

	/// <summary>Keeps what was sent and answers with how many such records there are.</summary>
	public string Record(string kind, Dictionary<string, string> form)
	{
		lock (gate)
		{
			File.AppendAllText(Path.Combine(folder, kind + ".jsonl"), JsonSerializer.Serialize(form, Plain) + "\n");
			return Records(kind).Count.ToString();
		}
	}

	/// <summary>A device keeps the digi id it was first given; new devices get the next one.</summary>
	public int DigiId(string deviceId)
	{
		lock (gate)
		{
			List<Dictionary<string, string>> devices = Records("devices");
			Dictionary<string, string> known = devices.FirstOrDefault(d => d["device_id"] == deviceId);
			if (known != null) return int.Parse(known["digi_id"]);
			int id = 1001 + devices.Count;
			Record("devices", new Dictionary<string, string> { ["device_id"] = deviceId, ["digi_id"] = id.ToString() });
			return id;
		}
	}

	bool Known(string digiId) { return Records("devices").Any(d => d["digi_id"] == digiId); }

	bool Paid(string digiId) { return Records("purchases").Any(p => p.GetValueOrDefault("digi_id") == digiId); }

	static object Error(int code, string msg) { return new { code, msg }; }

	public object Subjects(Dictionary<string, string> form)
	{
		if (form.GetValueOrDefault("get") != "subjects" || !Known(form.GetValueOrDefault("digi_id")))
			return Error(1, "Invalid request: unknown device");
		JsonElement subjects;
		if (!Seed("subjects.json").TryGetProperty(form.GetValueOrDefault("lang_id") ?? "", out subjects))
			return Error(2, "No subjects in language " + form.GetValueOrDefault("lang_id"));
		return new { purchased = Paid(form["digi_id"]), subjects };
	}

	public object Models(Dictionary<string, string> form)
	{
		int subjectId;
		if (form.GetValueOrDefault("get") != "models" || !int.TryParse(form.GetValueOrDefault("subject_id"), out subjectId))
			return Error(1, "Invalid request");
		JsonElement subjects;
		if (!Seed("subjects.json").TryGetProperty(form.GetValueOrDefault("lang_id") ?? "", out subjects))
			return Error(2, "No subjects in language " + form.GetValueOrDefault("lang_id"));
		JsonElement subject = subjects.EnumerateArray().FirstOrDefault(s => s.GetProperty("subject_id").GetInt32() == subjectId);
		if (subject.ValueKind != JsonValueKind.Object) return Error(3, "Unknown subject " + subjectId);
		var models = Seed("models.json").EnumerateArray().Where(m => m.GetProperty("subject_id").GetInt32() == subjectId).Select(m => new
		{
			model_id = m.GetProperty("model_id").GetInt32(),
			model_name = m.GetProperty("model_name").GetString(),
			title = m.GetProperty("title").GetString(),
			description = m.GetProperty("description").GetString(),
			url = "http://models.example/zips/" + m.GetProperty("model_name").GetString() + ".zip",
			is_animated = m.GetProperty("is_animated").GetBoolean(),
		}).ToArray();
		return new { subject_id = subjectId, subject_name = subject.GetProperty("subject_name").GetString(), models };
	}

	/// <summary>A purchase report for a known device marks it paid from then on.</summary>
	public string Purchase(Dictionary<string, string> form)
	{
		if (form.GetValueOrDefault("activate") != "yes" || !Known(form.GetValueOrDefault("digi_id"))) return "0";
		Record("purchases", form);
		return "1";
	}

	/// <summary>An uploaded picture is kept beside the record of who sent it.</summary>
	public string Upload(Dictionary<string, string> form, IFormFile image)
	{
		if (image == null) return "0";
		string count = Record("uploads", form);
		Directory.CreateDirectory(Path.Combine(folder, "uploads"));
		using (FileStream file = File.Create(Path.Combine(folder, "uploads", count + ".jpg")))
			image.CopyTo(file);
		return count;
	}

	/// <summary>A file of the models server's asset folders; each fetch is counted.</summary>
	public byte[] Asset(string path)
	{
		string file = Path.Combine(seed, "3dassets", path);
		if (path.Contains("..") || !File.Exists(file)) return null;
		Record("asset-fetches", new Dictionary<string, string> { ["path"] = path });
		return File.ReadAllBytes(file);
	}

	/// <summary>A model's zip, made from its folder of files.</summary>
	public byte[] Zip(string name)
	{
		string dir = Path.Combine(seed, "models", name);
		if (name.Contains("..") || !Directory.Exists(dir)) return null;
		using var ms = new MemoryStream();
		using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			foreach (string file in Directory.GetFiles(dir))
				zip.CreateEntryFromFile(file, Path.GetFileName(file));
		return ms.ToArray();
	}
}
