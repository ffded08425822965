// Stand-in for Google.Apis.Gmail.v1: labels and imported messages kept under a local root folder.
namespace Google.Apis.Gmail.v1 { public partial class GmailService{} public partial class UsersResource { public partial class LabelsResource { public partial class ListRequest {} } } }
namespace Google.Apis.PeopleService.v1 { public partial class PeopleServiceService {} }
