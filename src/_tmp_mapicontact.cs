namespace Aspose.Email.Mapi { public partial class MapiContact{} }
