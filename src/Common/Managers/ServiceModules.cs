/*
 * A shared no-op base lets these service modules sit in a model manager's module list beside real
 * ones, going through both setup steps with no effect.
 */
using Common.Model;
using System.Collections.Generic;

namespace Common.Managers
{
    /// <summary>
    /// Modules for services this program does not reach (notifications, store links, banners,
    /// ad networks, social pages). They describe no keys.
    /// </summary>
    public abstract class ServiceModule : ModelModule
    {
        /// <summary>
        /// Adds no keys, so the settings built for these modules are empty and any read returns 0
        /// with a warning.
        /// </summary>
        public override void FillModelDescription(ModelDescription descriptions)
        {
        }

        /// <summary>
        /// Nothing to apply once the settings are in place.
        /// </summary>
        public override void OnModelDownloaded()
        {
        }
    }

    public class RetentionNotificationsTextsModule : ServiceModule { }

    public class IOSAppURLModule : ServiceModule { }

    public class AdsFreeModule : ServiceModule { }

    public class SimpleAdRequirementsModule : ServiceModule
    {
        public SimpleAdRequirementsModule(List<string> contextIds)
        {
        }
    }

    public class GlobalBannerModule : ServiceModule { }

    public class TapjoyPlacementsModule : ServiceModule
    {
        public TapjoyPlacementsModule(string[] placements)
        {
        }
    }

    public class AdWaterfallOrdersModule : ServiceModule { }

    public class SeeOtherGamesModule : ServiceModule { }

    public class FBFanpageModule : ServiceModule { }

    public class LeaderboardsModule : ServiceModule { }
}
