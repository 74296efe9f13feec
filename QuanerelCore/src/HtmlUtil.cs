/*
 * Builds HTML snippets as strings: anchors that open a new tab, the parent frame or a sized popup,
 * and a small image button. Arguments are inserted as given.
 */
namespace Quanerel.Core {
    public class HtmlUtil {
        public static string NewLink(object url, object cap) {
            // The url is wrapped in double quotes before formatting, and the anchor targets a new
            // tab.
            return string.Format("<a href={0} target=\"_blank\">{1}</a>", "\"" + url + "\"", cap);
        }

        public static string AlertLink(object onClickJs, object imgUrl) {
            return AlertLink(onClickJs, imgUrl, "");
        }

        public static string AlertLink(object onClickJs, object imgUrl, string title) {
            // Makes a borderless, transparent 20 by 20 button showing imgUrl as its background
            // image. The onclick script sits inside single quotes.
            return string.Format("<input type='button' onclick={0} style=\"cursor:pointer;background-color: transparent;background-position: left center;background-repeat: no-repeat;background-image:url({1}); height:20px;width:20px; border:0px;\" title='{2}' />", "'" + onClickJs + "'", imgUrl, title);
        }

        public static string LocalLink(object url, object cap) {
            return string.Format("<a href={0} target=\"_parent\">{1}</a>", "\"" + url + "\"", cap);
        }

        public static string OpenLink(object url, object cap, int width, int height) {
            // Width and height are written into the window.open features with a 'pt' suffix. The
            // anchor's href is '#Debug', and the popup opens from onclick.
            string js = "javascript:window.open('" + url + "','','toolbar=no,menubar=no,status=no,resizable=no,top=50,left=50,width=" + width.ToString() + "pt,height=" + height.ToString() + "pt')";
            return string.Format("<a href='#Debug' onclick=\"{0}\" >{1}</a>", js, cap);
        }
    }
}
