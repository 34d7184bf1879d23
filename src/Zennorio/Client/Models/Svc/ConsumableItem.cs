/*
 * Adds client-side properties to the consumable record sent by the service. These cover whether it
 * can be bought with each currency, which kind of consumable it is, a sort key, and localized name
 * and description. All type-based properties go through ConsumableType, which passes
 * ConsumableItemId to ConsumableConverter again on every read.
 */
using Zennorio.Client.Enums;

namespace Zennorio.Client.Models.Svc
{
    public class ConsumableItem : ConsumableItemsContentResponse
    {
        /// <summary>
        /// A price of int.MaxValue means the item is not sold for Qredits. Any smaller price counts
        /// as purchasable, including zero or a negative value.
        /// </summary>
        public bool CanPurchaseForQredits => QreditPrice < int.MaxValue;

        public bool CanPurchaseForCubes => CubePrice < int.MaxValue;

        public bool IsBotRefresh500 =>
            ConsumableType == ConsumableEnum.BotRefresh;

        public bool IsFullEnergyRecharge =>
            ConsumableType == ConsumableEnum.EnergyRecharge;
            
        public bool IsDPFCore =>
            ConsumableType == ConsumableEnum.DPFCore;
            
        public bool IsWarhead =>
            ConsumableType == ConsumableEnum.Warhead;
            
        public bool IsNanomissile =>
            ConsumableType == ConsumableEnum.Nanomissile;
            
        public bool IsShokPak =>
            ConsumableType == ConsumableEnum.ShokPak;
            
        public bool IsAbsorber =>
            ConsumableType == ConsumableEnum.Absorber;
            
        public bool IsCrystallizer =>
            ConsumableType == ConsumableEnum.Crystallizer;
            
        public bool IsExtinguisher =>
            ConsumableType == ConsumableEnum.Extinguisher;
            
        public bool IsStealthChroma =>
            ConsumableType == ConsumableEnum.StealthChroma;
            
        public bool IsAmpFuse =>
            ConsumableType == ConsumableEnum.AmpFuse;
            
        public bool IsGalvanizer =>
            ConsumableType == ConsumableEnum.Galvanizer;
            
        public bool IsJammers =>
            ConsumableType == ConsumableEnum.Jammers;
            
        public bool IsWeakeners =>
            ConsumableType == ConsumableEnum.Weakeners;

        /// <summary>
        /// Sort key. DPFCore, Crystallizer, AmpFuse and Galvanizer get fixed keys 96000 to 99000,
        /// in that order, so they come after every item whose id is below 96000. Every other type
        /// sorts by its own id, for example id 12 gives 12.
        /// </summary>
        public int DisplayOrder
        {
            get
            {
                switch (ConsumableType)
                {
                    case ConsumableEnum.DPFCore:
                        return 96000;
                    case ConsumableEnum.Crystallizer:
                        return 97000;
                    case ConsumableEnum.AmpFuse:
                        return 98000;
                    case ConsumableEnum.Galvanizer:
                        return 99000;
                    default:
                        return ConsumableItemId;
                }
            }
        }

        /// <summary>
        /// Computed on each read with no caching, so the same lookup repeats for every Is...
        /// property check.
        /// </summary>
        public ConsumableEnum ConsumableType => ConsumableConverter
            .GetConsumableEnum(ConsumableItemId);

        public string LocalizedName => ConsumableConverter
            .GetName(ConsumableType, false);

        public string LocalizedDescription => ConsumableConverter
            .GetDescription(ConsumableType);
    }
}
