/*
 * Builds the list of tips, creating a new list on every call with one Tip per text value read from
 * the SettingsStore singleton at that moment. Changed settings are therefore reflected the next
 * time the list is built. The list always holds 24 tips in the order written, and nothing is
 * cached or shared between calls.
 */
using System.Collections.Generic;
using Zennorio.Client.Models.Svc;

namespace App
{
    public class TipCatalog
    {
        /// <summary>
        /// The caller gets a list and Tip objects created for that call alone, so changing them
        /// does not affect later calls.
        /// </summary>
        public static List<Tip> BuildTips()
        {
            var list = new List<Tip>();

            list.Add(new Tip { Text = SettingsStore.Instance.Setting62Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting73Text2 });

            // Unlike the other entries, this one reads Name from a nested BackupSetting object.
            // That object must be non-null when the catalog is built, or this line throws before
            // the list is returned.
            list.Add(new Tip { Text = SettingsStore.Instance.BackupSetting.Name });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting01Value });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting02Value2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting03Value2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting04Value2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting05Value2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting06Value2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting63Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting64Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting65Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting66Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting67Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting68Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting69Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting70Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting71Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting72Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting74Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting75Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting76Text2 });

            list.Add(new Tip { Text = SettingsStore.Instance.Setting77Text2 });
            list.Add(new Tip { Text = SettingsStore.Instance.Setting78Text2 });

            return list;
        }
    }
}
