/*
 * Shows or hides each garage upgrade tool object depending on whether the player owns that tool.
 * Awake reads GameConfig.upgradesConfig, so GameConfig's Awake must run first.
 */
using UnityEngine;
using GarageCamera;

namespace Mechanic
{
    public class GarageConfig : MonoBehaviour
    {
        public Transform carPivot;
        public GarageCameraConfig cameraConfig;

        [HideInInspector]
        public GameObject[] upgradesObjects;

        private void Awake()
        {
            upgradesObjects = new GameObject[GameConfig.upgradesConfig.toolsDetails.Length];
            for(int i = 0; i < GameConfig.upgradesConfig.toolsDetails.Length; i++)
            {
                upgradesObjects[i] = GameConfig.upgradesConfig.toolsDetails[i].gameObject;
            }
            UpdateGarageUpgrades();
        }

        /// <summary>
        /// Public so it can be run again when part counts change; entry i pairs with
        /// toolsDetails[i].
        /// </summary>
        public void UpdateGarageUpgrades()
        {
            for (int i = 0; i < upgradesObjects.Length; i++)
            {
                var upgradeTool = GameConfig.upgradesConfig.toolsDetails[i];
                // An object is active only when the count for its toolName is above zero.
                upgradesObjects[i].SetActive(Gameplay.GlobalData.PartCount(upgradeTool.toolName) > 0);
            }
        }
        
    }
}
