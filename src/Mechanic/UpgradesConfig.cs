/*
 * Turns the owned tools into unlock rules. The order of toolsDetails is the unlock order, and a
 * tool counts as owned when its part count in GlobalData is above zero. Difficulty, price,
 * delivery time and instant-buy price are looked up in the upgrades model at the tool's array
 * index plus one.
 */
using System;
using System.Linq;
using Common.Managers;
using Gameplay;
using UnityEngine;

namespace Mechanic
{
    public class UpgradesConfig : MonoBehaviour
    {
        public Tool[] toolsDetails;

        public Tool GetNextToUnlockTool()
        {
            return toolsDetails.FirstOrDefault(t => GlobalData.PartCount(t.toolName) == 0);
        }

        public float GetMaxDifficulty()
        {
            // Uses the last owned tool in array order. If tools 0 and 1 are owned, the lookup
            // index is 2; if none is owned, it is 0.
            var lastUnlockedTool = toolsDetails.Where(t => GlobalData.PartCount(t.toolName) > 0).LastOrDefault();
            if (lastUnlockedTool == null)
            {
                return Manager.Get<ModelManager>().upgrades.ToolDifficulty(0);
            }
            var index = GetIndexOf(lastUnlockedTool) + 1;
            return Manager.Get<ModelManager>().upgrades.ToolDifficulty(index);
        }

        public bool IsPartUnlocked(string part)
        {
            var tools = toolsDetails.Where(t => t.unlockedPartGroups.Contains(part)).ToArray();
         
            // Part groups that no tool lists are always unlocked.
            if (tools == null || tools.Length == 0)
            {
                return true;
            }

            // If several tools list the part group, every one of them must be owned.
            return tools.All(t => GlobalData.PartCount(t.toolName) > 0);
        }
        
        public bool IsPartNextToBeUnlocked(string part)
        {
            
            // Only the first unowned tool in array order counts as next; when every tool is owned,
            // nothing is next.
            var tool = toolsDetails.FirstOrDefault(t => GlobalData.PartCount(t.toolName) ==0);
            if (tool == null)
            {
                return false;
            }
            return tool.unlockedPartGroups.Contains(part);
        }
        
        public bool AllToolsUnlocked()
        {
            return toolsDetails.All(t => GlobalData.PartCount(t.toolName) > 0);
        }
        
        public int GetToolPrice(Tool tool)
        {
            // A tool missing from the array gives IndexOf -1, so the lookup falls back to index 0.
            int index = GetIndexOf(tool) + 1;
            return Manager.Get<ModelManager>().upgrades.ToolPrice(index);
        }
        
        public int GetToolDeliveryTime(Tool tool)
        {
            int index = GetIndexOf(tool) + 1;
            return Manager.Get<ModelManager>().upgrades.ToolDeliveryTime(index);
        }
        
        public int GetToolGetItNowPrice(Tool tool)
        {
            int index = GetIndexOf(tool) + 1;
            return Manager.Get<ModelManager>().upgrades.ToolGetItNowPrice(index);
        }
        
        public int GetIndexOf(Tool tool)
        {
            return Array.IndexOf(toolsDetails, tool);
        }
    }
}
