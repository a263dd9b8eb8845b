/*
 * Lists every configured part in a shop, with parts of unlocked groups first and locked ones
 * after, and opens an order screen for a clicked part. StartState wires the click callback and
 * builds the list. UpdateState refreshes delivery data and rebinds each item's owned-count text to
 * the live count. UnfreezeState rebuilds the whole list when this screen is on top again, such as
 * after the order screen closes. Back pops this state and then sets GarageState with no start
 * parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUI;
using Common.Managers.States.UI;

namespace States
{
    public class PartsShopState : BaseUIState<PartsShopStateConnector>
    {
        #region State settings
        protected override bool hasBackground { get { return true; } }
        protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.BackAndCoins; } }
        protected override TopBarController.OnReturnTransition topBarOnReturnTransition
        {
            get
            {
                return () =>
                    {
                        Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PopState();
                        Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().SetState<GarageState>(null);
                    };
            }
        }
        #endregion

        #region BaseState implementation

        public override void StartState(Common.Managers.States.StartParameter parameter)
        {
            base.StartState(parameter);

            connector.onPartClick = OnPartClick;

            UpdateList();
        }

        /// <summary>
        /// Clears first, so a rebuild does not duplicate items. Parts are split by whether their
        /// group is unlocked, and each half keeps the GetAllParts order.
        /// </summary>
        void UpdateList()
        {
            connector.ClearList();

            List<Part> allParts = Mechanic.GameConfig.partsConfig.GetAllParts();
            List<Part> unlockedParts = new List<Part>();
            List<Part> lockedParts = new List<Part>();

            foreach(Part p in allParts)
            {
                PartGroup partGroup = Mechanic.GameConfig.partsConfig.GetPartDetails( p.Name );
                bool isPartUnlocked = Mechanic.GameConfig.upgradesConfig.IsPartUnlocked(partGroup.GroupName);

                if (isPartUnlocked == true)
                {
                    unlockedParts.Add(p);
                }
                else
                {
                    lockedParts.Add(p);
                }
            }

            // Two passes put every unlocked item before every locked one; parts A (locked), B and
            // C (unlocked) show as B, C, A.
            unlockedParts.ForEach((Part p) => { AddPartToList(p, true); });
            lockedParts.ForEach((Part p) => { AddPartToList(p, false); });
        }

        void AddPartToList(Part part, bool unlocked)
        {
            Sprite icon = Mechanic.GameConfig.partsConfig.GetPart( part.Name ).Icon;
            string translatedName = StringTransformations.FirstLetterUpper(Misc.GetPartNameFromTranslations(part));

            // The owned count passed here is a snapshot; UpdateQuantities later replaces that
            // visitor with a live one.
            connector.AddPart(part, translatedName, icon, Gameplay.GlobalData.PartCount(part.Name), unlocked);
        }

        /// <summary>
        /// Each item's visitor is replaced by one that reads the count when the text is built, so
        /// the display follows GlobalData.
        /// </summary>
        void UpdateQuantities()
        {
            foreach( PartShopItem item in connector.partShopItems )
            {
                // The local copy gives each lambda its own item to capture.
                PartShopItem currentItem = item;
                currentItem.owned.gameObject.GetComponent<TranslateText>().ClearVisitors();
                currentItem.owned.gameObject.GetComponent<TranslateText>().AddVisitor((string t) =>
                    {
                        return t.Replace("{0}", Gameplay.GlobalData.PartCount(currentItem.part.Name).ToString());
                    });
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();

            Gameplay.DeliveryData.Update();
            UpdateQuantities();
        }

        /// <summary>
        /// Rebuilds so that lock states and counts reflect changes made on a screen pushed on top
        /// of this one.
        /// </summary>
        public override void UnfreezeState()
        {
            base.UnfreezeState();

            UpdateList();
        }

        #endregion

        #region Button callbacks

        /// <summary>
        /// Receives the part name from the item's button, looks the part up and pushes the order
        /// screen for it.
        /// </summary>
        void OnPartClick( string part )
        {
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PushState<OrderPartState>( new OrderPartStateStartParameter{ part = Mechanic.GameConfig.partsConfig.GetPart( part ) } );
        }

        #endregion
    }
}
