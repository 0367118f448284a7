/*
 * Protobuf-net record of one equipment piece (sid, item id, identify flag, gem holes, forge level
 * and star rank), plus client-side checks built on top of it. detail lazily looks up the matching
 * ItemData. IsCanEvolve and IsCanForge combine that data with tutorial progress, player level,
 * money and bag contents from TeldatiaModuleManager to decide whether an action can start. IsNew
 * and detail carry no ProtoMember attribute, so protobuf-net does not serialise them; Json.NET
 * also skips detail.
 */
namespace Packet
{
    using Newtonsoft.Json;
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable, ProtoContract(Name="Equipment")]
    public class Equipment : IExtensible
    {
        private int _sid;
        private long _equipId;
        private int _isIdentify;
        private int _forgeLv;
        private int _starRank;
        private IExtension extensionObject;
        /// <summary>
        /// Cache behind detail: it is filled on the first read and then reused without being
        /// compared against equipId.
        /// </summary>
        private ItemData _detail;
        /// <summary>
        /// Backing flag for IsNew; the getter hides it until the equipment-system unlock conditions
        /// are met.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Readonly list, so holes is never null; protobuf-net adds deserialized holes into it.
        /// </summary>
        private readonly List<EquipmentHole> _holes = new List<EquipmentHole>();

        public Equipment()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: unlock gate (tutorial progress and
        /// level), starRank below rankMax, enough money for the cost at the current starRank, then
        /// enough of the evolve material if detail names one. For example, with starRank 2 and
        /// rankMax 2 it returns false before money is looked at.
        /// </summary>
        public bool IsCanEvolve()
        {
            if ((TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.equipEvolveCondition.progress) || (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.equipEvolveCondition.level))
            {
                return false;
            }
            if ((this.starRank >= this.detail.rankMax) || (TeldatiaModuleManager.dataModule.playerService.Money < TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMoneyCost(this.starRank)))
            {
                return false;
            }
            // With no evolveId, only money limits evolving and no bag lookup is made.
            if (this.detail.evolveId != null)
            {
                Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(this.detail.evolveId.id);
                if (pack.amount < TeldatiaModuleManager.dataModule.equipService.GetEquipEvolveMaterialCost(this.starRank))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the same unlock pattern as IsCanEvolve but with the forge condition. Next, the
        /// forging level for the current forgeLv must be within forgingLevelMax and no higher than
        /// the player's level. Finally, money and up to three materials must cover the next forge
        /// step.
        /// </summary>
        public bool IsCanForge()
        {
            if ((TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.equipForgeCondition.progress) || (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.equipForgeCondition.level))
            {
                return false;
            }
            // If this yields 30 and the player is level 25, the check below returns false however
            // many materials the player has.
            int forgingLevel = TeldatiaModuleManager.dataModule.equipService.GetEquipDataForgingLevel(this.detail, this.forgeLv);
            if (forgingLevel > this.detail.forgingLevelMax)
            {
                return false;
            }
            if (TeldatiaModuleManager.dataModule.playerService.Level < forgingLevel)
            {
                return false;
            }
            // When there is no next forge data, the cost checks are skipped and the method returns
            // true once the level checks pass.
            ForgingData forgingData = TeldatiaModuleManager.dataModule.equipService.GetNextEquipForgeData(this);
            if (forgingData != null)
            {
                if (TeldatiaModuleManager.dataModule.playerService.Money < forgingData.forgingCost)
                {
                    return false;
                }
                // Each of the three material slots is optional: a null slot adds no requirement,
                // and each filled slot is compared with its own amount.
                if (forgingData.forgingMaterials1 != null)
                {
                    Pack pack = TeldatiaModuleManager.dataModule.bagService.FindByItemId(forgingData.forgingMaterials1.id);
                    if (pack.amount < forgingData.forgingAmount1)
                    {
                        return false;
                    }
                }
                if (forgingData.forgingMaterials2 != null)
                {
                    Pack pack2 = TeldatiaModuleManager.dataModule.bagService.FindByItemId(forgingData.forgingMaterials2.id);
                    if (pack2.amount < forgingData.forgingAmount2)
                    {
                        return false;
                    }
                }
                if (forgingData.forgingMaterials3 != null)
                {
                    Pack pack3 = TeldatiaModuleManager.dataModule.bagService.FindByItemId(forgingData.forgingMaterials3.id);
                    if (pack3.amount < forgingData.forgingAmount3)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Any isIdentify other than 1, including 0 or 2, counts as not identified.
        /// </summary>
        public bool IsIdentify() => 
            (this.isIdentify == 1);

        [ProtoMember(1, IsRequired=true, Name="sid", DataFormat=DataFormat.TwosComplement)]
        public int sid
        {
            get => 
                this._sid;
            set => 
                this._sid = value;
        }

        [ProtoMember(2, IsRequired=true, Name="equipId", DataFormat=DataFormat.TwosComplement)]
        public long equipId
        {
            get => 
                this._equipId;
            set => 
                this._equipId = value;
        }

        /// <summary>
        /// Sent as an int rather than a bool; IsIdentify interprets it.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="isIdentify", DataFormat=DataFormat.TwosComplement)]
        public int isIdentify
        {
            get => 
                this._isIdentify;
            set => 
                this._isIdentify = value;
        }

        /// <summary>
        /// Repeated and not required, so equipment with no holes writes nothing for tag 4.
        /// </summary>
        [ProtoMember(4, Name="holes", DataFormat=DataFormat.Default)]
        public List<EquipmentHole> holes =>
            this._holes;

        [ProtoMember(5, IsRequired=true, Name="forgeLv", DataFormat=DataFormat.TwosComplement)]
        public int forgeLv
        {
            get => 
                this._forgeLv;
            set => 
                this._forgeLv = value;
        }

        [ProtoMember(6, IsRequired=true, Name="starRank", DataFormat=DataFormat.TwosComplement)]
        public int starRank
        {
            get => 
                this._starRank;
            set => 
                this._starRank = value;
        }

        /// <summary>
        /// Scans the ItemData source for the first entry whose id equals equipId. If none matches,
        /// the result is null; because the cache test checks only for null, the scan then repeats
        /// on every read.
        /// </summary>
        [JsonIgnore]
        public ItemData detail
        {
            get
            {
                if (this._detail == null)
                {
                    ItemData[] source = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
                    this._detail = source.FirstOrDefault<ItemData>(x => x.id == this.equipId);
                }
                return this._detail;
            }
        }

        /// <summary>
        /// Returns false whatever isNew holds while the homepage equipment condition is unmet. The
        /// setter always stores the value, so the flag shows once the condition is met.
        /// </summary>
        public bool IsNew
        {
            get
            {
                if ((TeldatiaModuleManager.dataModule.tutorialService.progress < TutorialManager.Inst.homepageEquipSystemCondition.progress) || (TeldatiaModuleManager.dataModule.playerService.Level < TutorialManager.Inst.homepageEquipSystemCondition.level))
                {
                    return false;
                }
                return this.isNew;
            }
            set => 
                this.isNew = value;
        }
    }
}
