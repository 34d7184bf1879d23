/*
 * Maps an integer formation label code to a display string from the settings strings.
 */
namespace App
{
    using static App.SettingsStore.Strings;

    public static class ResourceLabels
    {
        public static string GetLabel(int _eFormationLabel)
        {
            // Only codes 1, 2 and 3 have labels. Any other code, including 0 or a negative number,
            // returns the empty string.
            switch (_eFormationLabel)
            {
                case 3:
                    return STR_FORMATION_NEED_ACTIVATION;
                case 1:
                    return STR_FORMATION_ACTIVE_NOT_ENOUGH_ENERGY;
                case 2:
                    return STR_FORMATION_ACTIVATED_SUCCESSFULLY;
                default:
                    return string.Empty;
            }
        }
    }
}
