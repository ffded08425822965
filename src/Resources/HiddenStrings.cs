// The program's hidden strings: texts it reads by number or by an opaque code. The table behind
// them is not part of the project, so each class below has only the members the code calls, and
// every lookup returns string.Empty.
namespace MSGConverter
{
    /// <summary>
    /// Hidden strings read by number (MainWindow.cs).
    /// </summary>
    public static class StringTable
    {
        public static string Get(int id)
        {
            return string.Empty;
        }
    }

    public static partial class A
    {
        /// <summary>
        /// Hidden strings read by number (MainWindow.CloseAndLoad.cs).
        /// </summary>
        public static class StringTable
        {
            public static string Get(int id)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Hidden strings read by number (MainWindow.AddressesAndLabels.cs).
        /// </summary>
        public static class c2b81caf1b9741e232c6e1f0dd3390525
        {
            public static string c5f37543d1dfbb514596adbe7c0298ba0(int id)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Hidden strings read by number: Get (MainWindow.ExchangeUpload.cs) and StringLookup.GetString
    /// (MainWindow.SourceTreeEvents.cs, MainWindow.ExchangeOption.cs, MainWindow.ContactsCsvOpimMsg.cs,
    /// MainWindow.HtmlAndTree.cs).
    /// </summary>
    public static class StringResources
    {
        public static string Get(int id)
        {
            return string.Empty;
        }

        public static class StringLookup
        {
            public static string GetString(int id)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Hidden strings read by number (MainWindow.ImapUpload.cs).
    /// </summary>
    public static class Languages
    {
        public static string GetLanguageValue(int id)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Hidden strings read by code (MainWindow.MailboxList.cs). Inside namespace MSGConverter this
    /// class is found before System.Windows.Forms.Message, which no file of the project uses.
    /// </summary>
    public static class Message
    {
        public static string GetString(string code)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Strings of the mbox workers (MainWindow.MboxDocText.cs). BS is the path separator; the
    /// numbered members are hidden strings.
    /// </summary>
    public static class Letters
    {
        public static readonly string BS = "\\";

        public static readonly string S5 = string.Empty;
        public static readonly string S20 = string.Empty;
        public static readonly string S80 = string.Empty;
        public static readonly string S81 = string.Empty;
        public static readonly string S82 = string.Empty;
        public static readonly string S83 = string.Empty;
        public static readonly string S84 = string.Empty;
        public static readonly string S85 = string.Empty;
        public static readonly string S86 = string.Empty;
        public static readonly string S87 = string.Empty;
        public static readonly string S88 = string.Empty;
        public static readonly string S89 = string.Empty;
    }
}

namespace MSGConverter.xvb
{
    /// <summary>
    /// Hidden strings read by number (MainWindow.Events.cs).
    /// </summary>
    public static class KeyChain
    {
        public static string GetKeyUnlocked(int id)
        {
            return string.Empty;
        }
    }
}

namespace C_sharp_generic_methods
{
    /// <summary>
    /// Hidden strings read by number (MainWindow.ActionBarLabels.cs).
    /// </summary>
    public static class Locator
    {
        public static string EntityDecoder(int id)
        {
            return string.Empty;
        }
    }
}
