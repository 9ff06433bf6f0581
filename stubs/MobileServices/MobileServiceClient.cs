// Stand-in for the Mobile Services client library (Microsoft.WindowsAzure.MobileServices), which no
// registry here serves: only what the app calls, over plain HTTP and JSON with the C# property names.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public enum MobileServiceAuthenticationProvider
    {
        MicrosoftAccount,
        Google,
        Twitter,
        Facebook,
        WindowsAzureActiveDirectory
    }

    public class MobileServiceUser
    {
        public string UserId { get; set; }

        public string MobileServiceAuthenticationToken { get; set; }
    }

    public class MobileServiceCollection<TTable, TCol> : ObservableCollection<TCol>
    {
        internal MobileServiceCollection(IEnumerable<TCol> items) : base(items)
        {
        }
    }

    public interface IMobileServiceTable<T>
    {
        Task InsertAsync(T item);

        Task<MobileServiceCollection<T, T>> ToCollectionAsync();
    }

    public class MobileServiceClient
    {
        private readonly HttpClient http;

        public MobileServiceClient(string applicationUrl)
        {
            this.http = new HttpClient { BaseAddress = new Uri(applicationUrl) };
        }

        public IMobileServiceTable<T> GetTable<T>()
        {
            return new MobileServiceTable<T>(this);
        }

        public async Task<MobileServiceUser> LoginAsync(MobileServiceAuthenticationProvider provider, JObject token)
        {
            return JsonConvert.DeserializeObject<MobileServiceUser>(await this.SendAsync(HttpMethod.Post, "login/" + provider, token));
        }

        /// <summary>
        /// Sends the body as JSON to the path under the service's address and returns the reply's
        /// text; a reply that is not a success throws InvalidOperationException with that text.
        /// </summary>
        internal async Task<string> SendAsync(HttpMethod method, string path, object body)
        {
            var request = new HttpRequestMessage(method, path);
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            using (HttpResponseMessage response = await this.http.SendAsync(request))
            {
                string text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new InvalidOperationException(text);
                }
                return text;
            }
        }
    }

    internal class MobileServiceTable<T> : IMobileServiceTable<T>
    {
        private readonly MobileServiceClient client;
        private readonly string path = "tables/" + typeof(T).Name;

        public MobileServiceTable(MobileServiceClient client)
        {
            this.client = client;
        }

        public async Task InsertAsync(T item)
        {
            // The service's reply (the stored item, with its Id) is copied into the caller's item.
            JsonConvert.PopulateObject(await this.client.SendAsync(HttpMethod.Post, this.path, item), item);
        }

        public async Task<MobileServiceCollection<T, T>> ToCollectionAsync()
        {
            return new MobileServiceCollection<T, T>(JsonConvert.DeserializeObject<List<T>>(await this.client.SendAsync(HttpMethod.Get, this.path, null)));
        }
    }
}
