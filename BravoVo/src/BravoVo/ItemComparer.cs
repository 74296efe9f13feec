/*
 * Treats two Item objects as duplicates when their Id and BarCode both match, so LINQ calls such
 * as Distinct collapse them, and hashes those same two fields so that equal items hash alike.
 */
using System.Collections.Generic;
using System.Linq;
using JalnoVo;

namespace BravoVo
{
    /// <summary>
    /// 零售物品菜品IEnumerable去重
    /// </summary>
    public class ItemComparer : IEqualityComparer<Item>
    {
        /// <summary>
        /// IEnumerable.Distinct(new ItemComparer())去重
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(Item x, Item y)
        {
            // The same reference, including two nulls, counts as equal.
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.Id == y.Id && x.BarCode == y.BarCode;
        }

        public int GetHashCode(Item item)
        {
            if (item == null)
            {
                return 0;
            }
            var hashProductId = item.Id == null ? 0 : item.Id.GetHashCode();
            var hashProductCode = item.BarCode == null ? 0 : item.BarCode.GetHashCode();

            // XOR of the two field hashes; a null field adds 0.
            return hashProductId ^ hashProductCode;
        }
    }
}
