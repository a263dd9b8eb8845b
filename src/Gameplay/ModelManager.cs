/*
 * Builds the game's list of settings modules and keeps a typed reference to most of them in public
 * fields, so gameplay code can read values such as prices and upgrade balances through this
 * manager. ConstructModelModules is a protected override, so the base class calls it and gets the
 * returned list. The modules are added in the order written here.
 */
using Common.Managers;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class ModelManager : AbstractModelManager
    {
        public RetentionNotificationsTextsModule retentionNotificationsTexts;

        public IOSAppURLModule iOSAppURL;

        public AdsFreeModule adsFree;

        public TimeBasedRateUsReminderModule timeBasedRateUs;

        public TimeBasedAdRequirementsModule timeBasedAdRequirements;

        public SimpleAdRequirementsModule simpleAdRequirements;

        public GlobalBannerModule globalBanner;

        public SeeOtherGamesModule sog;

        public FBFanpageModule fb;

        public PricingModule pricing;

        public JobsBalanceModule jobsBalance;

        public UpgradesModule upgrades;

        public LeaderboardsModule leaderboards;

        protected override int modelVersion { get { return 1; } }

        protected override List<ModelModule> ConstructModelModules()
        {
            List<ModelModule> modules = new List<ModelModule>();

            // Assigning inside Add makes each field and its list entry the same instance.
            modules.Add(retentionNotificationsTexts = new RetentionNotificationsTextsModule());
            modules.Add(adsFree = new AdsFreeModule());
            modules.Add(iOSAppURL = new IOSAppURLModule());
            modules.Add(timeBasedRateUs = new TimeBasedRateUsReminderModule());

            // Both ad requirement modules get this same list instance, which covers the title and
            // garage contexts.
            var adsContextIds = new List<string>()
            {
                AdsContext.ContextTypeToStringId(AdsContext.ContextType.TITLE),
                AdsContext.ContextTypeToStringId(AdsContext.ContextType.GARAGE),
            };

            modules.Add(timeBasedAdRequirements = new TimeBasedAdRequirementsModule(adsContextIds));
            modules.Add(simpleAdRequirements = new SimpleAdRequirementsModule(adsContextIds));
            modules.Add(globalBanner = new GlobalBannerModule());
            // No field keeps these two modules, so they can be reached only through the returned
            // list.
            modules.Add(new TapjoyPlacementsModule(new string[] { "Common", "Common_nofloor", "Rewarded", "Rewarded_nofloor" }));
            modules.Add(new AdWaterfallOrdersModule());
            modules.Add(sog = new SeeOtherGamesModule());
            modules.Add(fb = new FBFanpageModule());

            // Pricing and upgrades look up the scene's GameConfig when they fill their
            // descriptions, so one must be active by then.
            modules.Add(pricing = new PricingModule());
            modules.Add(upgrades = new UpgradesModule());
            modules.Add(jobsBalance = new JobsBalanceModule());

            modules.Add(leaderboards = new LeaderboardsModule());

            return modules;
        }
    }
}
