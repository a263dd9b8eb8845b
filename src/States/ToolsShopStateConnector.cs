/*
 * Builds the shop list. AddTool instantiates an item under the parent, fills its icon and name,
 * wires its button to onToolClick with that tool and sets its state. ClearList destroys all
 * children and starts a new list.
 */
using Common.Managers.States.UI;
using GameUI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace States
{
	public class ToolsShopStateConnector : UIConnector
	{
		public GameObject toolItemPrefab;
		public GameObject toolItemParent;

		public Action<Tool> onToolClick;

		/// <summary>
		/// The list is created in Awake and kept out of the inspector.
		/// </summary>
		[HideInInspector]
		public List<ToolShopItem> toolShopItems;

		private void Awake()
		{
			toolShopItems = new List<ToolShopItem>();
		}

		public void AddTool(Tool tool, string translatedName, Sprite sprite, bool owned, bool unlocked)
		{
			GameObject itemGo = Instantiate(toolItemPrefab, toolItemParent.transform, false);
			ToolShopItem item = itemGo.GetComponent<ToolShopItem>();

			item.tool = tool;
			item.toolIcon.sprite = sprite;
			item.toolName.text = translatedName;

			item.button.onClick.AddListener(() =>
			{
				onToolClick(tool);
			});
			// Owned takes priority over unlocked, and a tool that is neither shows as locked.
			var state = ToolShopItem.State.CAN_BUY;

			if (owned)
			{
				state = ToolShopItem.State.OWNED;
			}
			else if (unlocked)
			{
				state = ToolShopItem.State.CAN_BUY;
			}
			else
			{
				state = ToolShopItem.State.LOCKED;
			}

			item.SetState(state);

			toolShopItems.Add(item);
		}

		public void ClearList()
		{
			while (toolItemParent.transform.childCount > 0)
			{
				// DestroyImmediate lowers childCount at once; Destroy would wait until the end of
				// the frame, and this loop would never end.
				DestroyImmediate(toolItemParent.transform.GetChild(0).gameObject);
			}

			toolShopItems = new List<ToolShopItem>();
		}
	}
}
