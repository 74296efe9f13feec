/*
 * Contract for a raw port writer: open it, send text or bytes, and close it.
 */
namespace RentaRex
{
    public interface ICmdPrinter
    {
        bool SendData(string str);
        bool SendData(byte[] sendByte);
        bool Open();
        bool Close();
    }
}
