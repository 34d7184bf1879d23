/*
 * Picks the help entries to show for a navigation page and passes them to the game-state overlay.
 * ShowPageOverlay switches on the page and, for pages that have help, builds a new list of
 * HelpInfo entries. Each entry joins the current normalized host with a string-table entry and
 * pairs it with a value read from the shared SettingsStore singleton. For every other page the
 * list stays null. The page and the list, null or not, always go to
 * AppContext.GameState.Overlay.LoadTutorial, and the return value reports whether a list was
 * built.
 */
using System.Collections.Generic;
using Zennorio.Client.Events;

namespace App
{
    /// <summary>
    /// Keeps no fields of its own. Everything the method reads comes from static members or
    /// singletons, so any two instances give the same result for the same page at the same moment.
    /// </summary>
    public class NavigationOverlay
    {
        /// <summary>
        /// Registers the new instance with the shared logger, paired with the Release call in the
        /// finalizer. AppContext.Services.Logger must therefore already be available whenever an
        /// instance is constructed.
        /// </summary>
        public NavigationOverlay()
        {
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// A finalizer runs on the runtime's finalizer thread at a time the garbage collector
        /// chooses, not when the caller stops using the object. The Release call can therefore come
        /// well after the last use, and the logger may see it from a different thread than the one
        /// that called Track.
        /// </summary>
        ~NavigationOverlay()
        {
            AppContext.Services.Logger.Release(this);
        }

        /// <summary>
        /// Returns true when the page has help entries and false when it has none. In both cases
        /// the overlay is asked to load the tutorial for the page first. The list is rebuilt on
        /// every call, so a change to the current host or to any of the settings read here shows up
        /// the next time the page is opened.
        /// </summary>
        public bool ShowPageOverlay(NavPages page)
        {
            // Null is the marker for "no help for this page". Only the cases that build a list
            // assign it, and every list they build has at least one entry, so null and non-empty
            // are the only two outcomes.
            List<HelpInfo> list = null;
            // Each case with help assigns one complete list in a single step. Entry order inside a
            // case is the order written, and LoadTutorial receives the entries in that order, so
            // reordering lines here changes what the overlay gets.
            switch (page)
            {
                case NavPages.AcceptRoomInvite:
                    // Every entry has the same shape. The first argument is the host prefix
                    // concatenated in front of a looked-up string, and the second is read from
                    // SettingsStore.Instance at the moment of the call. For AcceptRoomInvite this
                    // gives a one-element list, so the method returns true.
                    list = new List<HelpInfo> { new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174157), SettingsStore.Instance.Setting02Value) };
                    break;
                case NavPages.Atlantis:
                    // Atlantis builds seven entries. The last two use the same string-table key
                    // but pair it with different setting values, so they share a first argument
                    // and differ only in the second.
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174183), SettingsStore.Instance.Setting03Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174237), SettingsStore.Instance.Setting04Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174259), SettingsStore.Instance.Setting05Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174313), SettingsStore.Instance.Setting06Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174351), SettingsStore.Instance.Setting07Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174373), SettingsStore.Instance.Setting08Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174373), SettingsStore.Instance.Setting09Value)
          };
                    break;
                case NavPages.Bank:
                    // Bank reads SettingText members where the earlier cases read SettingNNValue
                    // members. Both kinds are passed in the same second position of HelpInfo, and
                    // the three entries keep the order shown.
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174427), SettingsStore.Instance.SettingText66),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174460), SettingsStore.Instance.SettingText67),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174481), SettingsStore.Instance.SettingText68)
          };
                    break;
                // Chat_RoomInfo and Chat_Settings are separate NavPages members from Chat. Each
                // gets its own single entry, and neither falls through to the Chat case, so
                // opening one of them does not include the four Chat entries.
                case NavPages.Chat_RoomInfo:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174514), SettingsStore.Instance.Setting14Value)
          };
                    break;
                case NavPages.Chat_Settings:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173548), SettingsStore.Instance.Setting15Value)
          };
                    break;
                // Chat builds four entries from four distinct string-table keys, each paired with
                // its own setting value.
                case NavPages.Chat:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173574), SettingsStore.Instance.Setting10Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173628), SettingsStore.Instance.Setting11Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173650), SettingsStore.Instance.Setting12Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173704), SettingsStore.Instance.Setting13Value)
          };
                    break;
                case NavPages.Wire:
                    // Wire builds four entries. As in Atlantis, its last two share one
                    // string-table key with different setting values.
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173742), SettingsStore.Instance.Setting31Value3),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173764), SettingsStore.Instance.Setting18Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173818), SettingsStore.Instance.Setting19Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173818), SettingsStore.Instance.Setting20Value)
          };
                    break;
                // ComCenter mixes SettingText and SettingNNValue members within one list. The five
                // entries still reach LoadTutorial in the order written.
                case NavPages.ComCenter:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173840), SettingsStore.Instance.SettingText41),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173897), SettingsStore.Instance.SettingText42),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173934), SettingsStore.Instance.Setting16Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173959), SettingsStore.Instance.Setting17Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174012), SettingsStore.Instance.SettingText43)
          };
                    break;
                case NavPages.Exchange:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175061), SettingsStore.Instance.SettingText69),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175115), SettingsStore.Instance.SettingText70),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175137), SettingsStore.Instance.SettingText71)
          };
                    break;
                case NavPages.Profile_InviteToChatRoom:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175175), SettingsStore.Instance.Setting21Value)
          };
                    break;
                // Launch, Launch_Results and Launch_Verification are independent cases with five,
                // seven and three entries. None of them includes another's entries.
                case NavPages.Launch:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175231), SettingsStore.Instance.Setting38Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175251), SettingsStore.Instance.Setting39Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175287), SettingsStore.Instance.Setting40Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175339), SettingsStore.Instance.Setting41Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175375), SettingsStore.Instance.Setting22Value)
          };
                    break;
                case NavPages.Launch_Results:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175395), SettingsStore.Instance.Setting55Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175431), SettingsStore.Instance.Setting56Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175483), SettingsStore.Instance.Setting57Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175519), SettingsStore.Instance.Setting58Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175539), SettingsStore.Instance.Setting59Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174551), SettingsStore.Instance.Setting60Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174603), SettingsStore.Instance.Setting61Value)
          };
                    break;
                case NavPages.Launch_Verification:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174639), SettingsStore.Instance.Setting23Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174681), SettingsStore.Instance.Setting24Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174707), SettingsStore.Instance.Setting25Value)
          };
                    break;
                case NavPages.Leaderboard:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174765), SettingsStore.Instance.Setting26Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174788), SettingsStore.Instance.Setting27Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174847), SettingsStore.Instance.Setting28Value)
          };
                    break;
                // MapBattle builds seven entries. Its last one reads a ConfigValue member rather
                // than a SettingNNText member, in the same second position.
                case NavPages.MapBattle:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174870), SettingsStore.Instance.Setting42Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174921), SettingsStore.Instance.Setting43Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174952), SettingsStore.Instance.Setting44Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1174987), SettingsStore.Instance.Setting45Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1175018), SettingsStore.Instance.Setting46Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171981), SettingsStore.Instance.Setting49Text),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172012), SettingsStore.Instance.ConfigValue14)
          };
                    break;
                case NavPages.MapBases:
                    // MapBases has the longest list in this method, with eight entries. Most
                    // earlier pages have one to five.
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172047), SettingsStore.Instance.Setting33Value3),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172064), SettingsStore.Instance.SettingText44),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172101), SettingsStore.Instance.Setting34Value3),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172134), SettingsStore.Instance.SettingText45),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172187), SettingsStore.Instance.SettingText46),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172220), SettingsStore.Instance.SettingText47),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172241), SettingsStore.Instance.SettingText48),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172274), SettingsStore.Instance.SettingText49)
          };
                    break;
                // MissionCenter builds four entries, each from a distinct string-table key.
                case NavPages.MissionCenter:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172311), SettingsStore.Instance.SettingText233),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172365), SettingsStore.Instance.SettingText243),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172387), SettingsStore.Instance.SettingText253),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172441), SettingsStore.Instance.SettingText263)
          };
                    break;
                case NavPages.PersonalProfile:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1172479), SettingsStore.Instance.Setting62Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171474), SettingsStore.Instance.Setting63Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171529), SettingsStore.Instance.Setting64Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171564), SettingsStore.Instance.Setting65Value)
          };
                    break;
                case NavPages.Profile_Search:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171587), SettingsStore.Instance.SettingText52),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171645), SettingsStore.Instance.SettingText53),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171671), SettingsStore.Instance.SettingText54)
          };
                    break;
                case NavPages.Profile:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171713), SettingsStore.Instance.SettingText50),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171770), SettingsStore.Instance.SettingText51)
          };
                    break;
                // Scope and Scope_ItemDesc are separate cases with four and two entries. Neither
                // includes the other's entries.
                case NavPages.Scope:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171799), SettingsStore.Instance.SettingText55),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171848), SettingsStore.Instance.SettingText56),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171885), SettingsStore.Instance.SettingText57),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171918), SettingsStore.Instance.SettingText58)
          };
                    break;
                case NavPages.Scope_ItemDesc:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1171939), SettingsStore.Instance.SettingText59),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173017), SettingsStore.Instance.SettingText60)
          };
                    break;
                case NavPages.Settings:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173055), SettingsStore.Instance.Setting66Value3),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173074), SettingsStore.Instance.Setting67Value3),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173129), SettingsStore.Instance.Setting68Value3),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173164), SettingsStore.Instance.Setting69Value3)
          };
                    break;
                // Profile_SignalHelp is one of several pages with a single entry. A single entry
                // is still enough for the method to return true.
                case NavPages.Profile_SignalHelp:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173187), SettingsStore.Instance.Setting29Value)
          };
                    break;
                case NavPages.Tactical:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173223), SettingsStore.Instance.SettingText61),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173277), SettingsStore.Instance.SettingText62),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173299), SettingsStore.Instance.SettingText63)
          };
                    break;
                case NavPages.ZoneList:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173353), SettingsStore.Instance.SettingText64),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173391), SettingsStore.Instance.SettingText65)
          };
                    break;
                case NavPages.ZoneList_Search:
                    list = new List<HelpInfo>
          {
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173413), SettingsStore.Instance.Setting30Value),
            new HelpInfo(ApiClientBase.CurrentHostNormalized + StringTable.GetString(1173469), SettingsStore.Instance.Setting31Value)
          };
                    break;
                // These pages are named explicitly but do nothing. They leave the list null and
                // make the method return false, exactly as an unnamed page does under default. To
                // give one of them help, it has to leave this group and get its own case that
                // assigns a list.
                case NavPages.Forums:
                case NavPages.JoinFaction:
                case NavPages.Login:
                case NavPages.PasswordReset:
                case NavPages.PrivacyPolicy:
                case NavPages.RegistrationOne:
                case NavPages.RegistrationTwo:
                case NavPages.ScopeReset:
                case NavPages.SelectFaction:
                case NavPages.SwitchFactions:
                case NavPages.Tactical_Copy:
                case NavPages.TermsOfUse:
                case NavPages.WebChangePassword:
                case NavPages.WebLaunchVerification:
                case NavPages.WebPortal:
                case NavPages.WebProfilePic:
                case NavPages.WebSyncLoc:
                case NavPages.WebDepot:
                case NavPages.WelcomeFour:
                case NavPages.WelcomeOne:
                case NavPages.WelcomeThree:
                case NavPages.WelcomeTwo:
                case NavPages.UnhandledApplicationException:
                    break;
                // Any NavPages member not named above ends up here, including any member added to
                // the enum without a matching case. Such a page gets no help entries and a false
                // result.
                default:
                    break;
            }
            // This call comes before the null check, so the overlay hears about every page, even
            // one with nothing to show. How a null list is treated is decided inside LoadTutorial.
            AppContext.GameState.Overlay.LoadTutorial(page, list);
            // Example: Bank builds three entries, LoadTutorial receives them, and the method
            // returns true. Login falls into the empty group, so the list stays null, LoadTutorial
            // receives null, and the method returns false.
            if (list == null)
                return false;
            return true;
        }
    }
}
