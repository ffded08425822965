// Stand-in for Aspose.Email (messages, MAPI, storage, contacts): the members MSGConverter calls, working through MsgReader, MsgKit and MimeKit.
namespace Aspose.Email { public partial class MailMessage{} }
namespace Aspose.Email.Mapi { public partial class MapiMessage{} }
namespace Aspose.Email.Storage.Mbox { public partial class MboxrdStorageWriter{} }
namespace Aspose.Email.Storage.Pst { public partial class FolderInfo{} }
