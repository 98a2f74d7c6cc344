/*
 * Declares string constants whose values are display-style labels, with spaces and capitals, for
 * many kinds of records. Code elsewhere can refer to one shared spelling by member name instead of
 * repeating the literal text.
 */
namespace Melvalio.Poco.Constants
{
    /// <summary>
    /// Members are const, so each value is compiled into every assembly that uses it. After
    /// changing a value, rebuild those callers, or they keep the old text.
    /// </summary>
    public class AppQualifiers
    {
        public const string Users = "Users";
        public const string Bullets = "Bullets";
        public const string HomescreenVideos = "Homescreen Videos";
        public const string HomescreenAds = "Homescreen Ads";
        public const string PushNotifications = "Push Notifications";
        public const string Barrels = "Barrels";
        public const string Calibers = "Calibers";
        public const string ErrataEntries = "Errata Entries";
        public const string GrainBullets = "Grain Bullets";
        public const string Grains = "Grains";
        public const string Guns = "Guns";
        public const string PowderEntries = "Powder Entries";
        public const string Powders = "Powders";
        public const string Primers = "Primers";
        public const string RangeLogs = "Range Logs";
        public const string Sections = "Sections";
        public const string ShootingApplications = "Shooting Applications";
        public const string UserNotes = "User Notes";
        public const string Ammunition = "Ammunition";
        public const string BoreDiameters = "Bore Diameters";
        public const string CalulationResults = "Calculation Results";
        public const string Categories = "Categories";
        public const string Favorites = "Favorites";
        public const string SensitivityFactors = "Sensitifiy Factors";
        public const string UserGroupBullets = "User Group Bullets";
        public const string Vendors = "Vendors";
        public const string UserGroups = "User Groups";
        /// <summary>
        /// A value is not always its member name with spaces added: FourDof holds "4DOF" and Bc
        /// holds "BC". When matching stored text, look up the value itself rather than deriving it
        /// from the name.
        /// </summary>
        public const string FourDof = "4DOF";
        public const string Bc = "BC";
        public const string AmmunitionTypes = "Ammunition Types";
        public const string Companies = "Companies";
        public const string Cartridges = "Cartridges";
        public const string Customers = "Customers";
        public const string Tickets = "Tickets";
        public const string Queues = "Queues";
        public const string ReadyVaults = "ReadyVaults";
        public const string ReadyVaultUsers = "ReadyVault Users";
    }
}
