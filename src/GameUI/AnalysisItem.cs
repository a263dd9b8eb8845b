using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    /// <summary>
    /// A row of the analysis results: the part's icon, name and health in percent.
    /// </summary>
    public class AnalysisItem : MonoBehaviour
    {
        public Image icon;
        public Text part;
        public Text fixPercentage;
    }
}
