/*
 * Drives the main repair screen for the current job. It builds the repair scene and camera on
 * start, lets the player tap the car to zoom into one part group and then select single parts, and
 * enables fix, replace, unmount or analyse actions from the selected part's known health. Those
 * actions push other states; when one pops back, UnfreezeState refreshes the panel and checks
 * whether every part is healthy enough to move to the success state. In group view, back first
 * remounts the last unmounted part and leaves the view only once none remain. Outside group view,
 * back remounts, then clears the selection, then offers to resign. A short two-step tutorial runs
 * from UpdateState until a saved preference marks it seen.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using GameUI;
using Mechanic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Gameplay;

namespace States
{
	public class RepairCarOverviewState : GameplayState<RepairCarOverviewStateConnector>
	{

		/// <summary>
		/// Tutorial progress flags. InitTutorial sets all four from the saved preference, so once
		/// the tutorial is marked seen none of the popups show again.
		/// </summary>
		bool tutorialShown = false;
		bool firstTutorialPartShown = false;
		bool secondTutorialPartShown = false;
		bool thirdTutorialPartShown = false;
		/// <summary>
		/// Zero means no zoom-in timer is running; otherwise this is the Time.time after which the
		/// second tutorial popup may show.
		/// </summary>
		float tutorialTapZoomInEndTime = 0f;
        /// <summary>
        /// Group type of the group entered last, which the tutorial compares with the job's group
        /// type.
        /// </summary>
        private Part.PartType currentPartType;

        private RepairCarScene repairCarScene;
        /// <summary>
        /// True while the camera is zoomed into one part group; taps then select parts instead of
        /// entering a group.
        /// </summary>
        private bool partGroupView = false;
        /// <summary>
        /// Part the action buttons act on, or null when nothing is selected, which hides those
        /// buttons.
        /// </summary>
        private Part currentSelection;

        /// <summary>
        /// Parts whose materials currently use the highlight shader. UpdateState removes the
        /// highlight from entries that are not the current selection.
        /// </summary>
        private List<Part> highlightParts = new List<Part>();
		public Color highlightColor = new Color (0.9f, 0.4f, 0f);
		/// <summary>
		/// Original shader of each material slot, kept in slot order so DisablePartHighlight can
		/// put them back by index.
		/// </summary>
		private Dictionary<Part, List<Shader>> previousShaders = new Dictionary<Part, List<Shader>>();

		protected override bool hasBackground { get { return false; } }
		protected override bool hasBackgroundOverlay { get { return false; } }
		protected override TopBarController.TopBarMode topBarMode { get { return TopBarController.TopBarMode.All; } }
		protected override TopBarController.OnReturnTransition topBarOnReturnTransition { get { return OnBack; } }

		/// <summary>
		/// Stored in PlayerPrefs as 0 or 1, so a finished tutorial stays finished across sessions.
		/// </summary>
		bool shownTutorialPopup {
			get { return PlayerPrefs.GetInt ("tutorial.show", 0) == 1; }
			set { PlayerPrefs.SetInt ("tutorial.show", value ? 1 : 0); }
		}

        /// <summary>
        /// These accessors read through repairCarScene, so they are only usable after StartState
        /// has created it.
        /// </summary>
        private CarForAssembling car { get { return repairCarScene.car; } }
        private Job job { get { return GlobalData.currentJob; } }
        private GarageConfig garage { get { return repairCarScene.garage; } }
        private Mechanic.GarageCamera garageCamera { get { return repairCarScene.garageCamera; } set { repairCarScene.garageCamera = value; } }

        #region State Machine Implementation
        /// <summary>
        /// Order matters here. The connector and tutorial flags are set before the scene exists,
        /// and the camera is spawned only after repairCarScene.Init, because SpawnCamera reads
        /// garage and car from the scene.
        /// </summary>
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            InitConnector();
            InitTutorial();

            // Limits player drag input to the connector's drag area.
            PlayerInputInfo.inputArea = connector.dragButton;
            partGroupView = false;
            // Cleared here so no selection or highlight from an earlier run of this state carries
            // over.
            highlightParts = new List<Part>();
            currentSelection = null;

            repairCarScene = new RepairCarScene();
            repairCarScene.Init();

            GlobalData.repairCarScene = repairCarScene;
            SpawnCamera();
            UpdatePart();
            repairCarScene.EnableAll(true);
        }

        /// <summary>
        /// Routes each connector button action to its handler; the listeners the connector adds in
        /// Awake call these delegates.
        /// </summary>
        private void InitConnector()
        {
            connector.onAnalizeButton = OnAnalizeCar;
            connector.onFixButton = OnFixElement;
            connector.onReplaceButton = OnReplaceElement;
            connector.onUnmountButton = OnUnmountElement;
            connector.onAnalizeElementButton = OnAnalizeElement;
            connector.onJobDetailsButton = OnJobDetails;

            // The warning starts hidden; ShowWarning and the connector's Update show it and fade
            // it out.
            connector.warningText.gameObject.SetActive(false);
        }

        private void InitTutorial()
        {
            tutorialShown = firstTutorialPartShown = secondTutorialPartShown = thirdTutorialPartShown = shownTutorialPopup;
        }

        /// <summary>
        /// Creates the player camera from the configured prefab. It wraps the camera in a
        /// GarageCamera that orbits the car using the garage camera config and the drag area, adds
        /// PlayerInput to forward taps, and adds a component tied to the renderer found on or above
        /// the car.
        /// </summary>
        private void SpawnCamera()
        {
            GameObject playerCameraObject = GameObject.Instantiate (GameConfig.instance.cameraPrefab);
            garageCamera = new Mechanic.GarageCamera(garage.cameraConfig, car.transform, playerCameraObject.transform, connector.dragButton);
            
            PlayerInput input = playerCameraObject.AddComponent<PlayerInput> ();
			input.Init (this, playerCameraObject.GetComponentInChildren<Camera>(), car);

            DeactivatePlatformWhenUnderGround deactivate = playerCameraObject.AddComponent<DeactivatePlatformWhenUnderGround>();
            // GetComponentInParent searches the car transform and its ancestors, so a MeshRenderer
            // must exist there or this line throws.
            deactivate.Init (car.transform.GetComponentInParent<MeshRenderer>().gameObject);
        }
        #endregion

        #region View
        /// <summary>
        /// Outside group view, a tap on a non-body part, or on any part when allowHidingInBodyGroup
        /// is set, zooms into that part's group. Otherwise the tapped part becomes the selection
        /// and is highlighted. Tapping the current selection again only refreshes the panel.
        /// </summary>
        public void OnPartClicked(Part part)
        {
            bool isBody = part.partType == Part.PartType.Body;

            if (!partGroupView && (!isBody || GameConfig.allowHidingInBodyGroup))
            {
                PartTypesGroup partGroup = GameConfig.partsConfig.GetPartGroup(part.partGroup.GroupName);
                currentPartType = partGroup.groupType;

                // Empties the unmounted-parts stack before a group is entered, so back presses in
                // the new view never remount parts left over from another group.
                while(car.unmountedPartsStack.Count > 0)
                {
                    car.MountLastUnmountedPart();
                }

                repairCarScene.ConfigureOnPartCamera(partGroup);
                repairCarScene.ShowOnlyPartGroupOf(part);
                partGroupView = true;
            }
            else if(part != currentSelection)
            {
                currentSelection = part;
                EnablePartHighlight(part);
            }

            UpdatePart();
        }

		#endregion

		#region update
		/// <summary>
		/// Runs every frame: the camera updates first, then stale highlights are removed, then the
		/// tutorial advances.
		/// </summary>
		override public void UpdateState()
		{
			base.UpdateState ();
			garageCamera.Update ();

			// Drops the highlight from parts other than the current selection, so a changed or
			// cleared selection loses its old highlight on a following frame.
			for (int i = 0; i < highlightParts.Count; i++)
			{
				if (highlightParts[i] != currentSelection)
				{
					DisablePartHighlight (highlightParts [i]);
				}
			}


			if (!tutorialShown) {
				UpdateTutorialPopups ();
			}
		}

		/// <summary>
		/// Advances the tutorial once per call. The first call shows the opening popup. The second
		/// popup waits until the player has stayed in the job's part group for a full second. The
		/// call after that marks the tutorial done in PlayerPrefs.
		/// </summary>
		void UpdateTutorialPopups( )
		{
			if (!firstTutorialPartShown) {
				ShowFirstTutorialPopup ();
				firstTutorialPartShown = true;
				return;
			}

			if (!secondTutorialPartShown) {
                if (partGroupView && currentPartType == job.partGroupType)
                {
					// Example: entering the group at Time.time 12.0 sets the end time to 13.0, and
					// the popup shows on the first frame after 13.0. Leaving the group earlier
					// resets the timer to zero.
					if (tutorialTapZoomInEndTime == 0f) {
						tutorialTapZoomInEndTime = Time.time + 1f;
						return;
					} else {
						if (tutorialTapZoomInEndTime < Time.time) {
							ShowSecondTutorialPopup ();
							secondTutorialPartShown = true;
							return;
						}
					}
				} else {
					tutorialTapZoomInEndTime = 0f;
				}
            }
			else
			{
				shownTutorialPopup = true;
				tutorialShown = true;
        }
		}

		/// <summary>
		/// Pauses game time through TimeScaleHelper and pushes a one-button popup; its ok button
		/// restores time scale 1 and pops the popup.
		/// </summary>
		void ShowFirstTutorialPopup()
		{
			TimeScaleHelper.value = 0f;
			Manager.Get<StateMachineManager> ().PushState<GenericPopupState> (new GenericPopupStateStartParameter
			{
				configureMessage = (TranslateText t) => {
					t.translationKey = "tutorial.popup.first";
					t.defaultText = "Customer has said that rear left wheel needs servicing. Find it and tap on it to start repairing";
					t.transformation = TranslateText.TransformationMode.UNTOUCHED;
				},

				configureLeftButton = (Button b, TranslateText t) => {
					// Hides the left button so ok is the only choice.
					b.gameObject.SetActive(false);
				},
				configureRightButton = (Button b, TranslateText t) => {
					t.defaultText = "ok";
					t.translationKey = "ok";
					t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;

					b.onClick.AddListener(() => 
						{	
							TimeScaleHelper.value = 1;
							Manager.Get<StateMachineManager>().PopState();
						});
				}
			});
		}

		/// <summary>
		/// Same popup pattern as ShowFirstTutorialPopup, with the second tutorial text.
		/// </summary>
		void ShowSecondTutorialPopup()
		{
			TimeScaleHelper.value = 0f;

			Manager.Get<StateMachineManager> ().PushState<GenericPopupState> (new GenericPopupStateStartParameter
				{
					configureMessage = (TranslateText t) => {
					t.translationKey = "tutorial.popup.second";
					t.defaultText = "Now you need to find out, which part has been broken. Tap on each part and check its condition!";
						t.transformation = TranslateText.TransformationMode.UNTOUCHED;
					},

					configureLeftButton = (Button b, TranslateText t) => {
						b.gameObject.SetActive(false);
					},
					configureRightButton = (Button b, TranslateText t) => {
						t.defaultText = "ok";
						t.translationKey = "ok";
						t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;

						b.onClick.AddListener(() => 
							{	TimeScaleHelper.value = 1;
								Manager.Get<StateMachineManager>().PopState();
							});
					}
				});
		}

		/// <summary>
		/// Called when a pushed state returns to this one. For example, ReplacePartState.OnUse sets
		/// the part's health to 100 before popping back here. The selection is cleared, the panel
		/// refreshed, the drag area reclaimed for input, and completion checked.
		/// </summary>
		public override void UnfreezeState()
		{
			base.UnfreezeState();
			currentSelection = null;

            if(car != null)
            {
                UpdatePart();
            }

            PlayerInputInfo.inputArea = connector.dragButton;
			CheckSuccess ();
		}

		/// <summary>
		/// The job counts as finished only when every part in every group is strictly above
		/// PART_NEEDS_FIXING_THRESHOLD; a part exactly at the threshold still blocks success.
		/// goToTutorialSuccess is true when the tutorial was not yet marked seen when StartState
		/// ran, because thirdTutorialPartShown is only set in InitTutorial.
		/// </summary>
		void CheckSuccess()
		{
			bool allPartsFixed = car.PartGroups.All (p => p.Parts.All(a=>a.Health>GameConfig.PART_NEEDS_FIXING_THRESHOLD));

			if (allPartsFixed) 
			{
				Manager.Get<StateMachineManager> ().SetState<SuccessState> (new SuccessStateStartParameter () { goToTutorialSuccess = !thirdTutorialPartShown  });
			}
		}
		#endregion

		#region highlight
		/// <summary>
		/// Records each material slot's original shader, then switches the slot to the highlight
		/// shader with highlightColor.
		/// </summary>
		private void EnablePartHighlight(Part part)
		{
			// A part already highlighted keeps its saved shaders.
			if (highlightParts.Contains (part)) {
				return;
			}
			MeshRenderer renderer = part.gameobject.GetComponent<MeshRenderer> ();
			previousShaders [part] = new List<Shader> ();

			for (int i = 0; i < renderer.sharedMaterials.Length; i++) {
				Material mat = renderer.sharedMaterials [i];
				previousShaders [part].Add (mat.shader);
				// Shader.Find looks the highlight shader up by name, so that shader must be
				// included in the build to be found.
				Shader shader = Shader.Find ("_X/Diffuse + Color Highlight");
				renderer.materials [i].shader = shader;
				renderer.materials [i].SetColor ("_HighlightColor", highlightColor);
			}

			highlightParts.Add( part );
		}

		/// <summary>
		/// Puts each slot's recorded shader back and forgets the part. This relies on
		/// previousShaders holding an entry for the part, which only EnablePartHighlight adds.
		/// </summary>
		private void DisablePartHighlight(Part part)
		{
			MeshRenderer renderer = part.gameobject.GetComponent<MeshRenderer> ();

			for (int i = 0; i < renderer.sharedMaterials.Length; i++) 
			{
				Material mat = renderer.sharedMaterials [i];
				mat.shader = previousShaders [part] [i];
			}

			previousShaders.Remove (part);
			highlightParts.Remove (part);
		}
		#endregion

		#region buttons controll

		/// <summary>
		/// Rebuilds the part panel from currentSelection; called after every change to the
		/// selection, the view or a part's state.
		/// </summary>
		void UpdatePart()
		{
            bool anyPartSelected = currentSelection != null;
            EnablePartButtons(anyPartSelected);
            UpdatePartStateText();
            UpdateTutorial();
        }

		private void UpdatePartStateText()
		{
			if (currentSelection != null)
			{
				string partName = StringTransformations.FirstLetterUpper (Misc.GetPartNameFromTranslations (currentSelection));

				// Clamped to at least 1 for display, so a part at 0 health shows 1%.
				int health = Mathf.Clamp (currentSelection.Health, 1, int.MaxValue);
                // Real health is shown only after this part was analysed on its own or the whole
                // car was analysed; otherwise the text is "?%".
                string healthText = (currentSelection.HealthKnown || job.analysisDone ? health.ToString() : "?") + "%";

				connector.partState.text = partName + " " + healthText;
				connector.partDataPanel.SetActive (true);
			} 
			else 
			{
				connector.partDataPanel.SetActive (false);
			}
		}

		/// <summary>
		/// With a selection, fix and replace need the health to be known. Fix needs health between
		/// PART_NEEDS_REPLACING_THRESHOLD and PART_NEEDS_FIXING_THRESHOLD inclusive, replace needs
		/// health below the replacing threshold, and analyse is offered only while health is
		/// unknown. Unmount is always enabled. Without a selection the four part buttons are
		/// hidden.
		/// </summary>
		private void EnablePartButtons(bool enable)
		{
			if (enable)
			{
				connector.SetButtonsVisible (true);

				bool fixEnable = (currentSelection.HealthKnown || job.analysisDone) && currentSelection.Health <= GameConfig.PART_NEEDS_FIXING_THRESHOLD && currentSelection.Health >= GameConfig.PART_NEEDS_REPLACING_THRESHOLD;
				connector.EnableButton (connector.fixButton, fixEnable);

				bool replaceEnable = (currentSelection.HealthKnown || job.analysisDone) && currentSelection.Health < GameConfig.PART_NEEDS_REPLACING_THRESHOLD;
				connector.EnableButton (connector.replaceButton, replaceEnable);

				bool unmountEnable = true;
				connector.EnableButton (connector.unmountButton, unmountEnable);

				bool analyzeElementEnable = !currentSelection.HealthKnown && !job.analysisDone;
				connector.EnableButton (connector.analizeElementButton, analyzeElementEnable);

				UpdateUnmountButtonText ();
			} 
			else
			{
				connector.SetButtonsVisible (false);
			}
		}

		/// <summary>
		/// The unmount button doubles as open and close for parts with the Opening interaction
		/// type. It reads Open while such a part is neither open nor opening, Close otherwise, and
		/// Unmount for all other parts. ForceRefresh applies the new key at once.
		/// </summary>
		private void UpdateUnmountButtonText()
		{
			TranslateText translateText = connector.unmountButton.gameObject.GetComponentInChildren<TranslateText> ();
			if (IsOpening ()) {
				translateText.translationKey = "gameplay.open";
				translateText.defaultText = "Open";
			} else if (currentSelection.interactionMenu.interactionType == InteractionMenu.InteractionType.Opening) {
				translateText.translationKey = "gameplay.close";
				translateText.defaultText = "Close";
			} else {
				translateText.translationKey = "fix.part.unmount";
				translateText.defaultText = "Unmount";
			}

			translateText.ForceRefresh();
		}

		private bool IsOpening()
		{
			return currentSelection.interactionMenu.interactionType == InteractionMenu.InteractionType.Opening && 
				!currentSelection.interactionMenu.Opened && 
				!currentSelection.interactionMenu.Opening;
		}

		/// <summary>
		/// The hint shows only while nothing is selected and is chosen in order. A part type with
		/// no visible part mesh prompts to remount, then group view prompts to tap a part, and
		/// otherwise the hint says to tap an area.
		/// </summary>
		private void UpdateTutorial()
		{
			if (currentSelection == null) {
				if (NoPartFromGroupVisible ())
                {
					connector.tutorialText.text = Manager.Get<TranslationsManager>().GetText ("tutorial.mount.part", "Tap back button to mount last unmounted part");
				}
				else if (partGroupView) {
					connector.tutorialText.text = Manager.Get<TranslationsManager>().GetText ("tutorial.tap.part", "Tap part to analize it");
				} else {
					connector.tutorialText.text = Manager.Get<TranslationsManager>().GetText ("tutorial.tap.area", "Tap area to analize it");
				}

			} else {
				connector.tutorialText.text = string.Empty;
			}
		}

		/// <summary>
		/// Takes the first part type whose parent is active and reports whether none of its
		/// children is both active and carries a MeshRenderer. The loop breaks at the first such
		/// child, so i reaches childCount only when none was found. First throws if no part type
		/// parent is active.
		/// </summary>
		private bool NoPartFromGroupVisible()
		{
			Transform parentVisibleParts = car.carPartTypes.First (pt => pt.parent.activeSelf).parent.transform;
			int i;
			for (i = 0; i < parentVisibleParts.childCount; i++)
            {
				if (parentVisibleParts.GetChild(i).gameObject.activeSelf && parentVisibleParts.GetChild(i).GetComponent<MeshRenderer>() != null)
					break;
			}

			return i >= parentVisibleParts.childCount;
        }
        #endregion

        #region buttons
        /// <summary>
        /// Pauses time while job details are open; both accept and return restore time and pop
        /// back.
        /// </summary>
        private void OnJobDetails()
        {
            TimeScaleHelper.value = 0f;

            Manager.Get<StateMachineManager>().PushState<JobDetailsState>(new JobDetailsStateStartParameter()
            {
                onAccept = () => { TimeScaleHelper.value = 1; Manager.Get<StateMachineManager>().PopState(); },
                onReturn = () => { TimeScaleHelper.value = 1; Manager.Get<StateMachineManager>().PopState(); },
                showAcceptButton = false
            });
        }

        /// <summary>
        /// Before the car-wide analysis is done the test drive popup is pushed; afterwards the
        /// results are shown instead.
        /// </summary>
        private void OnAnalizeCar()
		{
            if (job.analysisDone == false)
            {
                Manager.Get<StateMachineManager>().PushState<TestDrivePopupState>();
            }
            else
            {
                Manager.Get<StateMachineManager>().PushState<AnalysisResultsState>();
            }
        }

		/// <summary>
		/// Reveals this part's health only if TryToWorkOnPart allows working on it.
		/// </summary>
		private void OnAnalizeElement()
		{
			if (TryToWorkOnPart ()) 
			{
				currentSelection.HealthKnown = true;
				UpdatePart ();
			}
		}

		private void OnFixElement()
		{
			if (TryToWorkOnPart ())
            {
				Manager.Get<StateMachineManager> ().PushState<FixPartMinigameState> (new FixPartMinigameStateStartParameter () { part = currentSelection });
			}
		}

		private void OnReplaceElement()
		{
			if (TryToWorkOnPart ())
            {
				Manager.Get<StateMachineManager> ().PushState<ReplacePartState> (new ReplacePartStateStartParameter () { part = currentSelection});
			}
		}



		/// <summary>
		/// Parts with the Opening interaction skip the dependency check; all others must pass
		/// TryToWorkOnPart. Afterwards nothing is selected, which hides the part buttons.
		/// </summary>
		private void OnUnmountElement()
		{
			if (currentSelection.interactionMenu.interactionType == InteractionMenu.InteractionType.Opening || TryToWorkOnPart ()) 
			{
				car.UnmountPart (currentSelection);
				currentSelection = null;
				UpdatePart ();
			}
		}

		/// <summary>
		/// Body parts pass without a check unless allowDependencyInBodyGroup is set. Otherwise
		/// car.CanUnmountPart decides and names a blocking part for the warning. Example: with the
		/// text "Unmount {0} first!" and a blocking part named Wheel, the warning reads "Unmount
		/// wheel first!".
		/// </summary>
		private bool TryToWorkOnPart()
		{
            bool isBody = currentSelection.partType == Part.PartType.Body;

            if (!GameConfig.allowDependencyInBodyGroup && isBody)
            {
                return true;
            }

            Part dependency;
            if (car.CanUnmountPart(currentSelection, out dependency))
            {
                return true;
            }
            else
            {
                string text = StringTransformations.FirstLetterUpper(Manager.Get<TranslationsManager>().GetText("unmount.need", "Unmount {0} first!"));
                string partToUnmountName = Misc.GetPartNameFromTranslations(dependency).ToLower();
                text = text.Replace("{0}", partToUnmountName);

                connector.ShowWarning(text);
                return false;
            }
        }

        private void OnBack()
        {
            if (partGroupView)
            {
                OnBackFromPartView();
                // Success is checked after every back press in group view, so the job can end as
                // soon as the player leaves or remounts.
                CheckSuccess();
            }
            else if (car.unmountedPartsStack.Count > 0)
            {
                // The remounted part becomes the highlighted selection.
                currentSelection = car.MountLastUnmountedPart();
                EnablePartHighlight(currentSelection);
                UpdatePart();
            }
            else if (currentSelection != null)
            {
                currentSelection = null;
                UpdatePart();
            }
            else
            {
                ShowResignPopup();
            }
        }

        /// <summary>
        /// While parts remain unmounted, back remounts the last one and stays in group view. Only
        /// when the stack is empty does it restore the garage camera config, pivot and
        /// auto-rotation, reactivate every part type's parent and leave group view.
        /// </summary>
        private void OnBackFromPartView()
        {
            if (car.unmountedPartsStack.Count > 0)
            {
                currentSelection = car.MountLastUnmountedPart();
                EnablePartHighlight(currentSelection);
            }
            else
            {
                garageCamera.ChangeConfig(garage.cameraConfig, false);
                garageCamera.ChangePivot(garage.carPivot);
                garageCamera.autoRotationEnabled = true;

                System.Array.ForEach(car.carPartTypes, cpt => cpt.parent.SetActive(true));
                currentSelection = null;
                partGroupView = false;
            }

            UpdatePart();
        }

        /// <summary>
        /// Cancel only closes the popup, while ok leaves through EndGameplay.GoBackToGarage. Unlike
        /// the tutorial popups, this one does not pause time.
        /// </summary>
        private void ShowResignPopup()
        {
            Manager.Get<StateMachineManager>().PushState<GenericPopupState>(new GenericPopupStateStartParameter
            {
                configureMessage = (TranslateText t) =>
                {
                    t.translationKey = "gameplay.surrender";
                    t.defaultText = "Do you want to resign? You won't get any money and you might lose your reputation";
                    t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;
                },

                configureLeftButton = (Button b, TranslateText t) =>
                {
                    t.translationKey = "cancel";
                    t.defaultText = "Cancel";
                    t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;

                    b.onClick.AddListener(() =>
                    {
                        Manager.Get<StateMachineManager>().PopState();
                    });
                },
                configureRightButton = (Button b, TranslateText t) =>
                {
                    t.translationKey = "ok";
                    t.defaultText = "ok";
                    t.transformation = TranslateText.TransformationMode.FIRST_LETTER_UPPER;
                    
                    b.onClick.AddListener(() =>
                    {
                        EndGameplay.GoBackToGarage();
                    });
                }
            });
        }
        #endregion
    }
}
