/*
 * Builds and removes the shop's part items from a prefab under a parent object, and keeps a list
 * of them for the state to revisit. AddPart instantiates one item, fills its icon and name, binds
 * its button to onPartClick with the part's name, and sets its owned text and buy state. ClearList
 * destroys every child and starts a new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using Common.Managers.States.UI;

namespace States
{
    public class PartsShopStateConnector : UIConnector
    {
        public GameObject partItemPrefab;
        public GameObject partItemParent;
        public Action<string> onPartClick;

        /// <summary>
        /// Created in Awake and replaced in ClearList, so a reference held across a rebuild points
        /// to the old list.
        /// </summary>
        [HideInInspector]
        public List<PartShopItem> partShopItems;

        void Awake()
        {
            partShopItems = new List<PartShopItem>();
        }

        public void AddPart(Part part, string translatedName, Sprite sprite, int owned, bool unlocked)
        {
            GameObject newPartItem = GameObject.Instantiate(partItemPrefab, partItemParent.transform, false);
            PartShopItem shopItem = newPartItem.GetComponent<PartShopItem>();

            shopItem.part = part;
            shopItem.partIcon.sprite = sprite;
            shopItem.partName.text = translatedName;

            // onPartClick is read at click time and must be set by then.
            shopItem.button.onClick.AddListener( delegate() { onPartClick(part.Name); } );
            shopItem.owned.gameObject.GetComponent<TranslateText>().AddVisitor((string t) => 
                {
                    // owned is captured by value, so this text stays at the add-time count until
                    // the state replaces the visitor.
                    return t.Replace("{0}", owned.ToString());
                });

            PartShopItem.State state = unlocked ? PartShopItem.State.CAN_BUY : PartShopItem.State.NEED_UPGRADE;
            shopItem.SetState(state);

            partShopItems.Add(shopItem);
        }

        public void ClearList()
        {
            while (partItemParent.transform.childCount > 0)
            {
                // DestroyImmediate removes the child at once, so childCount drops each pass. A
                // deferred Destroy would leave childCount unchanged within the loop, and it would
                // never end.
                DestroyImmediate(partItemParent.transform.GetChild(0).gameObject);
            }

            partShopItems = new List<PartShopItem>();
        }
    }
}
