/*
 * Twenty constants, numbered implicitly from 0 in declaration order.
 */
namespace POE_CurrencyInfomation.Data
{
    public enum API_URL
    {
        CURRENCY,
        FRAGMENT,
        INCUBATOR,
        SCARAB,
        FOSSIL,
        RESONATOR,
        ESSENCE,
        DIVINATION_CARD,
        PROPHECY,
        SKILLGEM,
        BASETYPE,
        HELMET_ENCHANT,

        /// <summary>
        /// Numbering continues at 12 here; the blank line above changes no value.
        /// </summary>
        UNIQUE_MAPS,
        MAPS,
        UNIQUE_JEWELS,
        UNIQUE_FLASKS,
        UNIQUE_WEAPONS,
        UNIQUE_ARMOURS,
        UNIQUE_ACCESSORIES,
        BEASTS,
    }
}
