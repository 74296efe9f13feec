/*
 * Constants naming the XML declaration, the root element and the tags of request and reply
 * documents; Send_Replace is the placeholder that XmlSendResult swaps for reply content.
 */
namespace MireLio.Common
{
    public class XmlKeys
    {
        public const string Head = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
        public const string Root = "DATA";
        public const string Receive_Data_1 = "WS_PROFILE";
        public const string Receive_Data_1_1 = "USER_NAME";
        public const string Receive_Data_1_2 = "USER_PWD";
        public const string Receive_Data_2 = "REQ_CONTENT";
        public const string Receive_Data_2_1 = "MODIFIED_DATE";
        public const string Send_Data = "REP_RESULT";
        public const string Send_Replace = "#Content#";
    }
}
