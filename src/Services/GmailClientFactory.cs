/*
 * Builds a Gmail API client after authorizing a user through Google's installed-app OAuth broker,
 * which caches tokens in a FileDataStore. The credential and its current access token are returned
 * through the ref parameters. Any failure yields null instead of an exception.
 */
namespace Services
{
    using System.Threading;
    using Google.Apis.Auth.OAuth2;
    using Google.Apis.Gmail.v1;
    using Google.Apis.PeopleService.v1;
    using Google.Apis.Services;
    using Google.Apis.Util.Store;

    internal class GmailClientFactory
    {
        public static GmailService CreateGmailService(string ApplicationName, string ClientId, string ClientSecret, string ProjectId, string Name, string AccessToken, string RefreshToken, ref string token, ref UserCredential uCredential, string subPath)
        {
            try
            {
                
                // Grants read-only mail, label management, message insertion and contacts access;
                // the cached token must cover these scopes.
                string[] Scopes = { GmailService.Scope.GmailReadonly, GmailService.Scope.GmailLabels, GmailService.Scope.GmailInsert, PeopleServiceService.Scope.Contacts };

                // .Result blocks the calling thread until a cached token is found or the user
                // finishes consent. Name is the key under which the token is stored, and true
                // makes subPath a full path.
                uCredential = GoogleWebAuthorizationBroker.AuthorizeAsync(new ClientSecrets
                {
                    ClientId = ClientId,
                    ClientSecret = ClientSecret
                }, Scopes, Name, CancellationToken.None, new FileDataStore(subPath, true)).Result;

                token = uCredential.Token.AccessToken;
          
                return new GmailService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = uCredential,
                    ApplicationName = ApplicationName
                });
            }
            catch
            {
                // Any exception, such as a refused consent, yields null, so callers must check for
                // it.
                return null;
            }
        }
    }
}
