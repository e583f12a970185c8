// Stand-in for the ikas admin API, which can't be reached from here: the token, refresh-token and
// GraphQL endpoints that the program calls, on 127.0.0.1. Its replies are computed from its state,
// a JSON file seeded from ikas.json (client id and secret, stock locations, sales channels) and
// written back after every change, so it survives a restart.
// Usage: ikas <port> <state file>
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

// Serves three POST routes, and every handler takes the same lock before it reads or changes the
// shared state object. Each issued token and each GraphQL call that gives a non-null result
// rewrites the whole file through Save. The GraphQL route picks its operation from the first word
// after the opening brace of the query and wraps the result as data under that word. List replies
// are deep copies, so later changes to the state don't reach a reply already built.
string statePath = args[1];
if (!File.Exists(statePath)) File.Copy(Path.Combine(AppContext.BaseDirectory, "ikas.json"), statePath);
JsonObject state = JsonNode.Parse(File.ReadAllText(statePath)).AsObject();
object sync = new object();

var builder = WebApplication.CreateBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.UseUrls($"http://127.0.0.1:{args[0]}");
var app = builder.Build();

void Save() => File.WriteAllText(statePath, state.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));

IResult Tokens(string refreshToken)
{
    string accessToken = Guid.NewGuid().ToString("N");
    int expiresIn = (int)state["expiresIn"];
    state["accessTokens"][accessToken] = DateTimeOffset.UtcNow.AddSeconds(expiresIn).ToUnixTimeSeconds();
    if (refreshToken == null) state["refreshTokens"].AsArray().Add(refreshToken = Guid.NewGuid().ToString("N"));
    Save();
    return Results.Json(new { access_token = accessToken, refresh_token = refreshToken, token_type = "Bearer", expires_in = expiresIn });
}

bool KnownRefreshToken(string token) => token != null && state["refreshTokens"].AsArray().Any(x => (string)x == token);
IResult Refused(string error) => Results.Json(new { error }, statusCode: 401);

app.MapPost("/api/admin/oauth/token", (HttpRequest request) =>
{
    var form = request.Form;
    lock (sync)
    {
        if (form["client_id"] != (string)state["clientId"] || form["client_secret"] != (string)state["clientSecret"]) return Refused("invalid_client");
        if (form["grant_type"] == "client_credentials") return Tokens(null);
        if (form["grant_type"] == "refresh_token" && KnownRefreshToken(form["refresh_token"])) return Tokens(form["refresh_token"]);
        return Refused("invalid_grant");
    }
});

app.MapPost("/api/v1/admin/auth/refresh-token", async (HttpRequest request) =>
{
    string token = (string)(await JsonNode.ParseAsync(request.Body))?["refresh_token"];
    lock (sync) return KnownRefreshToken(token) ? Tokens(token) : Refused("invalid_refresh_token");
});

app.MapPost("/api/v2/admin/graphql", async (HttpRequest request) =>
{
    string token = Regex.Match(request.Headers.Authorization.ToString(), @"^Bearer (\S+)$").Groups[1].Value;
    JsonNode body = await JsonNode.ParseAsync(request.Body);
    lock (sync)
    {
        long? expires = (long?)state["accessTokens"][token];
        if (expires == null || expires < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return Refused("invalid_token");
        string field = Regex.Match((string)body["query"] ?? "", @"\{\s*(\w+)").Groups[1].Value;
        JsonNode input = body["variables"]?["input"];
        JsonNode result = field switch
        {
            "listSalesChannel" => state["salesChannels"].DeepClone(),
            "listStockLocation" => state["stockLocations"].DeepClone(),
            "listProduct" => ListProduct((string)body["variables"]?["search"] ?? ""),
            "createProduct" => CreateProduct(input),
            "updateProduct" => UpdateProduct(input),
            "saveVariantStocks" => SaveVariantStocks(input),
            _ => null
        };
        if (result == null) return Results.Json(new { data = (object)null, errors = new[] { new { message = $"{field} could not be run: unknown field, or no such product or variant." } } });
        Save();
        return Results.Json(new JsonObject { ["data"] = new JsonObject { [field] = result } });
    }
});

app.Run();

JsonNode ListProduct(string search)
{
    var found = state["products"].AsArray().Where(p =>
        ((string)p["name"] ?? "").Contains(search, StringComparison.OrdinalIgnoreCase) ||
        p["variants"].AsArray().Any(v => (string)v["sku"] == search || v["barcodeList"]?.AsArray().Any(b => (string)b == search) == true));
    return new JsonObject { ["data"] = new JsonArray(found.Select(p => p.DeepClone()).ToArray()) };
}

JsonNode CreateProduct(JsonNode input)
{
    JsonObject product = input.DeepClone().AsObject();
    JsonNode variants = product["variants"];
    if (variants is JsonObject) product["variants"] = variants = new JsonArray(variants.DeepClone());
    product["id"] = Guid.NewGuid().ToString();
    product["createdAt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    product["updatedAt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    foreach (JsonNode variant in variants?.AsArray() ?? [])
    {
        variant["id"] = Guid.NewGuid().ToString();
        variant["stocks"] = new JsonArray();
    }
    product["variants"] ??= new JsonArray();
    state["products"].AsArray().Add(product);
    return new JsonObject { ["id"] = product["id"].DeepClone(), ["name"] = product["name"]?.DeepClone() };
}

JsonNode Product(string id) => state["products"].AsArray().FirstOrDefault(p => (string)p["id"] == id);
JsonNode Variant(JsonNode product, string id) => product?["variants"].AsArray().FirstOrDefault(v => (string)v["id"] == id);

JsonNode UpdateProduct(JsonNode input)
{
    JsonNode product = Product((string)input?["id"]);
    var variants = (input?["variants"]?.AsArray() ?? []).Select(v => (Variant: Variant(product, (string)v["id"]), Input: v)).ToList();
    if (product == null || variants.Any(v => v.Variant == null)) return null;
    product["description"] = input["description"]?.DeepClone();
    product["shortDescription"] = input["shortDescription"]?.DeepClone();
    foreach (var v in variants.Where(v => v.Input["prices"] != null)) v.Variant["prices"] = v.Input["prices"].DeepClone();
    product["updatedAt"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    return new JsonObject { ["id"] = product["id"].DeepClone(), ["name"] = product["name"]?.DeepClone(), ["description"] = product["description"]?.DeepClone(), ["updatedAt"] = product["updatedAt"].DeepClone() };
}

JsonNode SaveVariantStocks(JsonNode input)
{
    var errors = new JsonArray();
    var stockInputs = input?["stockInputs"]?.AsArray() ?? [];
    for (int i = 0; i < stockInputs.Count; i++)
    {
        JsonNode stock = stockInputs[i];
        JsonNode variant = Variant(Product((string)stock["productId"]), (string)stock["variantId"]);
        string location = (string)stock["stockLocationId"];
        if (variant == null || !state["stockLocations"].AsArray().Any(l => (string)l["id"] == location))
        {
            errors.Add(new JsonObject { ["errorCode"] = "NOT_FOUND", ["inputArrayIndex"] = i, ["inputData"] = stock.DeepClone() });
            continue;
        }
        JsonArray stocks = variant["stocks"].AsArray();
        JsonNode existing = stocks.FirstOrDefault(s => (string)s["stockLocationId"] == location);
        if (existing != null) stocks.Remove(existing);
        stocks.Add(new JsonObject { ["stockLocationId"] = location, ["stockCount"] = stock["stockCount"]?.DeepClone() });
    }
    return new JsonObject { ["errors"] = errors };
}
