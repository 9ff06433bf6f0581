// Stand-in for the app's hosted mobile service: its tables kept in memory, the PictureItem insert
// that hands out an upload SAS for blob storage (Azurite here), and a sign-in stand-in. It speaks
// the protocol of the client stand-in in stubs/MobileServices: JSON with the C# property names.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;

var app = WebApplication.CreateBuilder(args).Build();

var blobEndpoint = app.Configuration["BlobEndpoint"] ?? "https://devstoreaccount1.localhost";
var account = app.Configuration["StorageAccount"] ?? "devstoreaccount1";
var key = app.Configuration["StorageKey"] ?? "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
var blobClient = new CloudBlobClient(new Uri(blobEndpoint), new StorageCredentials(account, key));
var tables = new ConcurrentDictionary<string, List<JsonObject>>();

app.MapPost("/tables/{table}", async (string table, JsonObject item) =>
{
    if (string.IsNullOrEmpty((string?)item["Id"]))
    {
        item["Id"] = Guid.NewGuid().ToString();
    }
    if (table == "PictureItem")
    {
        // The container's blobs can be read by anyone; the SAS lets its holder write this one blob.
        var container = blobClient.GetContainerReference((string?)item["ContainerName"]);
        await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
        var blob = container.GetBlockBlobReference((string?)item["ResourceName"]);
        item["SasQueryString"] = blob.GetSharedAccessSignature(new SharedAccessBlobPolicy
        {
            Permissions = SharedAccessBlobPermissions.Write,
            SharedAccessExpiryTime = DateTimeOffset.UtcNow.AddMinutes(5)
        });
        item["ImageUri"] = blob.Uri.ToString();
    }
    var rows = tables.GetOrAdd(table, _ => new List<JsonObject>());
    lock (rows)
    {
        rows.Add(item);
    }
    return Results.Created($"/tables/{table}/{item["Id"]}", item);
});

app.MapGet("/tables/{table}", (string table) =>
{
    var rows = tables.GetOrAdd(table, _ => new List<JsonObject>());
    lock (rows)
    {
        return Results.Ok(rows.ToArray());
    }
});

// Sign-in services are not rebuilt: any non-empty e-mail and password is taken as that user.
app.MapPost("/login/{provider}", (string provider, JsonObject token) =>
{
    var email = (string?)token["email"];
    if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty((string?)token["password"]))
    {
        return Results.Text("Sign-in needs an e-mail and a password.", statusCode: 401);
    }
    return Results.Ok(new JsonObject
    {
        ["UserId"] = $"{provider}:{email}",
        ["MobileServiceAuthenticationToken"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(32))
    });
});

app.Run("http://localhost:5000");
