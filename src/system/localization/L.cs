/*
 * Turns string keys into display text for the current language. A static dictionary maps keys to
 * format templates. InitLocal fills it from a bundled resource, and SetLanguage fills it from a
 * JSON file under the persistent data path. Each L instance holds either fixed text or a key plus
 * format arguments, and resolves them only when Translation is read, so instances created before a
 * language load show the newly loaded text. The nested static classes hold prebuilt keyed
 * instances and factory methods that build keys from numbers, and an explicit int conversion turns
 * counts into short K or M text. Until one of the loaders has run, keyed instances show fallback
 * text built from their keys.
 */
using System.Collections.Generic;
using UnityEngine;
using utils.lang;
using utils.SimpleJSON;
using System;
using system.storage;
using System.IO;

namespace system.localization {
    /// <summary>
    /// Nothing after the constructors assigns an instance's fields, so the shared static instances
    /// below can be read from anywhere and return the same result for the same loaded table.
    /// </summary>
    public class L {
        /// <summary>
        /// Shared by every instance and by both loaders. Each load clears it before refilling, so
        /// keys missing from the new language stop resolving instead of keeping the previous
        /// language's text. Keys are compared with the default ordinal comparer, so case must match
        /// exactly.
        /// </summary>
        static Dictionary<string, string> _localization = new Dictionary<string, string>();
        /// <summary>
        /// Non-null only for instances built through Fixed or OfTextUntranslated; when set,
        /// Translation returns it and ignores Key and _args entirely.
        /// </summary>
        string _fixedTranslation = null;
        /// <summary>
        /// Format arguments for the looked-up template. A call that passes no extra arguments
        /// stores an empty array, so the fallback loop in Translation runs zero times and
        /// string.Format gets no values.
        /// </summary>
        object[] _args = null;
        /// <summary>
        /// Lookup key into _localization; it stays string.Empty for fixed-text instances, which
        /// never reach the lookup.
        /// </summary>
        public readonly string Key = string.Empty;

        /// <summary>
        /// Used by OfKey, by the nested factory methods and by the int conversion. The args array
        /// is stored as passed, and its values are turned into text only when Translation is read,
        /// not when the instance is created.
        /// </summary>
        L(string key, params object[] args){
            Assert.True(key != null, "Trying to use null key");
            Key = key;
            _args = args;
        }

        /// <summary>
        /// The int parameter is never read. It only gives this overload a signature distinct from
        /// the keyed constructor, so that a call like new L("T_WND_SOON") still binds to the keyed
        /// one. Key stays empty and _args stays null here.
        /// </summary>
        L(int a, string translation){
            _fixedTranslation = translation;
        }

        /// <summary>
        /// Resolution happens again on every read and takes one of three paths. Fixed text is
        /// returned as is. A key found in the dictionary is used as a string.Format template with
        /// _args. A missing key yields the key itself followed by each argument in braces.
        /// </summary>
        public string Translation {
            get {
                if(_fixedTranslation != null){
                    return _fixedTranslation;
                }
                else {
                    // A null result is the only signal of a missing key; any non-null entry is
                    // treated as a template and goes to string.Format.
                    var translation = _localization.GetOrNull(Key);
                    if(translation == null) {
                        // The fallback makes missing entries visible instead of blank. For
                        // Food.Count(3, 10) with no entry, the loop gives T_WND_FOOD_COUNT{3},
                        // {10}: the first argument follows the key directly, and each later one is
                        // preceded by a comma and a space.
                        translation = Key;
                        for(int i = 0; i < _args.Length; i++) {
                            if(i > 0) {
                                translation += ", ";
                            }
                            // Each argument is concatenated through its ToString; a null element
                            // adds nothing, so it shows as {}.
                            translation += "{" + _args[i] + "}";
                        }
                        return translation;
                    }
                    else {
                        try {
                            // string.Format replaces {0}, {1} and so on with _args in order. A
                            // template Level {0} with args [5] gives Level 5, and extra unused
                            // arguments are ignored.
                            return string.Format(translation, _args);
                        }
                        catch(Exception e) {
                            // A template that refers to more arguments than were passed, or that
                            // has unbalanced braces, makes string.Format throw FormatException.
                            // The exception is logged and the raw template is shown, placeholders
                            // included, so a bad entry in a language file does not stop the
                            // caller.
                            UnityEngine.Debug.LogException(e);
                            return translation;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the bundled table from a TextAsset in Resources named bundle.localization.
        /// followed by the stored language. The dictionary is cleared first, so if the asset is
        /// missing the method returns with an empty table and every keyed text falls back to its
        /// key. The top-level JSON value must be an object of key-to-string pairs, because the
        /// parsed node is cast to JSONObject and that cast fails for anything else.
        /// </summary>
        public static void InitLocal() {
            _localization.Clear();
            // The language is read at call time, so calling again after the stored language
            // changes loads the matching asset.
            var currentLanguage = LocalStorage.Language.Get();
            var localFile = Resources.Load<TextAsset>("bundle.localization." + currentLanguage);
            if(localFile == null) {
                return;
            }
            // SimpleJSON's JSON.Parse builds a node tree from the whole asset text before any
            // entry is copied.
            var langJSONnode = JSON.Parse(localFile.text);
            foreach(KeyValuePair<string, JSONNode> valNode in (JSONObject)langJSONnode) {
                // Only the string value of each entry is kept. Because the table was cleared
                // above, the result holds exactly the keys of this asset.
                _localization[valNode.Key] = valNode.Value.Value;
            }
        }

        /// <summary>
        /// Loads the table from persistentDataPath/assets/locale/&lt;language&gt;.json instead of
        /// from the bundled resource. The language value is inserted into the path unchanged, so it
        /// must match the file's base name exactly, case included on case-sensitive file systems.
        /// </summary>
        public static void SetLanguage() {
            var currentLanguage = LocalStorage.Language.Get();
            var pathToLang = Application.persistentDataPath + "/assets/locale/" + currentLanguage + ".json";
            // File.ReadAllText throws if the file is missing or unreadable; because this happens
            // before Clear, that exception leaves the previously loaded table in place.
            var langData = File.ReadAllText(pathToLang);
            // The clear comes only after a successful read. A parse or cast failure after this
            // point still leaves the table cleared, and keyed texts then fall back to their keys.
            _localization.Clear();
            var langJSONnode = JSON.Parse(langData);
            foreach(KeyValuePair<string, JSONNode> valNode in (JSONObject)langJSONnode) {
                // Same copy loop as InitLocal: each key gets its entry's string value, replacing
                // nothing old because the table was just cleared.
                _localization[valNode.Key] = valNode.Value.Value;
            }
        }

        /// <summary>
        /// Wraps literal text that bypasses the dictionary; Translation returns it unchanged
        /// whatever language is loaded. The null check matters because a null _fixedTranslation
        /// would send Translation down the keyed path with an empty Key and null _args.
        /// </summary>
        public static L Fixed(string text) {
            Assert.True(text != null, "Trying to use null in a fixed translation");
            return new L(0, text);
        }

        /// <summary>
        /// Builds a keyed instance for keys that are only known at runtime, the same way the nested
        /// factories do. OfKey("T_X") with no arguments stores an empty args array.
        /// </summary>
        public static L OfKey(string key, params object[] args) {
            return new L(key, args);
        }

        /// <summary>
        /// Builds the same kind of fixed-text instance as Fixed, but makes no null check on the
        /// text.
        /// </summary>
        public static L OfTextUntranslated(string text) {
            return new L(0, text);
        }

        /// <summary>
        /// Explicit conversion, written (L)value, that shortens a count to K or M form; the dropped
        /// digits are truncated by integer division, not rounded. The result is a keyed instance
        /// whose key is the formatted text, so Translation returns that text unless the dictionary
        /// holds an entry with the same key.
        /// </summary>
        public static explicit operator L(int value) {
            // Below 10000, including zero and negative values, the number is shown in full: 9999
            // gives 9999 and -50 gives -50.
            if(value < 10000) {
                return new L(value.ToString());
            }
            else if(value < 100000) {
                // value / 100 % 10 is the hundreds digit, which becomes the single decimal of the
                // thousands. For 12345: 12345 / 100 = 123 and 123 % 10 = 3, giving 12.3K. For
                // 12045 the remainder is 0, so it shows 12K rather than 12.0K, and 12999 shows
                // 12.9K, not 13K.
                var remainder = value / 100 % 10;
                return new L(remainder == 0 ? value / 1000 + "K" : value / 1000 + "." + remainder + "K");
            }
            else if(value < 1000000) {
                // Six-digit values drop the decimal entirely: 456789 / 1000 = 456, giving 456K.
                return new L(value / 1000 + "K");
            }
            else if(value < 10000000) {
                // remainder holds the two digits after the millions point and left holds the whole
                // millions. For 1234567: 1234567 / 10000 = 123, 123 % 100 = 23 and left = 1, so
                // the last branch gives 1.23M.
                var remainder = value / 10000 % 100;
                var left = value / 1000000;
                // A round value such as 3000000 gives remainder 0 and shows 3M with no decimal
                // part.
                if(remainder == 0) {
                    return new L(left + "M");
                }
                else if(remainder < 10) {
                    return new L(left + ".0" + remainder + "M");
                }
                else if((remainder % 10) == 0) {
                    return new L(left + "." + remainder / 10 + "M");
                }
                else {
                    return new L(left + "." + remainder + "M");
                }
            }
            else if(value < 100000000) {
                // Eight-digit values keep one decimal, the hundred-thousands digit: 12345678 /
                // 100000 = 123 and 123 % 10 = 3, giving 12.3M, while 12045678 gives 12M.
                var remainder = value / 100000 % 10;
                return new L(remainder == 0 ? value / 1000000 + "M" : value / 1000000 + "." + remainder + "M");
            }
            else {
                // From 100000000 up to int.MaxValue only whole millions are shown: 123456789 gives
                // 123M and int.MaxValue gives 2147M.
                return new L(value / 1000000 + "M");
            }
        }

        /// <summary>
        /// Keyed texts whose keys start with T_WND_ and follow the nesting path in upper case, so
        /// Wnd.Hero.Do.Hire maps to T_WND_HERO_DO_HIRE. Each static readonly field is one shared
        /// instance, built when its class is initialized and resolved again on every Translation
        /// read.
        /// </summary>
        public static class Wnd {
            /// <summary>
            /// C# forbids a field with the same name as a nested class in one type. So this field
            /// carries a 0 that its key drops: Soon0 is T_WND_SOON, while the Soon class below
            /// holds the T_WND_SOON_* keys. Howtoget0, Bonuses0, Score0 and the other 0-suffixed
            /// fields in Wnd follow the same rule.
            /// </summary>
            public static readonly L Soon0 = new L("T_WND_SOON");
            public static readonly L Required = new L("T_WND_REQUIRED");
            public static readonly L Howtoget0 = new L("T_WND_HOWTOGET");
            public static readonly L Max = new L("T_WND_MAX");
            /// <summary>
            /// These fields pass no format arguments. A {0} placeholder in their templates would
            /// make string.Format throw, and the raw template would be shown instead.
            /// </summary>
            public static class Hero {
                public static readonly L Level = new L("T_WND_HERO_LEVEL");
                public static readonly L Mastery = new L("T_WND_HERO_MASTERY");
                public static readonly L Teamxp = new L("T_WND_HERO_TEAMXP");
                public static readonly L Class = new L("T_WND_HERO_CLASS");
                public static class Do {
                    public static readonly L Hire = new L("T_WND_HERO_DO_HIRE");
                }
            }
            public static class Ahoy {
                public static readonly L Capabilities = new L("T_WND_AHOY_CAPABILITIES");
                public static readonly L Playerlevel = new L("T_WND_AHOY_PLAYERLEVEL");
                public static readonly L Damage = new L("T_WND_AHOY_DAMAGE");
                public static class Available {
                    public static readonly L Now = new L("T_WND_AHOY_AVAILABLE_NOW");
                }
                public static class Quest {
                    public static readonly L Reward = new L("T_WND_AHOY_QUEST_REWARD");
                }
                public static class Ship {
                    public static readonly L New = new L("T_WND_AHOY_SHIP_NEW");
                }
                public static class Do {
                    public static readonly L Upgrade = new L("T_WND_AHOY_DO_UPGRADE");
                    public static readonly L Buy = new L("T_WND_AHOY_DO_BUY");
                }
            }
            public static class Player {
                public static readonly L Level = new L("T_WND_PLAYER_LEVEL");
                public static readonly L Common = new L("T_WND_PLAYER_COMMON");
            }
            public static class Mission {
                public static readonly L Tasks = new L("T_WND_MISSION_TASKS");
                public static readonly L Rewards = new L("T_WND_MISSION_REWARDS");
                public static readonly L Bonus = new L("T_WND_MISSION_BONUS");
                public static readonly L Chancetoget = new L("T_WND_MISSION_CHANCETOGET");
            }
            public static class Slot {
                public static readonly L Wait = new L("T_WND_SLOT_WAIT");
                public static readonly L Ready = new L("T_WND_SLOT_READY");
            }
            public static class Collection {
                /// <summary>
                /// Maps to T_WND_COLLECTION_BONUSES; the Bonuses class below holds the Current,
                /// Next and No variants of the same key.
                /// </summary>
                public static readonly L Bonuses0 = new L("T_WND_COLLECTION_BONUSES");
                public static readonly L Maxlevel = new L("T_WND_COLLECTION_MAXLEVEL");
                public static class Bonuses {
                    public static readonly L Current = new L("T_WND_COLLECTION_BONUSES_CURRENT");
                    public static readonly L Next = new L("T_WND_COLLECTION_BONUSES_NEXT");
                    public static readonly L No = new L("T_WND_COLLECTION_BONUSES_NO");
                }
                public static class Do {
                    /// <summary>
                    /// Factories with object parameters create a new instance on each call, so each
                    /// result carries its own argument; a fills {0} in the
                    /// T_WND_COLLECTION_DO_UPGRADE template.
                    /// </summary>
                    public static L Upgrade(object a) {
                        return new L("T_WND_COLLECTION_DO_UPGRADE", a);
                    }
                }
                public static class Upgrade {
                    public static readonly L Requires = new L("T_WND_COLLECTION_UPGRADE_REQUIRES");
                }
            }
            public static class Soon {
                public static readonly L Clans = new L("T_WND_SOON_CLANS");
                public static readonly L Stage = new L("T_WND_SOON_STAGE");
            }
            public static class Howtoget {
                public static readonly L Nowhere = new L("T_WND_HOWTOGET_NOWHERE");
                public static readonly L Buygold = new L("T_WND_HOWTOGET_BUYGOLD");
                public static readonly L Raid = new L("T_WND_HOWTOGET_RAID");
                public static class Mission {
                    public static readonly L Locked = new L("T_WND_HOWTOGET_MISSION_LOCKED");
                }
            }
            public static class Level {
                /// <summary>
                /// a fills {0} in the T_WND_LEVEL_SHORT template; Full next to it is a shared
                /// instance with no argument.
                /// </summary>
                public static L Short(object a) {
                    return new L("T_WND_LEVEL_SHORT", a);
                }
                public static readonly L Full = new L("T_WND_LEVEL_FULL");
            }
            public static class Config {
                public static readonly L Name = new L("T_WND_CONFIG_NAME");
                public static readonly L Music = new L("T_WND_CONFIG_MUSIC");
                public static readonly L Sound = new L("T_WND_CONFIG_SOUND");
                public static readonly L Notifications = new L("T_WND_CONFIG_NOTIFICATIONS");
                public static readonly L Id = new L("T_WND_CONFIG_ID");
                public static readonly L Support = new L("T_WND_CONFIG_SUPPORT");
                public static readonly L Useragreement = new L("T_WND_CONFIG_USERAGREEMENT");
                public static readonly L Privacypolicy = new L("T_WND_CONFIG_PRIVACYPOLICY");
                public static readonly L Infolink = new L("T_WND_CONFIG_INFOLINK");
                public static readonly L Entername = new L("T_WND_CONFIG_ENTERNAME");
                public static class Language {
                    public static readonly L Confirm = new L("T_WND_CONFIG_LANGUAGE_CONFIRM");
                }
            }
            public static class Inventory {
                public static readonly L Skillres = new L("T_WND_INVENTORY_SKILLRES");
                public static readonly L Other = new L("T_WND_INVENTORY_OTHER");
            }
            public static class Lawka {
                /// <summary>
                /// One value, placed as {0} in T_WND_LAWKA_AMOUNT; with no entry loaded, the text
                /// shows as T_WND_LAWKA_AMOUNT{value}.
                /// </summary>
                public static L Amount(object a) {
                    return new L("T_WND_LAWKA_AMOUNT", a);
                }
                public static readonly L Firstbuy = new L("T_WND_LAWKA_FIRSTBUY");
                public static readonly L Norubuies = new L("T_WND_LAWKA_NORUBUIES");
                public static readonly L Nogold = new L("T_WND_LAWKA_NOGOLD");
            }
            public static class Inbattle {
                /// <summary>
                /// Count and Amount here read two different keys but both format a single argument
                /// as {0}.
                /// </summary>
                public static L Count(object a) {
                    return new L("T_WND_INBATTLE_COUNT", a);
                }
                public static L Amount(object a) {
                    return new L("T_WND_INBATTLE_AMOUNT", a);
                }
                public static readonly L Nores = new L("T_WND_INBATTLE_NORES");
                public static readonly L Resources = new L("T_WND_INBATTLE_RESOURCES");
            }
            public static class Food {
                /// <summary>
                /// Two arguments fill {0} and {1} in order. A template that uses only {0} still
                /// works, and one that uses {2} makes string.Format throw and shows the raw
                /// template.
                /// </summary>
                public static L Count(object a, object b) {
                    return new L("T_WND_FOOD_COUNT", a, b);
                }
                public static L Amount(object a) {
                    return new L("T_WND_FOOD_AMOUNT", a);
                }
                public static readonly L Farming = new L("T_WND_FOOD_FARMING");
                public static readonly L Resources = new L("T_WND_FOOD_RESOURCES");
                public static readonly L Full = new L("T_WND_FOOD_FULL");
                public static readonly L Free = new L("T_WND_FOOD_FREE");
            }
            public static class Arenatoken {
                public static readonly L Farming = new L("T_WND_ARENATOKEN_FARMING");
                public static readonly L Full = new L("T_WND_ARENATOKEN_FULL");
            }
            public static class Arenacoin {
                public static readonly L Info = new L("T_WND_ARENACOIN_INFO");
            }
            public static class Raidtoken {
                public static readonly L Farming = new L("T_WND_RAIDTOKEN_FARMING");
                public static readonly L Full = new L("T_WND_RAIDTOKEN_FULL");
            }
            public static class Buygold {
                /// <summary>
                /// The 1 is part of both the method name and the key, T_WND_BUYGOLD_COUNT1; a fills
                /// {0}.
                /// </summary>
                public static L Count1(object a) {
                    return new L("T_WND_BUYGOLD_COUNT1", a);
                }
                public static readonly L Info = new L("T_WND_BUYGOLD_INFO");
            }
            public static class Rating {
                public static readonly L Week = new L("T_WND_RATING_WEEK");
                public static readonly L Lastweek = new L("T_WND_RATING_LASTWEEK");
                public static readonly L Alltime = new L("T_WND_RATING_ALLTIME");
                public static readonly L Filter = new L("T_WND_RATING_FILTER");
                public static readonly L Position = new L("T_WND_RATING_POSITION");
                public static readonly L Name = new L("T_WND_RATING_NAME");
                public static readonly L Score0 = new L("T_WND_RATING_SCORE");
                public static class Score {
                    public static readonly L Mission = new L("T_WND_RATING_SCORE_MISSION");
                    public static readonly L Might = new L("T_WND_RATING_SCORE_MIGHT");
                    public static readonly L Arena = new L("T_WND_RATING_SCORE_ARENA");
                    public static readonly L Clan = new L("T_WND_RATING_SCORE_CLAN");
                }
                public static class By {
                    public static readonly L Mission = new L("T_WND_RATING_BY_MISSION");
                    public static readonly L Might = new L("T_WND_RATING_BY_MIGHT");
                    public static readonly L Arena = new L("T_WND_RATING_BY_ARENA");
                    public static readonly L Clan = new L("T_WND_RATING_BY_CLAN");
                }
            }
            public static class Clan {
                public static readonly L Banner = new L("T_WND_CLAN_BANNER");
                /// <summary>
                /// The 0 is dropped in the key because the Requirements class below uses the same
                /// name; its Short field maps to T_WND_CLAN_REQUIREMENTS_SHORT.
                /// </summary>
                public static readonly L Requirements0 = new L("T_WND_CLAN_REQUIREMENTS");
                public static readonly L Open = new L("T_WND_CLAN_OPEN");
                public static readonly L Motto = new L("T_WND_CLAN_MOTTO");
                public static readonly L Explanation = new L("T_WND_CLAN_EXPLANATION");
                public static readonly L Recommended = new L("T_WND_CLAN_RECOMMENDED");
                public static readonly L Level = new L("T_WND_CLAN_LEVEL");
                public static readonly L Score = new L("T_WND_CLAN_SCORE");
                public static readonly L Notinclan = new L("T_WND_CLAN_NOTINCLAN");
                public static readonly L Help0 = new L("T_WND_CLAN_HELP");
                public static readonly L Fort = new L("T_WND_CLAN_FORT");
                public static readonly L Reward = new L("T_WND_CLAN_REWARD");
                public static readonly L Points = new L("T_WND_CLAN_POINTS");
                public static class Pick {
                    public static readonly L Name = new L("T_WND_CLAN_PICK_NAME");
                }
                public static class Requirements {
                    public static readonly L Short = new L("T_WND_CLAN_REQUIREMENTS_SHORT");
                }
                public static class Not {
                    public static readonly L Found = new L("T_WND_CLAN_NOT_FOUND");
                }
                public static class Rating {
                    public static readonly L Place = new L("T_WND_CLAN_RATING_PLACE");
                    public static readonly L Level = new L("T_WND_CLAN_RATING_LEVEL");
                    public static readonly L Name = new L("T_WND_CLAN_RATING_NAME");
                    public static readonly L Week = new L("T_WND_CLAN_RATING_WEEK");
                    public static readonly L Total = new L("T_WND_CLAN_RATING_TOTAL");
                }
                public static class Editor {
                    public static readonly L Shape = new L("T_WND_CLAN_EDITOR_SHAPE");
                    public static readonly L Pattern = new L("T_WND_CLAN_EDITOR_PATTERN");
                    public static readonly L Icon = new L("T_WND_CLAN_EDITOR_ICON");
                }
                public static class List {
                    public static readonly L Lvl = new L("T_WND_CLAN_LIST_LVL");
                    public static readonly L Name = new L("T_WND_CLAN_LIST_NAME");
                    public static readonly L Week = new L("T_WND_CLAN_LIST_WEEK");
                    public static readonly L Total = new L("T_WND_CLAN_LIST_TOTAL");
                }
                public static class Sure {
                    public static readonly L Kick = new L("T_WND_CLAN_SURE_KICK");
                    public static readonly L Leave = new L("T_WND_CLAN_SURE_LEAVE");
                    public static readonly L Disband = new L("T_WND_CLAN_SURE_DISBAND");
                }
                public static class Info {
                    public static readonly L Help = new L("T_WND_CLAN_INFO_HELP");
                    public static readonly L Fort = new L("T_WND_CLAN_INFO_FORT");
                }
                public static class Help {
                    public static readonly L Sent = new L("T_WND_CLAN_HELP_SENT");
                    public static readonly L Received = new L("T_WND_CLAN_HELP_RECEIVED");
                }
                public static class Request {
                    public static readonly L Expires = new L("T_WND_CLAN_REQUEST_EXPIRES");
                    public static class To {
                        /// <summary>
                        /// The only factory nested three levels deep in Clan; a fills {0} in
                        /// T_WND_CLAN_REQUEST_TO_USER, while To.Clan is a plain shared label.
                        /// </summary>
                        public static L User(object a) {
                            return new L("T_WND_CLAN_REQUEST_TO_USER", a);
                        }
                        public static readonly L Clan = new L("T_WND_CLAN_REQUEST_TO_CLAN");
                    }
                }
                public static class Wrong {
                    public static readonly L Name = new L("T_WND_CLAN_WRONG_NAME");
                    public static readonly L Motto = new L("T_WND_CLAN_WRONG_MOTTO");
                    public static readonly L Level = new L("T_WND_CLAN_WRONG_LEVEL");
                    public static readonly L Input = new L("T_WND_CLAN_WRONG_INPUT");
                    public static readonly L Duplicate = new L("T_WND_CLAN_WRONG_DUPLICATE");
                }
            }
            public static class Stage {
                public static readonly L Restore = new L("T_WND_STAGE_RESTORE");
            }
            public static class Promo {
                public static readonly L Includes = new L("T_WND_PROMO_INCLUDES");
                public static class Expires {
                    public static readonly L In = new L("T_WND_PROMO_EXPIRES_IN");
                }
            }
            public static class Quest {
                public static L Task(int a) {
                    // The number becomes part of the key, so each task needs its own entry. For
                    // example, Task(4) looks up T_WND_QUEST_TASK_4.
                    return new L("T_WND_QUEST_TASK_" + a);
                }
                /// <summary>
                /// Day and Refresh each take one value for {0}, while Task builds its key from the
                /// number and passes no arguments.
                /// </summary>
                public static L Day(object a) {
                    return new L("T_WND_QUEST_DAY", a);
                }
                public static L Refresh(object a) {
                    return new L("T_WND_QUEST_REFRESH", a);
                }
                public static readonly L Ready = new L("T_WND_QUEST_READY");
                public static class Daily {
                    public static readonly L Do = new L("T_WND_QUEST_DAILY_DO");
                }
                public static class Expires {
                    public static readonly L In = new L("T_WND_QUEST_EXPIRES_IN");
                }
                public static class Reward {
                    public static readonly L Do = new L("T_WND_QUEST_REWARD_DO");
                }
                public static class Do {
                    public static readonly L Collect = new L("T_WND_QUEST_DO_COLLECT");
                }
                public static class Next {
                    public static readonly L Reward = new L("T_WND_QUEST_NEXT_REWARD");
                }
            }
            public static class Ship {
                public static class Do {
                    public static readonly L Upgrade = new L("T_WND_SHIP_DO_UPGRADE");
                }
            }
            public static class Equip {
                /// <summary>
                /// Maps to T_WND_EQUIP_PARAMETERS; Parameters.Arena below maps to
                /// T_WND_EQUIP_PARAMETERS_ARENA.
                /// </summary>
                public static readonly L Parameters0 = new L("T_WND_EQUIP_PARAMETERS");
                public static readonly L Skills = new L("T_WND_EQUIP_SKILLS");
                public static readonly L From = new L("T_WND_EQUIP_FROM");
                public static readonly L Instock = new L("T_WND_EQUIP_INSTOCK");
                public static readonly L Youget = new L("T_WND_EQUIP_YOUGET");
                public static readonly L Amount = new L("T_WND_EQUIP_AMOUNT");
                public static readonly L Broken = new L("T_WND_EQUIP_BROKEN");
                public static readonly L Failure = new L("T_WND_EQUIP_FAILURE");
                public static readonly L Chance = new L("T_WND_EQUIP_CHANCE");
                public static readonly L Forge = new L("T_WND_EQUIP_FORGE");
                public static readonly L X2 = new L("T_WND_EQUIP_X2");
                public static readonly L Pickitem = new L("T_WND_EQUIP_PICKITEM");
                public static readonly L Maxlevel = new L("T_WND_EQUIP_MAXLEVEL");
                public static readonly L Willbetaken = new L("T_WND_EQUIP_WILLBETAKEN");
                public static readonly L Noitems = new L("T_WND_EQUIP_NOITEMS");
                public static readonly L Locked = new L("T_WND_EQUIP_LOCKED");
                public static class Parameters {
                    public static readonly L Arena = new L("T_WND_EQUIP_PARAMETERS_ARENA");
                }
                public static class Class {
                    public static readonly L Warrior = new L("T_WND_EQUIP_CLASS_WARRIOR");
                    public static readonly L Range = new L("T_WND_EQUIP_CLASS_RANGE");
                    public static readonly L Support = new L("T_WND_EQUIP_CLASS_SUPPORT");
                }
            }
            public static class Arena {
                public static readonly L Pick = new L("T_WND_ARENA_PICK");
                public static readonly L Attack = new L("T_WND_ARENA_ATTACK");
                public static readonly L Defence = new L("T_WND_ARENA_DEFENCE");
                public static readonly L Backline = new L("T_WND_ARENA_BACKLINE");
                public static readonly L Frontline = new L("T_WND_ARENA_FRONTLINE");
                public static readonly L Yourplace = new L("T_WND_ARENA_YOURPLACE");
                public static readonly L Success = new L("T_WND_ARENA_SUCCESS");
                public static readonly L Failure = new L("T_WND_ARENA_FAILURE");
                public static readonly L Selectteam = new L("T_WND_ARENA_SELECTTEAM");
                public static readonly L Unavailable = new L("T_WND_ARENA_UNAVAILABLE");
                public static readonly L Info = new L("T_WND_ARENA_INFO");
                public static class Refresh {
                    public static readonly L Rating = new L("T_WND_ARENA_REFRESH_RATING");
                    public static readonly L Store = new L("T_WND_ARENA_REFRESH_STORE");
                }
                public static class Reward {
                    public static readonly L Place = new L("T_WND_ARENA_REWARD_PLACE");
                }
            }
            public static class Lootbox {
                public static readonly L Content = new L("T_WND_LOOTBOX_CONTENT");
            }
            public static class Chat {
                public static readonly L Yesterday = new L("T_WND_CHAT_YESTERDAY");
                public static readonly L Disconnect = new L("T_WND_CHAT_DISCONNECT");
                public static readonly L Noclan = new L("T_WND_CHAT_NOCLAN");
                public static readonly L Wait = new L("T_WND_CHAT_WAIT");
            }
            public static class Mail {
                public static readonly L Empty = new L("T_WND_MAIL_EMPTY");
                public static class Raid {
                    public static readonly L Killed = new L("T_WND_MAIL_RAID_KILLED");
                    public static readonly L Expired = new L("T_WND_MAIL_RAID_EXPIRED");
                }
            }
            public static class Business {
                public static L Description(int a) {
                    // The id sits in the middle of the key: Description(2) looks up
                    // T_WND_BUSINESS_2_DESCRIPTION. A negative id keeps its minus sign, as in
                    // T_WND_BUSINESS_-1_DESCRIPTION.
                    return new L("T_WND_BUSINESS_" + a + "_DESCRIPTION");
                }
                public static readonly L Income = new L("T_WND_BUSINESS_INCOME");
                public static readonly L Required = new L("T_WND_BUSINESS_REQUIRED");
                public static readonly L Ready = new L("T_WND_BUSINESS_READY");
                public static readonly L In = new L("T_WND_BUSINESS_IN");
            }
            public static class Raid {
                public static readonly L Health = new L("T_WND_RAID_HEALTH");
                public static readonly L Damage = new L("T_WND_RAID_DAMAGE");
                public static readonly L Return = new L("T_WND_RAID_RETURN");
                public static readonly L Participants = new L("T_WND_RAID_PARTICIPANTS");
                public static readonly L Progress = new L("T_WND_RAID_PROGRESS");
                public static readonly L Reward = new L("T_WND_RAID_REWARD");
                public static readonly L Changetoget = new L("T_WND_RAID_CHANGETOGET");
                public static readonly L Wait = new L("T_WND_RAID_WAIT");
                public static class My {
                    public static readonly L Damage = new L("T_WND_RAID_MY_DAMAGE");
                }
                public static class Powerup {
                    public static readonly L Info = new L("T_WND_RAID_POWERUP_INFO");
                }
                public static class Rating {
                    public static readonly L Place = new L("T_WND_RAID_RATING_PLACE");
                    public static readonly L Name = new L("T_WND_RAID_RATING_NAME");
                    public static readonly L Kills = new L("T_WND_RAID_RATING_KILLS");
                    public static readonly L Today = new L("T_WND_RAID_RATING_TODAY");
                    public static readonly L Yesterday = new L("T_WND_RAID_RATING_YESTERDAY");
                    public static readonly L AllTime = new L("T_WND_RAID_RATING_ALLTIME");
                    public static readonly L You = new L("T_WND_RAID_RATING_YOU");
                    public static readonly L Not = new L("T_WND_RAID_RATING_NOT");
                }
                public static class Unlock {
                    public static L After(object a) {
                        // a fills {0} in T_WND_RAID_UNLOCK_AFTER; each call returns a new
                        // instance.
                        return new L("T_WND_RAID_UNLOCK_AFTER", a);
                    }
                }
            }
            public static class Fb {
                public static readonly L Gifts = new L("T_WND_FB_GIFTS");
            }
            public static class Title {
                public static L Promo(int a) {
                    // Numbered title keys end with the id: Promo(3) gives T_WND_TITLE_PROMO_3.
                    // Lootbox, Business and Raid below follow the same pattern with their own
                    // prefixes, and none of them pass format arguments.
                    return new L("T_WND_TITLE_PROMO_" + a);
                }
                public static L Lootbox(int a) {
                    return new L("T_WND_TITLE_LOOTBOX_" + a);
                }
                public static L Business(int a) {
                    return new L("T_WND_TITLE_BUSINESS_" + a);
                }
                public static L Raid(int a) {
                    return new L("T_WND_TITLE_RAID_" + a);
                }
                public static readonly L Team = new L("T_WND_TITLE_TEAM");
                public static readonly L Quests = new L("T_WND_TITLE_QUESTS");
                public static readonly L Norubies = new L("T_WND_TITLE_NORUBIES");
                public static readonly L Inbattle = new L("T_WND_TITLE_INBATTLE");
                public static readonly L Food = new L("T_WND_TITLE_FOOD");
                public static readonly L Arenatoken = new L("T_WND_TITLE_ARENATOKEN");
                public static readonly L Raidtoken = new L("T_WND_TITLE_RAIDTOKEN");
                public static readonly L Gold = new L("T_WND_TITLE_GOLD");
                public static readonly L Congratulation = new L("T_WND_TITLE_CONGRATULATION");
                public static readonly L Nogold = new L("T_WND_TITLE_NOGOLD");
                public static readonly L Rubyshop = new L("T_WND_TITLE_RUBYSHOP");
                public static readonly L Journal = new L("T_WND_TITLE_JOURNAL");
                public static readonly L Info = new L("T_WND_TITLE_INFO");
                public static readonly L Reward = new L("T_WND_TITLE_REWARD");
                public static readonly L Novideo = new L("T_WND_TITLE_NOVIDEO");
                public static readonly L Arena = new L("T_WND_TITLE_ARENA");
                public static readonly L Shop = new L("T_WND_TITLE_SHOP");
                public static readonly L Arms = new L("T_WND_TITLE_ARMS");
                public static readonly L Chest = new L("T_WND_TITLE_CHEST");
                public static readonly L Misc = new L("T_WND_TITLE_MISC");
                public static readonly L Head = new L("T_WND_TITLE_HEAD");
                public static readonly L Feet = new L("T_WND_TITLE_FEET");
                public static readonly L Weapon = new L("T_WND_TITLE_WEAPON");
                public static readonly L Chat = new L("T_WND_TITLE_CHAT");
                /// <summary>
                /// Maps to T_WND_TITLE_CLAN; the 0 exists only because the Clan class further down
                /// holds T_WND_TITLE_CLAN_REQUIREMENTS.
                /// </summary>
                public static readonly L Clan0 = new L("T_WND_TITLE_CLAN");
                public static readonly L Raidteam = new L("T_WND_TITLE_RAIDTEAM");
                public static readonly L Warning = new L("T_WND_TITLE_WARNING");
                public static readonly L Error = new L("T_WND_TITLE_ERROR");
                public static readonly L Rpcerror = new L("T_WND_TITLE_RPCERROR");
                public static class Ahoy {
                    public static L Levelup(int a) {
                        // The id comes before _LEVELUP: Levelup(2) gives
                        // T_WND_TITLE_AHOY_2_LEVELUP. That key is separate from the fixed
                        // T_WND_TITLE_AHOY_HERO_LEVELUP and T_WND_TITLE_AHOY_PLAYER_LEVELUP keys
                        // below.
                        return new L("T_WND_TITLE_AHOY_" + a + "_LEVELUP");
                    }
                    public static readonly L Masteryup = new L("T_WND_TITLE_AHOY_MASTERYUP");
                    public static readonly L Skillup = new L("T_WND_TITLE_AHOY_SKILLUP");
                    public static readonly L Newpirate = new L("T_WND_TITLE_AHOY_NEWPIRATE");
                    public static readonly L Victory = new L("T_WND_TITLE_AHOY_VICTORY");
                    public static readonly L Defeat = new L("T_WND_TITLE_AHOY_DEFEAT");
                    public static readonly L Quest = new L("T_WND_TITLE_AHOY_QUEST");
                    public static class Hero {
                        public static readonly L Levelup = new L("T_WND_TITLE_AHOY_HERO_LEVELUP");
                    }
                    public static class Player {
                        public static readonly L Levelup = new L("T_WND_TITLE_AHOY_PLAYER_LEVELUP");
                    }
                    public static class Forge {
                        public static readonly L Success = new L("T_WND_TITLE_AHOY_FORGE_SUCCESS");
                        public static readonly L Failure = new L("T_WND_TITLE_AHOY_FORGE_FAILURE");
                    }
                }
                public static class Quest {
                    public static class Chest {
                        public static readonly L Green = new L("T_WND_TITLE_QUEST_CHEST_GREEN");
                        public static readonly L Blue = new L("T_WND_TITLE_QUEST_CHEST_BLUE");
                        public static readonly L Violet = new L("T_WND_TITLE_QUEST_CHEST_VIOLET");
                    }
                }
                public static class Config {
                    public static readonly L Main = new L("T_WND_TITLE_CONFIG_MAIN");
                    public static readonly L Name = new L("T_WND_TITLE_CONFIG_NAME");
                    public static readonly L Lang = new L("T_WND_TITLE_CONFIG_LANG");
                    public static readonly L Langconfirm = new L("T_WND_TITLE_CONFIG_LANGCONFIRM");
                }
                public static class Soon {
                    public static readonly L Clans = new L("T_WND_TITLE_SOON_CLANS");
                    public static readonly L Stage = new L("T_WND_TITLE_SOON_STAGE");
                }
                public static class Stage {
                    public static readonly L Map = new L("T_WND_TITLE_STAGE_MAP");
                }
                public static class Clan {
                    public static readonly L Requirements = new L("T_WND_TITLE_CLAN_REQUIREMENTS");
                }
                public static class Fb {
                    public static readonly L Gifts = new L("T_WND_TITLE_FB_GIFTS");
                }
                public static class Update {
                    public static readonly L Required = new L("T_WND_TITLE_UPDATE_REQUIRED");
                }
            }
        }
        /// <summary>
        /// Keys in this group start with T_WNS_ rather than T_WND_, so they need their own entries
        /// even where the names match fields under Wnd.
        /// </summary>
        public static class Wns {
            public static class Lawka {
                public static readonly L Halyava = new L("T_WNS_LAWKA_HALYAVA");
                public static readonly L Purchased = new L("T_WNS_LAWKA_PURCHASED");
            }
        }
        public static class Hero {
            public static class Tier {
                public static L Letter(int a) {
                    // Letter(1) gives T_HERO_TIER_1_LETTER and Name(1) gives T_HERO_TIER_1_NAME;
                    // both take no format arguments.
                    return new L("T_HERO_TIER_" + a + "_LETTER");
                }
                public static L Name(int a) {
                    return new L("T_HERO_TIER_" + a + "_NAME");
                }
            }
        }
        public static class Item {
            /// <summary>
            /// The numeric id is the only variable part of the key: Name(7) looks up T_ITEM_7_NAME,
            /// so each item needs its own entry in every language file.
            /// </summary>
            public static L Name(int a) {
                return new L("T_ITEM_" + a + "_NAME");
            }
            public static L Description(int a) {
                return new L("T_ITEM_" + a + "_DESCRIPTION");
            }
            public static class Bonus {
                public static L Value(int a, object b) {
                    // a chooses the key and b is the format argument: Value(4, 25) looks up
                    // T_ITEM_BONUS_4_VALUE and fills {0} with 25. Extravalue works the same way
                    // with _EXTRAVALUE.
                    return new L("T_ITEM_BONUS_" + a + "_VALUE", b);
                }
                public static L Extravalue(int a, object b) {
                    return new L("T_ITEM_BONUS_" + a + "_EXTRAVALUE", b);
                }
            }
            public static class Level {
                /// <summary>
                /// Fixed keys under T_ITEM_LEVEL_ rather than numbered ones, so they resolve to the
                /// same text for every item.
                /// </summary>
                public static readonly L Name = new L("T_ITEM_LEVEL_NAME");
                public static readonly L Description = new L("T_ITEM_LEVEL_DESCRIPTION");
            }
            public static class Equip {
                public static class Warrior {
                    public static L Name(int a, int b) {
                        // Two ids form the key: Name(2, 5) gives T_ITEM_EQUIP_WARRIOR_2_5_NAME,
                        // while Description uses only the first id, as in
                        // T_ITEM_EQUIP_WARRIOR_2_DESCRIPTION.
                        return new L("T_ITEM_EQUIP_WARRIOR_" + a + "_" + b + "_NAME");
                    }
                    public static L Description(int a) {
                        return new L("T_ITEM_EQUIP_WARRIOR_" + a + "_DESCRIPTION");
                    }
                }
                public static class Range {
                    public static L Name(int a, int b) {
                        // Same two-id pattern as Warrior, with RANGE in the key: Name(1, 3) gives
                        // T_ITEM_EQUIP_RANGE_1_3_NAME.
                        return new L("T_ITEM_EQUIP_RANGE_" + a + "_" + b + "_NAME");
                    }
                    public static L Description(int a) {
                        return new L("T_ITEM_EQUIP_RANGE_" + a + "_DESCRIPTION");
                    }
                }
                public static class Support {
                    public static L Name(int a, int b) {
                        // Same two-id pattern with SUPPORT in the key: Name(4, 0) gives
                        // T_ITEM_EQUIP_SUPPORT_4_0_NAME.
                        return new L("T_ITEM_EQUIP_SUPPORT_" + a + "_" + b + "_NAME");
                    }
                    public static L Description(int a) {
                        return new L("T_ITEM_EQUIP_SUPPORT_" + a + "_DESCRIPTION");
                    }
                }
            }
            public static class Mastery {
                public static readonly L Name = new L("T_ITEM_MASTERY_NAME");
                public static readonly L Description = new L("T_ITEM_MASTERY_DESCRIPTION");
            }
            public static class Ship {
                public static L Name(int a) {
                    // Here the id comes last: Name(3) gives T_ITEM_SHIP_NAME_3, unlike Item.Name,
                    // where the id comes before _NAME.
                    return new L("T_ITEM_SHIP_NAME_" + a);
                }
            }
            public static class Raidboss {
                public static L Map(int a) {
                    // Each boss id has three keys: Map(5), Name(5) and Desc(5) give
                    // T_ITEM_RAIDBOSS_5_MAP, T_ITEM_RAIDBOSS_5_NAME and T_ITEM_RAIDBOSS_5_DESC.
                    return new L("T_ITEM_RAIDBOSS_" + a + "_MAP");
                }
                public static L Name(int a) {
                    return new L("T_ITEM_RAIDBOSS_" + a + "_NAME");
                }
                public static L Desc(int a) {
                    return new L("T_ITEM_RAIDBOSS_" + a + "_DESC");
                }
            }
            public static class Shop {
                public static L Name(int a) {
                    // Name(2) gives T_ITEM_SHOP_2_NAME, with no format arguments.
                    return new L("T_ITEM_SHOP_" + a + "_NAME");
                }
            }
        }
        public static class Skill {
            public static class Param {
                public static L Name(int a, int b) {
                    // Two ids form the key: Name(3, 2) gives T_SKILL_3_PARAM_2_NAME.
                    return new L("T_SKILL_" + a + "_PARAM_" + b + "_NAME");
                }
                public static L Value(int a, int b, object c) {
                    // Same key shape with _VALUE, plus c as {0}: Value(3, 2, 40) looks up
                    // T_SKILL_3_PARAM_2_VALUE and formats it with 40.
                    return new L("T_SKILL_" + a + "_PARAM_" + b + "_VALUE", c);
                }
            }
        }
        /// <summary>
        /// Keys in this group start with T_BTN_ and follow the nesting path, so Btn.Hero.To.Team
        /// maps to T_BTN_HERO_TO_TEAM; every field is a shared instance without arguments.
        /// </summary>
        public static class Btn {
            public static readonly L Increase = new L("T_BTN_INCREASE");
            public static readonly L Improve = new L("T_BTN_IMPROVE");
            public static readonly L Ok = new L("T_BTN_OK");
            public static readonly L Yes = new L("T_BTN_YES");
            public static readonly L No = new L("T_BTN_NO");
            public static readonly L Great = new L("T_BTN_GREAT");
            public static readonly L Share = new L("T_BTN_SHARE");
            public static readonly L Getbonus = new L("T_BTN_GETBONUS");
            public static readonly L Continue = new L("T_BTN_CONTINUE");
            public static readonly L Tobattle = new L("T_BTN_TOBATTLE");
            /// <summary>
            /// Maps to T_BTN_SPEEDUP; the 0 makes room for the Speedup class below, whose Free
            /// field maps to T_BTN_SPEEDUP_FREE.
            /// </summary>
            public static readonly L Speedup0 = new L("T_BTN_SPEEDUP");
            public static readonly L Team = new L("T_BTN_TEAM");
            public static readonly L Lawka = new L("T_BTN_LAWKA");
            public static readonly L Map = new L("T_BTN_MAP");
            public static readonly L Change = new L("T_BTN_CHANGE");
            public static readonly L Language = new L("T_BTN_LANGUAGE");
            public static readonly L Facebook = new L("T_BTN_FACEBOOK");
            public static readonly L Support = new L("T_BTN_SUPPORT");
            public static readonly L Save = new L("T_BTN_SAVE");
            public static readonly L Getrubies = new L("T_BTN_GETRUBIES");
            public static readonly L Free = new L("T_BTN_FREE");
            public static class Hero {
                public static readonly L Hire = new L("T_BTN_HERO_HIRE");
                public static class To {
                    public static readonly L Team = new L("T_BTN_HERO_TO_TEAM");
                }
                public static class From {
                    public static readonly L Team = new L("T_BTN_HERO_FROM_TEAM");
                }
            }
            public static class Quest {
                public static readonly L Start = new L("T_BTN_QUEST_START");
                public static readonly L Complete = new L("T_BTN_QUEST_COMPLETE");
                public static readonly L Take = new L("T_BTN_QUEST_TAKE");
            }
            public static class Speedup {
                public static readonly L Free = new L("T_BTN_SPEEDUP_FREE");
            }
            public static class Inbattle {
                public static readonly L Buy = new L("T_BTN_INBATTLE_BUY");
            }
            public static class Food {
                public static readonly L Buy = new L("T_BTN_FOOD_BUY");
            }
            public static class Arenatoken {
                public static readonly L Buy = new L("T_BTN_ARENATOKEN_BUY");
            }
            public static class Raidtoken {
                public static readonly L Buy = new L("T_BTN_RAIDTOKEN_BUY");
            }
            public static class Gold {
                public static readonly L Buy = new L("T_BTN_GOLD_BUY");
            }
            public static class Getres {
                public static readonly L Mission = new L("T_BTN_GETRES_MISSION");
                public static readonly L Collection = new L("T_BTN_GETRES_COLLECTION");
                public static readonly L Gold = new L("T_BTN_GETRES_GOLD");
                public static readonly L Raid = new L("T_BTN_GETRES_RAID");
            }
            public static class Rating {
                public static readonly L Friend = new L("T_BTN_RATING_FRIEND");
                public static readonly L All = new L("T_BTN_RATING_ALL");
                public static readonly L Findme = new L("T_BTN_RATING_FINDME");
                public static readonly L Top = new L("T_BTN_RATING_TOP");
            }
            public static class Stage {
                public static readonly L Restore = new L("T_BTN_STAGE_RESTORE");
            }
            public static class Hire {
                public static readonly L For = new L("T_BTN_HIRE_FOR");
            }
            public static class Clan {
                public static readonly L Change = new L("T_BTN_CLAN_CHANGE");
                public static readonly L Create = new L("T_BTN_CLAN_CREATE");
                public static readonly L Search = new L("T_BTN_CLAN_SEARCH");
                public static readonly L Find = new L("T_BTN_CLAN_FIND");
                public static readonly L Done = new L("T_BTN_CLAN_DONE");
                public static readonly L Cancel = new L("T_BTN_CLAN_CANCEL");
                /// <summary>
                /// Six fixed labels under T_BTN_CLAN_ACTION_; nothing here takes a target or a
                /// count.
                /// </summary>
                public static class Action {
                    public static readonly L Leader = new L("T_BTN_CLAN_ACTION_LEADER");
                    public static readonly L Promote = new L("T_BTN_CLAN_ACTION_PROMOTE");
                    public static readonly L Demote = new L("T_BTN_CLAN_ACTION_DEMOTE");
                    public static readonly L Kick = new L("T_BTN_CLAN_ACTION_KICK");
                    public static readonly L Invite = new L("T_BTN_CLAN_ACTION_INVITE");
                    public static readonly L Accept = new L("T_BTN_CLAN_ACTION_ACCEPT");
                }
                public static class Help {
                    public static readonly L Accept = new L("T_BTN_CLAN_HELP_ACCEPT");
                    public static readonly L Send = new L("T_BTN_CLAN_HELP_SEND");
                    public static readonly L Get = new L("T_BTN_CLAN_HELP_GET");
                }
                public static class Request {
                    public static readonly L Accept = new L("T_BTN_CLAN_REQUEST_ACCEPT");
                    public static readonly L Decline = new L("T_BTN_CLAN_REQUEST_DECLINE");
                }
                public static class Join {
                    public static readonly L Open = new L("T_BTN_CLAN_JOIN_OPEN");
                    public static readonly L Closed = new L("T_BTN_CLAN_JOIN_CLOSED");
                }
                public static class Fort {
                    public static readonly L Go = new L("T_BTN_CLAN_FORT_GO");
                }
            }
            public static class Ship {
                public static readonly L Upgrade = new L("T_BTN_SHIP_UPGRADE");
                public static readonly L Next = new L("T_BTN_SHIP_NEXT");
            }
            public static class Equip {
                public static readonly L Equipall = new L("T_BTN_EQUIP_EQUIPALL");
                public static readonly L On = new L("T_BTN_EQUIP_ON");
                public static readonly L Off = new L("T_BTN_EQUIP_OFF");
                public static readonly L Get = new L("T_BTN_EQUIP_GET");
                public static readonly L Okay = new L("T_BTN_EQUIP_OKAY");
                public static readonly L Reset = new L("T_BTN_EQUIP_RESET");
                public static readonly L Forge = new L("T_BTN_EQUIP_FORGE");
                public static readonly L Craft = new L("T_BTN_EQUIP_CRAFT");
                public static readonly L Continue = new L("T_BTN_EQUIP_CONTINUE");
                public static readonly L Cancel = new L("T_BTN_EQUIP_CANCEL");
            }
            public static class Arena {
                public static readonly L Refresh = new L("T_BTN_ARENA_REFRESH");
                public static readonly L Change = new L("T_BTN_ARENA_CHANGE");
                public static readonly L Revenge = new L("T_BTN_ARENA_REVENGE");
                public static readonly L Replay = new L("T_BTN_ARENA_REPLAY");
                public static readonly L Sold = new L("T_BTN_ARENA_SOLD");
                public static readonly L Go = new L("T_BTN_ARENA_GO");
            }
            public static class Lootbox {
                public static readonly L Video = new L("T_BTN_LOOTBOX_VIDEO");
            }
            public static class Chat {
                public static readonly L Send = new L("T_BTN_CHAT_SEND");
                public static readonly L Findclan = new L("T_BTN_CHAT_FINDCLAN");
            }
            public static class Business {
                public static readonly L Collect = new L("T_BTN_BUSINESS_COLLECT");
                public static readonly L Upgrade = new L("T_BTN_BUSINESS_UPGRADE");
            }
            public static class Mail {
                public static readonly L Delete = new L("T_BTN_MAIL_DELETE");
                public static class Raid {
                    public static readonly L View = new L("T_BTN_MAIL_RAID_VIEW");
                    public static readonly L Farm = new L("T_BTN_MAIL_RAID_FARM");
                }
            }
            public static class Raid {
                public static readonly L Powerup = new L("T_BTN_RAID_POWERUP");
                public static readonly L Attack = new L("T_BTN_RAID_ATTACK");
            }
            public static class Shop {
                public static readonly L Sold = new L("T_BTN_SHOP_SOLD");
                public static class Promo {
                    public static readonly L Details = new L("T_BTN_SHOP_PROMO_DETAILS");
                }
            }
            public static class Fb {
                public static readonly L Sendback = new L("T_BTN_FB_SENDBACK");
            }
            public static class Error {
                public static readonly L Update = new L("T_BTN_ERROR_UPDATE");
                public static readonly L Retry = new L("T_BTN_ERROR_RETRY");
                public static readonly L Restart = new L("T_BTN_ERROR_RESTART");
            }
        }
        /// <summary>
        /// Keys in this group start with T_TAB_ and follow the nesting path in upper case.
        /// </summary>
        public static class Tab {
            public static readonly L Character = new L("T_TAB_CHARACTER");
            public static readonly L Team = new L("T_TAB_TEAM");
            public static readonly L Inventory = new L("T_TAB_INVENTORY");
            public static readonly L Lawka = new L("T_TAB_LAWKA");
            public static readonly L Info = new L("T_TAB_INFO");
            public static readonly L Upgrade = new L("T_TAB_UPGRADE");
            public static readonly L Journal = new L("T_TAB_JOURNAL");
            public static readonly L Ratings = new L("T_TAB_RATINGS");
            public static readonly L Achivements = new L("T_TAB_ACHIVEMENTS");
            public static readonly L Mail = new L("T_TAB_MAIL");
            public static readonly L Skills = new L("T_TAB_SKILLS");
            public static readonly L Equip = new L("T_TAB_EQUIP");
            public static readonly L Forge = new L("T_TAB_FORGE");
            public static class Clan {
                /// <summary>
                /// Unlike the other 0-suffixed fields, this one keeps the 0 in its key:
                /// T_TAB_CLAN_CLAN0, not T_TAB_CLAN_CLAN.
                /// </summary>
                public static readonly L Clan0 = new L("T_TAB_CLAN_CLAN0");
                public static readonly L Tasks = new L("T_TAB_CLAN_TASKS");
                public static readonly L Achivements = new L("T_TAB_CLAN_ACHIVEMENTS");
                public static readonly L Fort = new L("T_TAB_CLAN_FORT");
                public static readonly L Enter = new L("T_TAB_CLAN_ENTER");
                public static readonly L Create = new L("T_TAB_CLAN_CREATE");
            }
            public static class Quests {
                public static readonly L Main = new L("T_TAB_QUESTS_MAIN");
                /// <summary>
                /// Maps to T_TAB_QUESTS_DAILY, dropping the 0; Daily.Bonus below maps to
                /// T_TAB_QUESTS_DAILY_BONUS.
                /// </summary>
                public static readonly L Daily0 = new L("T_TAB_QUESTS_DAILY");
                public static class Daily {
                    public static readonly L Bonus = new L("T_TAB_QUESTS_DAILY_BONUS");
                }
            }
            public static class Arena {
                public static readonly L Goals = new L("T_TAB_ARENA_GOALS");
                public static readonly L Rating = new L("T_TAB_ARENA_RATING");
                public static readonly L Lawka = new L("T_TAB_ARENA_LAWKA");
                public static readonly L History = new L("T_TAB_ARENA_HISTORY");
            }
            public static class Chat {
                public static readonly L World = new L("T_TAB_CHAT_WORLD");
                public static readonly L Local = new L("T_TAB_CHAT_LOCAL");
                public static readonly L Clan = new L("T_TAB_CHAT_CLAN");
            }
            public static class Raid {
                public static readonly L Boss = new L("T_TAB_RAID_BOSS");
                public static readonly L Reward = new L("T_TAB_RAID_REWARD");
                public static readonly L Rating = new L("T_TAB_RAID_RATING");
            }
            public static class Shop {
                public static readonly L Resources = new L("T_TAB_SHOP_RESOURCES");
                public static readonly L Lootboxes = new L("T_TAB_SHOP_LOOTBOXES");
                public static readonly L Promo = new L("T_TAB_SHOP_PROMO");
            }
        }
        /// <summary>
        /// Keys start with T_NAV_; each name maps directly, so Nav.Village is T_NAV_VILLAGE.
        /// </summary>
        public static class Nav {
            public static readonly L Team = new L("T_NAV_TEAM");
            public static readonly L Quests = new L("T_NAV_QUESTS");
            public static readonly L Journal = new L("T_NAV_JOURNAL");
            public static readonly L Shop = new L("T_NAV_SHOP");
            public static readonly L Clans = new L("T_NAV_CLANS");
            public static readonly L Map = new L("T_NAV_MAP");
            public static readonly L Village = new L("T_NAV_VILLAGE");
        }
        /// <summary>
        /// Keys start with T_NOTIFY_ followed by the nested class and field names, as in
        /// T_NOTIFY_NO_RUBIES.
        /// </summary>
        public static class Notify {
            public static class Name {
                public static readonly L Title = new L("T_NOTIFY_NAME_TITLE");
                public static readonly L Changed = new L("T_NOTIFY_NAME_CHANGED");
                public static readonly L Notchanged = new L("T_NOTIFY_NAME_NOTCHANGED");
                public static readonly L Error = new L("T_NOTIFY_NAME_ERROR");
            }
            public static class Billing {
                public static readonly L Title = new L("T_NOTIFY_BILLING_TITLE");
                public static readonly L Unsuccessful = new L("T_NOTIFY_BILLING_UNSUCCESSFUL");
            }
            public static class Ad {
                public static readonly L Unsuccessful = new L("T_NOTIFY_AD_UNSUCCESSFUL");
            }
            public static class Video {
                public static readonly L Unavailable = new L("T_NOTIFY_VIDEO_UNAVAILABLE");
            }
            public static class No {
                public static readonly L Rubies = new L("T_NOTIFY_NO_RUBIES");
            }
        }
        /// <summary>
        /// Loader texts are keyed like the rest, so if read before a language table is loaded they
        /// show their keys, with DownloadAssets showing T_LOADER_DOWNLOADASSETS{a}, {b}.
        /// </summary>
        public static class Loader {
            public static L DownloadAssets(object a, object b) {
                // a and b fill {0} and {1} of T_LOADER_DOWNLOADASSETS; a fresh instance is made on
                // each call, so the values shown are those of this call.
                return new L("T_LOADER_DOWNLOADASSETS", a, b);
            }
            public static readonly L Indexer = new L("T_LOADER_INDEXER");
            public static readonly L InitLib = new L("T_LOADER_INITLIB");
            public static readonly L SetLanguage = new L("T_LOADER_SETLANGUAGE");
            public static readonly L LoadAssets = new L("T_LOADER_LOADASSETS");
        }
        public static class Error {
            public static class Msg {
                /// <summary>
                /// The field name keeps its underscores, and the key turns them into the same path:
                /// T_ERROR_MSG_SOMETHING_WENT_WRONG.
                /// </summary>
                public static readonly L Something_went_wrong = new L("T_ERROR_MSG_SOMETHING_WENT_WRONG");
                public static readonly L Network = new L("T_ERROR_MSG_NETWORK");
                public static readonly L Maintence = new L("T_ERROR_MSG_MAINTENCE");
                public static class Update {
                    public static readonly L Required = new L("T_ERROR_MSG_UPDATE_REQUIRED");
                }
                public static class Loading {
                    /// <summary>
                    /// Maps to T_ERROR_MSG_LOADING_ERROR, nested one level deeper than the other
                    /// Msg fields.
                    /// </summary>
                    public static readonly L Error = new L("T_ERROR_MSG_LOADING_ERROR");
                }
            }
        }
        public static class Journal {
            public static L Title(int a) {
                // Title(4) gives T_JOURNAL_TITLE_4 and Desc(4) gives T_JOURNAL_DESC_4, with the id
                // at the end and no format arguments.
                return new L("T_JOURNAL_TITLE_" + a);
            }
            public static L Desc(int a) {
                return new L("T_JOURNAL_DESC_" + a);
            }
            public static L Comment(int a, int b) {
                // Two ids form the key: Comment(1, 2) gives T_JOURNAL_COMMENT_1_2, so Comment(12,
                // 3) and Comment(1, 23) stay distinct because of the underscore between them.
                return new L("T_JOURNAL_COMMENT_" + a + "_" + b);
            }
        }
        public static class Spinner {
            /// <summary>
            /// Single shared label with key T_SPINNER_WAIT.
            /// </summary>
            public static readonly L Wait = new L("T_SPINNER_WAIT");
        }
        public static class Coregame {
            public static readonly L Dodge = new L("T_COREGAME_DODGE");
            public static class Click {
                public static class To {
                    /// <summary>
                    /// Three nested classes spell out the key T_COREGAME_CLICK_TO_CONTINUE; the
                    /// label takes no arguments.
                    /// </summary>
                    public static readonly L Continue = new L("T_COREGAME_CLICK_TO_CONTINUE");
                }
            }
        }
    }
}
