/*
 * Thirteen constants, valued 0 to 12 in declaration order.
 */
namespace POE_CurrencyInfomation.Data
{
    public enum STRING_ID
    {
        FIND_WORD,
        FIND_EX,
        FIND_WORD_HINT,
        REBOT_RESET,
        APP_INFO,
        APP_INFO_DESC,
        INIT_OK,
        INIT_OK_DESC,
        CATEGORY,
        PLEASE_INITIALIZE,
        CORRUPT,
        ERROR_FIND,
        /// <summary>
        /// DOWNLOADING is last, at 12; inserting members earlier shifts the values of those after.
        /// </summary>
        DOWNLOADING,
    }
}
