/*
 * Holds a notification's summary, body and icon, and formats summary and body as one line.
 */
namespace BravoVo.Base
{
    class NotificationMessage
    {
        public string Body { get; set; }

        public string Icon { get; set; }

        public string Summary { get; set; }
        public override string ToString()
        {
            // Icon is left out; a null Summary or Body prints as empty, e.g. "Hi: ".
            return string.Format("{0}: {1}", this.Summary, this.Body);
        }
    }
}
