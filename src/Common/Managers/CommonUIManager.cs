/*
 * Lazily builds a persistent UI root and a top bar under it, and forwards mode, coin and timer
 * updates to that bar. Reading topBar instantiates the bar from a Resources prefab on first use,
 * which in turn creates the root through uiRoot if it is not there yet.
 */
using GameUI;
using Gameplay;
using System;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// The persistent UI root that screens live under, and the top bar.
    /// </summary>
    public class CommonUIManager : Manager
    {
        private Transform _uiRoot;
        private TopBarController _topBar;

        public Transform uiRoot
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed root as missing, so a new
                // one is built.
                if (_uiRoot == null)
                {
                    var root = new GameObject("UI");
                    DontDestroyOnLoad(root);
                    _uiRoot = root.transform;
                }
                return _uiRoot;
            }
        }

        public TopBarController topBar
        {
            get
            {
                if (_topBar == null)
                {
                    var prefab = Resources.Load<GameObject>("UI/TopBarController");
                    _topBar = Instantiate(prefab, uiRoot, false).GetComponent<TopBarController>();
                    // A fresh bar shows the current coins without animation; later changes go
                    // through RefreshTopBarCoins.
                    _topBar.SetCoins(GlobalData.coins, false);
                }
                return _topBar;
            }
        }

        public void SetTopBar(TopBarController.TopBarMode mode, Func<TopBarController.OnReturnTransition> returnTransition)
        {
            topBar.SetMode(mode, returnTransition);
        }

        public void RefreshTopBarCoins(bool animate = true)
        {
            topBar.SetCoins(GlobalData.coins, animate);
        }

        public void SetTopBarTimer(float secondsLeft)
        {
            topBar.SetTimer(secondsLeft);
        }
    }
}
