/*
 * Request body for device activation, carrying the activation key in cd_key.
 */
namespace BravoVo.App_Code
{
    public class ActivateResq
    {
        public string cd_key { get; set; }
    }
}
