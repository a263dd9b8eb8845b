using UnityEngine;
using UnityEngine.UI;

namespace States
{
    /// <summary>
    /// One row of the garage list: the garage's picture, and its price until it is owned.
    /// </summary>
    public class GarageItem : MonoBehaviour
    {
        public Image garageImage;
        public Text price;
        public GameObject owned;
        public Button button;

        public void SetOwned(bool isOwned)
        {
            owned.SetActive(isOwned);
            price.gameObject.SetActive(!isOwned);
        }
    }
}
