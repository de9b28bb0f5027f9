/*
 * Works out what placing an editor object costs and whether its stock allows another copy. Each
 * setting has a serialized inspector value that applies until SetCMSCostData finds a CMS budget
 * entry for the object's GUID; after that the public properties read the CMS schema instead.
 * GetCalculatedCost prices either one object or every piece of a floor group, each through
 * ComputeCostWithOverrides. That method prefers a LevelEditorCostOverride component and otherwise
 * uses the piece's own handler's BaseCost. HasStock and GetRemainingStockCount compare the level
 * editor cost manager's count for the owner's data against the allowed stock.
 */
namespace ScriptableObjects
{
    using FG.Common;
    using FG.Common.CMS;
    using JetBrains.Annotations;
    using MIVAREX.Utility;
    using System;
    using System.Linq;

    using UnityEngine;

    using Albenia.Framework;

    public class PlaceableObjectCostHandler : ScriptableObject
    {
        [SerializeField] private int _baseCost = 0;
        [SerializeField] private bool _useStock = false;
        [SerializeField] private int _stockCountAllowed = 0;
        [SerializeField] private string _stockKey = "";
        [SerializeField] private bool _isCostDynamic;
        [SerializeField] private bool _firstFree;
        /// <summary>
        /// Stays null until SetCMSCostData finds an entry; from then on every property below
        /// switches to CMS values.
        /// </summary>
        public CMSFraggleBudgetSchema CMSData { get; private set; } = null;
        /// <summary>
        /// The CMS base amount plus the additive base amount of the first additional-cost entry;
        /// GetBaseCost only reads this once CMSData is set.
        /// </summary>
        private int _additiveBaseCost = 0;
        public int BaseCost => GetBaseCost();
        public bool UseStock => GetUseStock();

        /// <summary>
        /// Each of these reads the CMS schema when one is set and the serialized field otherwise.
        /// </summary>
        public int StockCountAllowed => CMSData != null ? CMSData.Stock : _stockCountAllowed;
        public string StockKey => CMSData != null ? CMSData.StockKey : _stockKey;
        public bool IsCostDynamic => CMSData != null ? CMSData.IsCostDynamic : _isCostDynamic;
        public bool FirstFree => CMSData != null ? CMSData.FirstFree : _firstFree;

        /// <summary>
        /// A null owner falls back to this handler's own BaseCost. For a floor group,
        /// GetComponentsInChildren also returns the owner's own component and skips inactive
        /// children. For example, a group root costing 2 with three active pieces at 5 each sums to
        /// 17.
        /// </summary>
        public int GetCalculatedCost(LevelEditorPlaceableObject owner, bool includeCostOfGroupObjects = false, bool forClone = false)
        {
            int cost = 0;
            if (Helpers.IsNull(owner))
            {
                GDbg.DebugLog("GetCalculatedCost owner is null!");
                return BaseCost;
            }

            if (includeCostOfGroupObjects && owner.ObjectGroupType == LevelEditorPlaceableObject.GroupType.FloorGroup)
            {
                LevelEditorPlaceableObject[] pieces = owner.transform.GetComponentsInChildren<LevelEditorPlaceableObject>();
                for (int i = 0; i < pieces.Length; i++)
                {
                    cost += ComputeCostWithOverrides(pieces[i], forClone);
                }
            }
            else
            {
                // The result is the owner's own cost, from its override or its handler, not
                // necessarily this handler's BaseCost.
                return ComputeCostWithOverrides(owner, forClone);
            }

            return cost;
        }

        public bool HasStock([NotNull] LevelEditorPlaceableObject owner)
        {
            // Reads UseStock and StockCountAllowed, so server stock values apply to this check
            // once set.
            if (UseStock)
            {
                var costManager = LevelEditorManager.Instance.CostManager;
                var currentCount = costManager.GetCount(owner.ObjectData.Owner);
                // Strictly less than, so with 3 allowed and 3 already placed, no further copy may
                // be placed.
                return currentCount < StockCountAllowed;
            }

            return true;
        }

        public int GetRemainingStockCount(LevelEditorPlaceableObject owner)
        {
            if (UseStock)
            {
                var costManager = LevelEditorManager.Instance.CostManager;
                // A missing cost manager counts as nothing placed, so the full allowance is
                // returned. The result goes negative if the count exceeds the allowance.
                var currentCount = Helpers.IsNull(costManager) ? 0 : costManager.GetCount(owner.ObjectData.Owner);
                return StockCountAllowed - currentCount;
            }

            // Without stock the answer is 0, the same value an exhausted stock gives.
            return 0;
        }

        /// <summary>
        /// Static, so it prices the given object by its own components and handler, not by this
        /// instance's settings. An object with no cost handler costs 0.
        /// </summary>
        private static int ComputeCostWithOverrides(LevelEditorPlaceableObject owner, bool costForClone)
        {
            if (Helpers.IsNotNull(owner) && owner.TryGetComponent(out LevelEditorCostOverride levelEditorCostOverride))
            {
                return levelEditorCostOverride.GetCost(costForClone);
            }

            var costHandler = owner.GetCostHandler(false);
            return Helpers.IsNull(costHandler) ? 0 : costHandler.BaseCost;
        }

        /// <summary>
        /// When PODGuid has no FraggleBudget entry nothing changes and the inspector values stay in
        /// use.
        /// </summary>
        public void SetCMSCostData(FallGuysCMSData data, string PODGuid)
        {
            if (data.FraggleBudget.TryGetValue(PODGuid, out var CMSData))
            {
                // Set before the loop, so BaseCost switches to _additiveBaseCost even if no
                // enabled Base cost follows; it then stays at its previous value, initially 0.
                this.CMSData = CMSData;
                var additionalCosts = data.FraggleBudgetAdditionalCost;
                foreach (var cost in CMSData.Costs)
                {
                    if (cost.Type == CostType.Base && !cost.Disable)
                    {
                        int additiveAmount = 0;
                        if (additionalCosts.Keys.Count > 0)
                        {
                            // Uses whichever key comes first in the additional-cost dictionary's
                            // enumeration; the other entries are not consulted.
                            if (additionalCosts.TryGetValue(additionalCosts.Keys.ElementAt(0), out var additionalCost))
                            {
                                if (additionalCost != null)
                                {
                                    additiveAmount = additionalCost.GetAdditiveAmount(CostType.Base);
                                }
                            }
                        }

                        // If several enabled Base entries exist, the last one wins. Example:
                        // amount 10 with an additive amount of 5 gives a BaseCost of 15.
                        _additiveBaseCost = cost.Amount + additiveAmount;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first Additive cost whose key matches. With no CMS data or no match it logs
        /// a warning and reports 0.
        /// </summary>
        public bool TryGetAdditionalCostByKey(string key, out int extraCost)
        {
            if (CMSData != null)
            {
                foreach (var cost in CMSData.Costs)
                {
                    if (cost.Type == CostType.Additive && cost.Key == key)
                    {
                        extraCost = cost.Amount;
                        return true;
                    }
                }
            }

            GDbg.DebugLogWarning(
                $"[{typeof(PlaceableObjectCostHandler)}] Couldn't find additional cost for CMS key {key}. Please check that the key is correctly configured on CMS.");
            extraCost = 0;
            return false;
        }

        public int GetBaseCost()
        {
            if (CMSData == null)
            {
                return _baseCost;
            }
            else
            {
                return _additiveBaseCost;
            }
        }

        /// <summary>
        /// With CMS data, a stock of -1 turns stock off. Any other value, including 0, turns it on,
        /// and with 0 HasStock is always false.
        /// </summary>
        public bool GetUseStock()
        {
            if (CMSData == null)
            {
                return _useStock;
            }
            else
            {
                return CMSData.Stock != -1;
            }
        }
    }
}
