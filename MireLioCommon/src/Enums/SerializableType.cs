/*
 * Lists the serializable kinds; TempleteProvider maps ItemBrandEntity to its XML template.
 */
namespace MireLio.Common.Enums
{
    public enum SerializableType:int
    {
        ItemBrandEntity = 0,
        
    }
}
