// Stand-in for Google.Apis.Gmail.v1: labels and imported messages kept under a local root folder.
namespace Google.Apis.Gmail.v1 { public class GmailService{} public class UsersResource { public class LabelsResource { public class ListRequest {} } } }
namespace Google.Apis.PeopleService.v1 { public class PeopleServiceService {} }
