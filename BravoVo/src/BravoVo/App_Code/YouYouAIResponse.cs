/*
 * Generic envelope for AI server replies: status code, message and typed data.
 */
namespace BravoVo.App_Code
{
    public class YouYouAIResponse<T>
    {
        public int status { get; set; }
        public string message { get; set; }
        public T data { get; set; }
    } 
}
