/*
 * Describes a purchasable game item and maps item names to text held in SettingsStore. GetItemIcon
 * compares the given name against a fixed series of resource strings in order. The first match
 * returns the associated SettingsStore text, and a name that matches none comes back unchanged.
 * The hex constants are color strings in #RRGGBB form.
 */
using System.Text;
using Zennorio.Client.Enums;

namespace App
{
    public class GameItem
    {
        public const string WhiteHex = "#FFFFFF";
        public const string BlackHex = "#0A0A0A";
        public const string NavyHex = "#001142";
        public const string GoldHex = "#cbad00";

        public int GameItemId { get; set; }

        public GameItemEnum ItemType { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Category { get; set; }

        public int CoinCost { get; set; }

        /// <summary>
        /// Resource lookup sets display name
        /// </summary>
        /// <param name="charType"></param>
        /// <returns></returns>
        public static string GetItemIcon(string charType)
        {
            // Comparisons use string equality, which is ordinal and case-sensitive, so a name
            // differing only in casing falls through to the end.
            if (charType == AppResources.char_item_name_agent)
                return SettingsStore.Instance.SettingText0211;

            if (charType == AppResources.char_item_name_operative)
                return SettingsStore.Instance.SettingText762;

            if (charType == AppResources.char_item_name_lieutenant)
                return SettingsStore.Instance.SettingText79;

            if (charType == AppResources.char_item_name_lmp)
                return SettingsStore.Instance.SettingText772;

            if (charType == AppResources.char_item_name_outside_the_box)
                return SettingsStore.Instance.SettingText0311;

            if (charType == AppResources.char_item_name_samsung)
                return SettingsStore.Instance.SettingText742;

            if (charType == AppResources.db_codename)
                return SettingsStore.Instance.SettingText722;

            if (charType == StringTable.GetString(10744))
                return SettingsStore.Instance.SettingText782;

            // Unmatched input, including null, is returned as given rather than mapped to a
            // default.
            return charType;
        }
    }
}
