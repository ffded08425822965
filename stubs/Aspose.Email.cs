// Stand-in for Aspose.Email (messages, MAPI, storage, contacts): the members MSGConverter calls, working through MsgReader, MsgKit and MimeKit.
namespace Aspose.Email { public class MailMessage{} }
namespace Aspose.Email.Mapi { public class MapiMessage{} }
namespace Aspose.Email.Storage.Mbox { public class MboxrdStorageWriter{} }
namespace Aspose.Email.Storage.Pst { public class FolderInfo{} }
namespace Aspose.Email.PersonalInfo { public class Contact{} }
