/*
 * Builds one garage row per AddGarage call and clears rows with ClearList. Each row's button
 * reports its index to onGarageClick.
 */
using Common.Managers.States.UI;
using System;
using UnityEngine;

namespace States
{
    /// <summary>
    /// Builds the garage rows. onGarageClick gets the garage index and must be set before a click.
    /// </summary>
    public class ChooseGarageStateConnector : UIConnector
    {
        public GarageItem garageItemPrefab;
        public GameObject garageItemParent;

        public Action<int> onGarageClick;

        public void AddGarage(int index, Sprite sprite, int price, bool owned)
        {
            GameObject itemGo = Instantiate(garageItemPrefab.gameObject, garageItemParent.transform, false);
            GarageItem item = itemGo.GetComponent<GarageItem>();

            item.garageImage.sprite = sprite;
            item.garageImage.preserveAspect = true;
            item.price.text = price.ToString();
            item.SetOwned(owned);

            // The lambda reads onGarageClick when the click happens, so an assignment made after
            // the row was built still applies.
            item.button.onClick.AddListener(() => onGarageClick(index));
        }

        public void ClearList()
        {
            while (garageItemParent.transform.childCount > 0)
            {
                // DestroyImmediate lowers childCount at once. With Destroy the count would not
                // drop within this frame and the loop would never end.
                DestroyImmediate(garageItemParent.transform.GetChild(0).gameObject);
            }
        }
    }
}
