/*
 * Three button states taking the implicit values 0, 1 and 2.
 */
namespace BravoVo.UserControls.Btn
{
    public enum BtnThreeSelectStatus
    {
        Default,
        Select,
        Selected
    }
}
