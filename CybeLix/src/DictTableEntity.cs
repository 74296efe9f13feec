/*
 * One dictionary option: a type, an option id and name, and a FlowId held as a double.
 */
namespace CybeLix
{
    public class DictTableEntity
    {
        public double FlowId { get; set; }
        public string DictType { get; set; }
        public string OptionId { get; set; }
        public string OptionName { get; set; }
    }
}
