/*
 * Holds the UI references that ChooseJobStateConnector.AddJob fills for a row; SetLocked only
 * shows or hides the lock icon and leaves the button alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    /// <summary>
    /// One row of the job list.
    /// </summary>
    public class JobItem : MonoBehaviour
    {
        public Image customerPhoto;
        public Text reward;
        public Text timeLimit;
        public Text rarity;
        public GameObject lockIcon;
        public Button button;

        public void SetLocked(bool locked)
        {
            lockIcon.SetActive(locked);
        }
    }
}
