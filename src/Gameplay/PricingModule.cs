/*
 * Defines the economy values as keys with defaults and reads them back from settings. The values
 * are coins per ad, analysis price, starting coins, the part price multiplier, the instant
 * delivery price and one price per garage. FillModelDescription registers each key with its
 * default. Each getter looks up the same key through a shared key builder, so a key changed in one
 * builder changes both sides at once. The number of garage keys comes from
 * GameConfig.garageDetails.
 */
using Common.Managers;
using Common.Model;
using UnityEngine;
namespace Gameplay
{
    public class PricingModule : ModelModule
    {
        /// <summary>
        /// Builds one key per zero-based garage index; for example, id 2 gives "price.garage.2".
        /// </summary>
        protected string keyGaragePrice(int id)
        {
            return "price.garage." + id;
        }

        protected string keyAnalizePrice()
        {
            return "price.analize";
        }

        protected string keyCoinsForAd()
        {
            return "ad.coins";
        }

        protected string keyInitialMoney()
        {
            return "coins.start";
        }

        protected string keyPartPriceMultiplier()
        {
            return "part.price.multiplier";
        }

        protected string keyGetItNowPrice()
        {
            return "part.instant.delivery.price";
        }


        public override void FillModelDescription(ModelDescription descriptions)
        {
            descriptions.AddDescription(keyCoinsForAd(), 600);
            descriptions.AddDescription(keyAnalizePrice(), 600);
            descriptions.AddDescription(keyInitialMoney(), 500);
            descriptions.AddDescription(keyPartPriceMultiplier(), 1.0f);
            descriptions.AddDescription(keyGetItNowPrice(), 100);

            // This needs an active GameConfig in the loaded scene; otherwise gameConfig is null
            // and the loop below throws.
            var gameConfig = Object.FindObjectOfType<Mechanic.GameConfig>();

            for (int i = 0; i < gameConfig.garageDetails.Length; i++)
            {
                // The default price grows by 1000 per index, so garage 0 is free and garage 3
                // costs 3000.
                descriptions.AddDescription(keyGaragePrice(i), i * 1000);
            }
        }

        /// <summary>
        /// Nothing is cached here; every getter reads settings each time it is called.
        /// </summary>
        public override void OnModelDownloaded()
        {
        }

        public int CoinsForAd()
        {
            return settings.GetInt(keyCoinsForAd());
        }

        public int GaragePrice(int id)
        {
            return settings.GetInt(keyGaragePrice(id));
        }

        public int AnalizePrice()
        {
            return settings.GetInt(keyAnalizePrice());
        }

        public int InitialMoney()
        {
            return settings.GetInt(keyInitialMoney());
        }

        /// <summary>
        /// This is the only float value, and its default of 1.0 leaves part prices as they are.
        /// </summary>
        public float GetPartPriceMultiplier()
        {
            return settings.GetFloat(keyPartPriceMultiplier());
        }

        public int GetItNowPrice()
        {
            return settings.GetInt(keyGetItNowPrice());
        }
    }
}
