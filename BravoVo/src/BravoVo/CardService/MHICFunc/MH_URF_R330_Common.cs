namespace BravoVo.CardService.MHICFunc
{
    /// <summary>
    /// The MH_URF_R330 reader's library is Mwic_32: its bindings are SRD_U100_Common's.
    /// </summary>
    public class MH_URF_R330_Common : SRD_U100_Common
    {
    }
}
