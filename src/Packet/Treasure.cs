/*
 * Holds one owned treasure decoded from protobuf, with id, treasureId, starRank, exp and a list of
 * ability details, and adds lookups that join it to static tables loaded through
 * TeldatiaModuleManager.dataModule. detail resolves treasureId against the TreasureData table and
 * caches the row, while itemData resolves id against ItemData.value on every call. IsNew gates a
 * stored flag behind tutorial progress and player level. detail and itemData carry JsonIgnore and
 * have no ProtoMember, so neither serializer writes them.
 */
using System;
using System.Linq;
using ProtoBuf;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Packet
{
	[global::System.Serializable]
	[global::ProtoBuf.ProtoContract(Name="Treasure")]
	public class Treasure : IExtensible
	{
		/// <summary>
		/// The get-only treasureAbilities list must exist before decoding, because protobuf-net
		/// adds entries to it rather than assigning it.
		/// </summary>
		public Treasure()
		{
			this._treasureAbilities = new List<TreasureAbilityDetail>();
		}

		[JsonIgnore]
		public TreasureData detail
		{
			get
			{
				// Reloads when nothing is cached or when treasureId has changed since the last
				// lookup; if no row matches, _detail stays null and every access repeats the full
				// table scan.
				if (this._detail == null || this._detail.id != this.treasureId)
				{
					TreasureData[] treasureTable = TeldatiaModuleManager.dataModule.LoadSourceData<TreasureData>();
					this._detail = Enumerable.FirstOrDefault<TreasureData>(treasureTable, (TreasureData x) => x.id == this.treasureId);
				}
				return this._detail;
			}
		}

		[JsonIgnore]
		public ItemData itemData
		{
			get
			{
				ItemData[] itemTable = TeldatiaModuleManager.dataModule.LoadSourceData<ItemData>();
				// Matches ItemData.value against id, not treasureId, and nothing is cached, so
				// each access scans the whole table.
				ItemData itemData = Enumerable.FirstOrDefault<ItemData>(itemTable, (ItemData x) => x.value == this.id);
				if (itemData != null)
				{
					return itemData;
				}
				return null;
			}
		}

		public bool IsNew
		{
			get
			{
				// True only when tutorial progress and player level both reach
				// treasureSystemCondition and the stored flag is set; the setter writes only the
				// flag, so reading back right after setting true can still give false.
				return TeldatiaModuleManager.dataModule.tutorialService.progress >= TutorialManager.Inst.treasureSystemCondition.progress && TeldatiaModuleManager.dataModule.playerService.Level >= TutorialManager.Inst.treasureSystemCondition.level && this.isNew;
			}
			set
			{
				this.isNew = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="treasureId", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public long treasureId
		{
			get
			{
				return this._treasureId;
			}
			set
			{
				this._treasureId = value;
			}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired=true, Name="starRank", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int starRank
		{
			get
			{
				return this._starRank;
			}
			set
			{
				this._starRank = value;
			}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired=true, Name="exp", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
		public int exp
		{
			get
			{
				return this._exp;
			}
			set
			{
				this._exp = value;
			}
		}

		[global::ProtoBuf.ProtoMember(5, Name="treasureAbilities", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<TreasureAbilityDetail> treasureAbilities
		{
			get
			{
				return this._treasureAbilities;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Cache behind detail; it has no ProtoMember, so protobuf-net never writes it.
		/// </summary>
		private TreasureData _detail;

		/// <summary>
		/// Backing flag for IsNew; it has no ProtoMember, so it is not sent over protobuf.
		/// </summary>
		private bool isNew;

		private int _id;

		private long _treasureId;

		private int _starRank;

		private int _exp;

		private readonly List<TreasureAbilityDetail> _treasureAbilities;

		private global::ProtoBuf.IExtension extensionObject;
	}
}
