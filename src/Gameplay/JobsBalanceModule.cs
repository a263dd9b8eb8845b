/*
 * Job-balance values from the remote settings. FillModelDescription registers every key with its
 * default, and each getter reads the current value from settings on every call. The getters hold
 * no copies of their own, so whatever settings holds at the moment of the call is what they
 * return. Each key string comes from a single method that is used both to register the key and to
 * read it.
 */
using Common.Managers;
using Common.Model;

namespace Gameplay
{
    /// <summary>
    /// Job generation balance read from the remote settings: difficulty progress, time limits,
    /// rewards, part delivery and the test drive.
    /// </summary>
    public class JobsBalanceModule : ModelModule
    {
        /// <summary>
        /// Each key method feeds both FillModelDescription and its getter, so changing the string
        /// there changes both together.
        /// </summary>
        protected string keyTestDriveDistance()
        {
            return "jobs.testdrive.distance";
        }

        protected string keyMaxJobsDoneCap()
        {
            return "jobs.done.cap";
        }

        protected string keyPartsDepthSummarizedMultiplier()
        {
            return "jobs.depth.multiplier";
        }

        protected string keyMinTime()
        {
            return "jobs.time.min";
        }

        protected string keyMaxTime()
        {
            return "jobs.time.max";
        }

        protected string keyPercentTimeDeviation()
        {
            return "jobs.time.deviation";
        }

        protected string keyMinReward()
        {
            return "jobs.reward.min";
        }

        protected string keyMaxReward()
        {
            return "jobs.reward.max";
        }

        protected string keyPercentRewardDeviation()
        {
            return "jobs.reward.deviation";
        }

        protected string keyDeliveryTime()
        {
            return "part.delivery.time";
        }

        public override void FillModelDescription(ModelDescription descriptions)
        {
            // Defaults are: a 100 m test drive; full difficulty after 20 jobs; depth multiplier 10;
            // time limits 60 to 180 s and rewards 100 to 200, both ±10%; 60 s base delivery.
            descriptions.AddDescription(keyTestDriveDistance(), 100f);
            // This default is an int, which matches GetInt in MaxJobsDoneCap. Every other key is
            // registered as a float and read with GetFloat.
            descriptions.AddDescription(keyMaxJobsDoneCap(), 20);
            descriptions.AddDescription(keyPartsDepthSummarizedMultiplier(), 10f);
            descriptions.AddDescription(keyMinTime(), 60f);
            descriptions.AddDescription(keyMaxTime(), 180f);
            descriptions.AddDescription(keyPercentTimeDeviation(), 10f);
            descriptions.AddDescription(keyMinReward(), 100f);
            descriptions.AddDescription(keyMaxReward(), 200f);
            descriptions.AddDescription(keyPercentRewardDeviation(), 10f);
            descriptions.AddDescription(keyDeliveryTime(), 60f);
        }

        /// <summary>
        /// Nothing is needed here, since no getter caches a value and each call reads settings
        /// again.
        /// </summary>
        public override void OnModelDownloaded()
        {
        }

        public float TestDriveDistance()
        {
            return settings.GetFloat(keyTestDriveDistance());
        }

        public int MaxJobsDoneCap()
        {
            return settings.GetInt(keyMaxJobsDoneCap());
        }

        public float PartsDepthSummarizedMultiplier()
        {
            return settings.GetFloat(keyPartsDepthSummarizedMultiplier());
        }

        public float MinTime()
        {
            return settings.GetFloat(keyMinTime());
        }

        public float MaxTime()
        {
            return settings.GetFloat(keyMaxTime());
        }

        public float PercentTimeDeviation()
        {
            return settings.GetFloat(keyPercentTimeDeviation());
        }

        public float MinReward()
        {
            return settings.GetFloat(keyMinReward());
        }

        public float MaxReward()
        {
            return settings.GetFloat(keyMaxReward());
        }

        public float PercentRewardDeviation()
        {
            return settings.GetFloat(keyPercentRewardDeviation());
        }

        /// <summary>
        /// Base delivery time of a part in seconds; each part multiplies it by its own factor.
        /// </summary>
        public float DeliveryTime()
        {
            // With the default of 60 s, a part whose own factor is 2 waits 120 s.
            return settings.GetFloat(keyDeliveryTime());
        }
    }
}
