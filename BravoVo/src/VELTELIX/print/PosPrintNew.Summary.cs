using Newtonsoft.Json;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZenveVia;
using CybeLix;
using DorraVik;
using TalleNia_Controls;
using MiraRen;
using VelleVel;
using PelroTor;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.Properties;
using Quanerel.Core;
using ZenveVia;
using ZXing;
using FenveLix;
using BravoVo;
using PriroVex;
using VELTELIX.print;

namespace VELTELIX.print
{
    /// <summary>
    /// 前天打印分装，能兼容各种样式小票
    /// </summary>
    public partial class PosPrintNew
    {
    }
}
