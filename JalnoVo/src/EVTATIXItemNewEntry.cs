/*
 * Describes one menu item in snake_case fields: price, minimum order count, box charges, category
 * and a sold-out flag, plus a list of SKUs whose price is held as text rather than a number.
 */
using System;
using System.Collections.Generic;

namespace JalnoVo
{
    public class EVTATIXItemNewEntry
    {
        public String name { get; set; }
        public String app_food_code { get; set; }
        public float price { get; set; }
        public float min_order_count { get; set; }
        public float box_price { get; set; }
        public int box_num { get; set; }
        public String unit { get; set; }
        public String category_name { get; set; }
        public int is_sold_out { get; set; }
        public List<EVTATIXItemSku> skus { get; set; }
    }

    public class EVTATIXItemSku
    {
        public String sku_id { get; set; }
        public String upc { get; set; }
        public String price { get; set; }
    }
}
