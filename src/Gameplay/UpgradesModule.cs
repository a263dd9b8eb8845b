/*
 * Registers four settings per upgrade tool, with defaults scaled by the tool number, and reads
 * them back. The settings are price, delivery time, difficulty cap and instant-delivery price.
 * Tool ids run from 1 to toolsDetails.Length. Id 0 gets only a difficulty cap, registered after
 * the loop.
 */
using Common.Managers;
using Common.Model;
using Mechanic;
using UnityEngine;
namespace Gameplay
{
    public class UpgradesModule : ModelModule
    {
        protected string keyToolPrice(int id)
        {
            return "upgrades.price." + id;
        }
        protected string keyToolDeliveryTime(int id)
        {
            return "upgrades.delivery." + id;
        }

        protected string keyToolDifficultyCap(int id)
        {
            return "upgrades.difficulty." + id;
        }

        protected string keyToolGetItNowPrice(int id)
        {
            return "upgrades.getitnow.price." + id;
        }

        public override void FillModelDescription(ModelDescription descriptions)
        {
            // This needs a GameConfig with an UpgradesConfig among its children; if either is
            // missing, a null reference throws.
            var gameConfig = Object.FindObjectOfType<GameConfig>();
            var upgrades = gameConfig.GetComponentInChildren<UpgradesConfig>();

            // The loop is one-based. For tool 3, the defaults are price 300, delivery 90 and
            // get-it-now price 150.
            for (int i = 1; i <= upgrades.toolsDetails.Length; i++)
            {
                descriptions.AddDescription(keyToolPrice(i), i * 100);
                descriptions.AddDescription(keyToolDeliveryTime(i), i * 30);
                // Divides by the tool count, so the last tool reaches 1. With 5 tools, tool 1 gets
                // 0.2 and tool 5 gets 1.0.
                descriptions.AddDescription(keyToolDifficultyCap(i), (1.0f * i) / upgrades.toolsDetails.Length);
                descriptions.AddDescription(keyToolGetItNowPrice(i), i * 50);
            }

            // Id 0 has no price, delivery or get-it-now key, only this fixed cap of 0.14.
            descriptions.AddDescription(keyToolDifficultyCap(0), 0.14f);
        }

        public override void OnModelDownloaded()
        {
        }

        public int ToolPrice(int id)
        {
            return settings.GetInt(keyToolPrice(id));
        }

        public int ToolDeliveryTime(int id)
        {
            return settings.GetInt(keyToolDeliveryTime(id));
        }

        /// <summary>
        /// Reads the difficulty cap key registered above, including id 0.
        /// </summary>
        public float ToolDifficulty(int id)
        {
            return settings.GetFloat(keyToolDifficultyCap(id));
        }

        public int ToolGetItNowPrice(int id)
        {
            return settings.GetInt(keyToolGetItNowPrice(id));
        }
    }
}
