/*
 * Nine constants valued 0 to 8; KR, at 0, is the enum's default value.
 */
namespace POE_CurrencyInfomation.Data
{
    public enum LANGUAGE
    {
        KR,
        US,
        TW,
        RU,
        BR,
        TH,
        FR,
        DE,
        SP,
    }
}
