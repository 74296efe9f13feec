/*
 * One named setting with a string value, a ModifiableFlag and a description.
 */
namespace CybeLix
{
    public class SysSettingEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string ModifiableFlag { get; set; }
        public string Description { get; set; }
    }
}
