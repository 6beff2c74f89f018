/*
 * Holds one item's name, icon URL and page text lines; Descriptions starts as an empty list.
 */
using System.Collections.Generic;

namespace POE_CurrencyInfomation.Data
{
    public class PoeItem
    {
        public string Name { get; set; }
        public List<string> Descriptions { get; set; } = new List<string>();
        public string ImagePath { get; set; }
    }
}
