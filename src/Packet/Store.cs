/*
 * Represents one shop as a protobuf message and turns its raw fields into availability and UI
 * text. openTime and closeTime are converted to local time through
 * TeldatiaModuleManager.timeModule; both negative marks a store with no time limit, both
 * non-negative a timed one, and a mix of the two locks it. IsLock applies the time rules first and
 * then a per-type rule keyed on the StoreType value in type, and GetLockText follows the same
 * order to pick its message. Unknown type values throw NotSupportedException in both.
 */
using System;
using ProtoBuf;

namespace Packet
{
    [Serializable]
    [ProtoContract(Name = "Store")]
    public class Store : IExtensible
    {
        private const int REFRESH_STATE_NO = 0;
        /// <summary>
        /// refreshState value that marks a refreshable store; any other value reads as not
        /// refreshable.
        /// </summary>
        private const int REFRESH_STATE_YES = 1;

        private long _id;
        private int _type;
        private long _mainMoney;
        private int _refreshState;
        private long _openTime;
        private long _closeTime;
        /// <summary>
        /// Storage for protobuf fields the contract does not map, handed out through IExtensible.
        /// </summary>
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Converted on every read; the raw openTime field is left unchanged.
        /// </summary>
        public DateTime OpenTime
        {
            get { return TeldatiaModuleManager.timeModule.ConvertToLocalTime(openTime); }
        }

        public DateTime CloseTime
        {
            get { return TeldatiaModuleManager.timeModule.ConvertToLocalTime(closeTime); }
        }

        public bool IsTravelStore()
        {
            // Tutorial stores count as travel stores too, matching IsLock, which gives both the
            // same rule.
            return type.Equals((int)StoreType.Travel) || type.Equals((int)StoreType.Tutorial);
        }

        public bool IsEternalStore()
        {
            // Both times negative means no time limit; one negative and one not matches neither
            // this nor IsTimeStore.
            return openTime < 0L && closeTime < 0L;
        }

        public bool IsTimeStore()
        {
            return openTime >= 0L && closeTime >= 0L;
        }

        public bool IsOpeningHours()
        {
            if (IsEternalStore())
                return true;

            // The window is half-open: true from OpenTime inclusive up to but not including
            // CloseTime, compared on ticks of the local times.
            return TeldatiaModuleManager.timeModule.Now.Ticks >= OpenTime.Ticks
                   && TeldatiaModuleManager.timeModule.Now.Ticks < CloseTime.Ticks;
        }

        public string GetEndTimeText()
        {
            // Duration makes the span positive, so a store already past CloseTime shows the
            // elapsed time instead of a negative count.
            TimeSpan remain = CloseTime.Subtract(TeldatiaModuleManager.timeModule.Now).Duration();
            if (remain.Days > 0)
            {
                // More than 7 days left shows a fixed text instead of a countdown; 1 to 7 days
                // show days and hours, e.g. 3 and 5.
                if (remain.Days > 7)
                    return TeldatiaModuleManager.dataModule.GetGameText("STORE_TEXT_TUTORIAL", new object[0]);

                return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_DAY_FORMAT", new object[] { remain.Days, remain.Hours }), new object[0]);
            }

            // Under a day shows zero-padded hours, minutes and seconds, e.g. a span of 2:05:09
            // passes "02", "05" and "09".
            return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_HOUR_FORMAT", new object[]
            {
                remain.Hours.ToString().PadLeft(2, '0'),
                remain.Minutes.ToString().PadLeft(2, '0'),
                remain.Seconds.ToString().PadLeft(2, '0')
            }), new object[0]);
        }

        /// <summary>
        /// true means locked. Mixed open and close settings or a time outside opening hours lock
        /// every type; after that each type applies its own rule.
        /// </summary>
        public bool IsLock()
        {
            if (!IsEternalStore() && !IsTimeStore())
                return true;

            if (!IsOpeningHours())
                return true;

            switch (type)
            {
                case (int)StoreType.Active:
                    return false;
                case (int)StoreType.Vip:
                    // Any VIP level of 1 or more unlocks the VIP store.
                    return TeldatiaModuleManager.dataModule.playerService.vipLevel < 1;
                case (int)StoreType.Travel:
                    // Travel and Tutorial share a rule: the businessman system must be Ready and
                    // the store service must report the travel store open.
                    return TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.BUSINESSMAN) != SystemIdService.SystemOpenState.Ready
                           || !TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
                case (int)StoreType.Arena:
                {
                    DataModule dataModule = TeldatiaModuleManager.dataModule;
                    bool isOpen = dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.PVP) == SystemIdService.SystemOpenState.Ready;
                    return !isOpen;
                }
                case (int)StoreType.TrialTower:
                {
                    DataModule dataModule = TeldatiaModuleManager.dataModule;
                    bool isOpen = dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.TRIAL_TOWER) == SystemIdService.SystemOpenState.Ready;
                    return !isOpen;
                }
                case (int)StoreType.Guild:
                {
                    bool isJoined = TeldatiaModuleManager.dataModule.leagueService.IsAlreadyJoin();
                    // The guild store needs both the league system Ready and the player already in
                    // a league.
                    return TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.LEAGUE) != SystemIdService.SystemOpenState.Ready
                           || !isJoined;
                }
                case (int)StoreType.Tutorial:
                    return TeldatiaModuleManager.dataModule.systemIdService.GetSystemOpenState(SystemIdEnum.BUSINESSMAN) != SystemIdService.SystemOpenState.Ready
                           || !TeldatiaModuleManager.dataModule.storeService.IsTravelStoreOpen();
                default:
                    throw new NotSupportedException("未知的商店類型：" + type);
            }
        }

        /// <summary>
        /// Returns empty when unlocked; otherwise walks the checks in IsLock's order, so the text
        /// names the first reason found.
        /// </summary>
        public string GetLockText()
        {
            if (!IsLock())
                return string.Empty;

            if (!IsEternalStore() && !IsTimeStore())
                return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_OPEN_HOUR", new object[0]), new object[0]);

            if (!IsOpeningHours())
                return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_OPEN_HOUR", new object[0]), new object[0]);

            switch (type)
            {
                case (int)StoreType.Active:
                    return string.Empty;
                case (int)StoreType.Vip:
                    return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_VIP_ENOUGH", new object[0]), new object[0]);
                case (int)StoreType.Travel:
                case (int)StoreType.Tutorial:
                    return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_OPEN_TRAVEL", new object[0]), new object[0]);
                case (int)StoreType.Arena:
                    return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_OPEN_PVP", new object[0]), new object[0]);
                case (int)StoreType.TrialTower:
                    return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_OPEN_TRIAL_TOWER", new object[0]), new object[0]);
                case (int)StoreType.Guild:
                {
                    // With the league system open, the lock means no membership, so the non-member
                    // text is used; otherwise the guild-not-open text.
                    bool isLeagueOpen = TeldatiaModuleManager.dataModule.homepageService.IsSystemOpen(SystemIdEnum.LEAGUE);
                    if (isLeagueOpen)
                        return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_GUILD_MEMBER", new object[0]), new object[0]);

                    return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_LOCK_MESSAGE_NON_OPEN_GUILD", new object[0]), new object[0]);
                }
                default:
                    throw new NotSupportedException("未知的商店類型：" + type);
            }
        }

        public bool IsRefreshStore()
        {
            return refreshState.Equals(REFRESH_STATE_YES);
        }

        /// <summary>
        /// Same layout as GetEndTimeText but without its 7-day cutoff, and the span is used as
        /// given rather than through Duration.
        /// </summary>
        public string GetRefreshTimeText(TimeSpan refreshTime)
        {
            if (refreshTime.Days > 0)
                return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_DAY_FORMAT", new object[] { refreshTime.Days, refreshTime.Hours }), new object[0]);

            return string.Format(TeldatiaModuleManager.dataModule.GetGameText("STORE_HOUR_FORMAT", new object[]
            {
                refreshTime.Hours.ToString().PadLeft(2, '0'),
                refreshTime.Minutes.ToString().PadLeft(2, '0'),
                refreshTime.Seconds.ToString().PadLeft(2, '0')
            }), new object[0]);
        }

        [ProtoMember(1, IsRequired = true, Name = "id", DataFormat = DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = "type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = "mainMoney", DataFormat = DataFormat.TwosComplement)]
        public long mainMoney
        {
            get { return _mainMoney; }
            set { _mainMoney = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = "refreshState", DataFormat = DataFormat.TwosComplement)]
        public int refreshState
        {
            get { return _refreshState; }
            set { _refreshState = value; }
        }

        /// <summary>
        /// Raw time passed to ConvertToLocalTime; its sign takes part in the eternal and timed
        /// store tests.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = "openTime", DataFormat = DataFormat.TwosComplement)]
        public long openTime
        {
            get { return _openTime; }
            set { _openTime = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = "closeTime", DataFormat = DataFormat.TwosComplement)]
        public long closeTime
        {
            get { return _closeTime; }
            set { _closeTime = value; }
        }

        /// <summary>
        /// Values stored in type and switched on by IsLock and GetLockText; a new member needs a
        /// case in both or they throw.
        /// </summary>
        public enum StoreType
        {
            Active = 0,
            Vip = 1,
            Travel = 2,
            Arena = 3,
            TrialTower = 4,
            Guild = 5,
            Tutorial = 6,
        }

        /// <summary>
        /// The store a Store entry belongs to; its int type field carries one of these values.
        /// </summary>
        [ProtoBuf.ProtoContract(Name = @"Type")]
        public enum Type
        {
            [ProtoBuf.ProtoEnum(Name = @"ChallengeArena", Value = 0)]
            ChallengeArena = 0,
            [ProtoBuf.ProtoEnum(Name = @"ChallengeTower", Value = 1)]
            ChallengeTower = 1,
            [ProtoBuf.ProtoEnum(Name = @"Guild", Value = 2)]
            Guild = 2,
            [ProtoBuf.ProtoEnum(Name = @"Dimension", Value = 3)]
            Dimension = 3,
            [ProtoBuf.ProtoEnum(Name = @"Adventureteam", Value = 4)]
            Adventureteam = 4,
            [ProtoBuf.ProtoEnum(Name = @"WaveInvasion", Value = 5)]
            WaveInvasion = 5
        }
    }
}
