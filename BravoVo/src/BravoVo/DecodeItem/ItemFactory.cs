/*
 * Picks a decoder from the trimmed code's length and its first two characters, which must equal
 * the Fresh_BarCode_Mark setting. Thirteen characters select the 13-digit scale decoder, eighteen
 * the 18-digit one, and anything else the ordinary decoder. isWeightCode reaches only the 13-digit
 * decoder.
 */
using System;
using BravoVo.App_Code;

namespace BravoVo.DecodeItem
{
   public class ItemFactory
    {
       public static DecodeItems CreateDecodeItem(string item_no, bool isWeightCode = false)
        {

            DecodeItems decodeItem = null;
            item_no = item_no.Trim();
            var FreshBarCodeMark = BufferList.GetSysSettingById("Fresh_BarCode_Mark").Value;
            // The length is checked before Substring, so codes shorter than two characters never
            // reach it and fall to the ordinary decoder.
            if (item_no.Length == 13 && item_no.Substring(0, 2) == FreshBarCodeMark)
            {

                decodeItem = new Decode13FreshItem(item_no, isWeightCode);
            }
            else if (item_no.Length == 18 && item_no.Substring(0, 2) == FreshBarCodeMark)
            {

                decodeItem = new Decode18FreshItem(item_no);
            }
            else
            { 
             decodeItem = new DecodeNormalItem(item_no);
            }

            return decodeItem;
        }
    }
}
