/*
 * Four constants, valued 0 to 3 in declaration order; reordering them changes their numbers.
 */
namespace POE_CurrencyInfomation.Data
{
    public enum FIND_TYPE
    {
        CURRENCY,
        SKILL_GEM,
        BASE_ITEM,
        UNIQUE_ITEM,
    }
}
