// Stand-in for the feedback server that SendFeedback posts the survey to: it listens on
// http://127.0.0.1:8080 (or the address given with --urls), appends each form posted to /feedback as
// one line to a file (the first argument, else feedback.txt beside the program), prints it and
// answers 200; anything else gets 404.
string file = args.FirstOrDefault(a => !a.StartsWith("--")) ?? Path.Combine(AppContext.BaseDirectory, "feedback.txt");
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();
if (app.Urls.Count == 0 && string.IsNullOrEmpty(builder.Configuration["urls"])) app.Urls.Add("http://127.0.0.1:8080");

app.MapPost("/feedback", async (HttpRequest request) =>
{
    IFormCollection form = await request.ReadFormAsync();
    string line = string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value.ToString())));
    await File.AppendAllTextAsync(file, line + Environment.NewLine);
    Console.WriteLine(line);
    return Results.Ok();
});
app.MapFallback(() => Results.NotFound());
app.Run();
