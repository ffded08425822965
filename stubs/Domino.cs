// Stand-in for the Lotus Domino COM interop: a plain database kept as folders of documents at the given path.
namespace Domino { public partial class NotesDatabase{} public partial class NotesSession{} }
