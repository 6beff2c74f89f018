/*
 * Holds the user's chosen league and language and announces changes through events. Each property
 * setter acts only when the value actually differs. It stores the value, then raises
 * ConfigValueChanged with a text description as the sender. A league change also raises
 * LeagueValueChanged afterwards. Both events start with an empty handler, so they can be raised
 * with no subscribers.
 */
using System;

namespace POE_CurrencyInfomation.Data
{
    [Serializable]
    public class ConfigInfo
    {
        private LANGUAGE mLanguage;

        public ConfigInfo()
        {


        }


        /// <summary>
        /// Passes the description string as the sender, so handlers receive text such as "League
        /// Change Standard".
        /// </summary>
        public void ChangeConfiged(string str)
        {
            ConfigValueChanged(str, EventArgs.Empty);
        }

        /// <summary>
        /// Starts at "Standard" until a caller assigns another league.
        /// </summary>
        string mLeague = "Standard";
        public string League
        {
            get
            {
                return mLeague;
            }
            set
            {
                if (mLeague != value)
                {
                    mLeague = value;
                    ChangeConfiged(string.Format("League Change {0}", mLeague));
                    LeagueValueChanged(mLanguage, EventArgs.Empty);
                }
            }
        }
        public LANGUAGE Language
        {
            get
            {
                return mLanguage;
            }
            set
            {
                if (mLanguage != value)
                {
                    mLanguage = value;
                    ChangeConfiged(string.Format("Language Change {0}", mLanguage));
                }
            }
        }

        public event EventHandler LeagueValueChanged = delegate { };
        public event EventHandler ConfigValueChanged = delegate { };
    }
}
