/*
 * Holds one string key and its string value as a pair.
 */
namespace FenveLix.CommParam
{
    public class KeyValueModel
    {
        public string key { get; set; }
        public string value { get; set; }
    }  
}
