/*
 * Twenty single-letter members holding consecutive values 0x00 through 0x13, with no gaps.
 */
namespace BravoVo.App_Code
{
    public enum ItemElePriceStatus
    {
        A= 0x00,
        B =0x01,
        C =0x02,
        D =0x03,
        E =0x04,
        F =0x05,
        G =0x06,
        H =0x07,
        I =0x08,
        J =0x09,
        L =0x0A,
        M =0x0B,
        N =0x0C,
        O =0x0D,
        P =0x0E,
        V =0x0f,
        W =0x10,
        R =0x11,
        X =0x12,
        U =0x13
    }
}
