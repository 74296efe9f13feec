/*
 * Contract that acts on a given HotKeyButton for an online order.
 */
using BravoVo.UserControls.Btn;

namespace BravoVo.RetailPos.RetailPosForm
{
    public interface IAutoOnLineOrder
    {
        void Do(HotKeyButton onLineObj);
    }
}
