/*
 * Customer codes whose Description attributes hold their display names.
 */
using System.ComponentModel;

namespace BravoVo.App_Code
{
    public enum OEMCustNames
    {
        [Description("示例连锁超市")]
        MIVETRA
    }
}
