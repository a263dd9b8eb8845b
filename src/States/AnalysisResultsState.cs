/*
 * Shows the results of a car analysis as a list of damaged parts. On start, the state marks the
 * current job as analysed and walks every part of the job's car. For each active part whose health
 * is at or below the fixing threshold, it adds a row with the part's configured icon, translated
 * name and health. The connector creates one row per call and colors the percentage by severity.
 * The top bar's return action re-enables the garage scene and pops states back to the repair
 * overview.
 */
using Common.Managers;
using Common.Managers.States;

using Gameplay;

using Mechanic;

using GameUI;
using UnityEngine.UI;
using UnityEngine;

namespace States
{	
	public class AnalysisResultsState : GameplayState<AnalysisResultsStateConnector> 
	{
		protected override TopBarController.TopBarMode topBarMode
		{
			get
			{
				return TopBarController.TopBarMode.All;
			}
		}
		
		protected override TopBarController.OnReturnTransition topBarOnReturnTransition
		{
			get
			{
				return delegate() 
				{ 
					Gameplay.GlobalData.repairCarScene.EnableAll(true);
					Manager.Get<StateMachineManager>().PopStatesUntil<RepairCarOverviewState>();
				};
			}
		}

		protected override bool hasBackground
		{
			get
			{
				return false;
			}
		}
		
		protected override bool hasBackgroundOverlay
		{
			get
			{
				return true;
			}
		}
		
		public override void StartState(Common.Managers.States.StartParameter parameter) 
		{
			base.StartState(parameter);
			Job job = Gameplay.GlobalData.currentJob;
            job.analysisDone = true;
			CarForAssembling car = job.car.GetComponent<CarForAssembling>();
			for(int i = 0; i < car.PartGroups.Length; i++)
			{
				for(int j = 0; j < car.PartGroups[i].Parts.Length; j++)
				{
					Part part = car.PartGroups[i].Parts[j];
					// The icon and name are looked up for every part, including parts the check
					// below filters out.
					var icon = GameConfig.partsConfig.GetPart(part.Name).Icon;
					var partName = Misc.GetPartNameFromTranslations(part);
                    if (part.gameobject.activeSelf && part.Health <= GameConfig.PART_NEEDS_FIXING_THRESHOLD)
                        connector.AddItem(icon, partName, part.Health);
                }
			}
		}
	}
	
	public class AnalysisResultsStateConnector : Common.Managers.States.UI.UIConnector 
	{
		public GameObject analysisParent;
        public GameObject analysisItem;
		
		private void Awake() 
		{
		}
		
		public void AddItem(Sprite icon, string partName, int percentage) 
		{
			var item = Instantiate(analysisItem, analysisParent.transform, false);
            var itemView = item.GetComponent<AnalysisItem>();
            itemView.icon.sprite = icon;
            itemView.part.text = partName;
            itemView.fixPercentage.text = percentage.ToString() + "%";
            // Red below the replacing threshold, yellow up to and including the fixing threshold,
            // green above it. Green only appears if a caller passes a value above the fixing
            // threshold.
            if(percentage < GameConfig.PART_NEEDS_REPLACING_THRESHOLD)
            {
                itemView.fixPercentage.color = Common.Managers.Manager.Get<ColorManager>().GetColorForCategory(ColorManager.ColorCategory.FONT_COLOR_RED);
            }
            else if(percentage <= GameConfig.PART_NEEDS_FIXING_THRESHOLD)
            {
                itemView.fixPercentage.color = new Color(1, 1, 0, 1);
            }
            else
            {
                itemView.fixPercentage.color = Common.Managers.Manager.Get<ColorManager>().GetColorForCategory(ColorManager.ColorCategory.FONT_COLOR_GREEN);
            }
		}
	}
}
