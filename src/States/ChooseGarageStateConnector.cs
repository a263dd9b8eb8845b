using Common.Managers.States.UI;
using System;
using System.Collections.Generic;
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

        [HideInInspector]
        public List<GarageItem> garageItems;

        private void Awake()
        {
            garageItems = new List<GarageItem>();
        }

        public void AddGarage(int index, Sprite sprite, int price, bool owned)
        {
            GameObject itemGo = Instantiate(garageItemPrefab.gameObject, garageItemParent.transform, false);
            GarageItem item = itemGo.GetComponent<GarageItem>();

            item.garageImage.sprite = sprite;
            item.garageImage.preserveAspect = true;
            item.price.text = price.ToString();
            item.SetOwned(owned);

            item.button.onClick.AddListener(() => onGarageClick(index));

            garageItems.Add(item);
        }

        public void ClearList()
        {
            while (garageItemParent.transform.childCount > 0)
            {
                DestroyImmediate(garageItemParent.transform.GetChild(0).gameObject);
            }

            garageItems = new List<GarageItem>();
        }
    }
}
