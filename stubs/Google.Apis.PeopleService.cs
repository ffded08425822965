// Stand-in for Google.Apis.PeopleService.v1 (not served): the code only asks for its Contacts scope
// when it signs in to Google; nothing of the People API itself is called.
namespace Google.Apis.PeopleService.v1
{
    public partial class PeopleServiceService
    {
        public static class Scope
        {
            public const string Contacts = "https://www.googleapis.com/auth/contacts";
        }
    }
}

