/*
 * Protobuf-net record of one rob diary entry with six required fields, plus helpers that turn the
 * entry into display text. GetMessage uses the private RobType checks on diaryType to pick a
 * format string. It fills in a money name from GetMoneyName, which looks up an item name in the
 * bag service according to mineType. GetTimeString converts the stored time through the time
 * module and formats it. Every helper reads global state from TeldatiaModuleManager's data and
 * time modules, so those modules must be set up first.
 */
namespace Packet
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Diary")]
    public class Diary : IExtensible
    {
        private int _diaryType;
        private int _mineType;
        private int _mineSerial;
        private string _playerName;
        private int _amount;
        private long _time;
        private IExtension extensionObject;

        public Diary()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired=true, Name="diaryType", DataFormat=DataFormat.TwosComplement)]
        public int diaryType
        {
            get
            {
                return this._diaryType;
            }
            set
            {
                this._diaryType = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="mineType", DataFormat=DataFormat.TwosComplement)]
        public int mineType
        {
            get
            {
                return this._mineType;
            }
            set
            {
                this._mineType = value;
            }
        }

        [ProtoMember(3, IsRequired=true, Name="mineSerial", DataFormat=DataFormat.TwosComplement)]
        public int mineSerial
        {
            get
            {
                return this._mineSerial;
            }
            set
            {
                this._mineSerial = value;
            }
        }

        /// <summary>
        /// GetMessage places playerName into both message forms; DataFormat.Default writes it as
        /// length-prefixed UTF-8.
        /// </summary>
        [ProtoMember(4, IsRequired=true, Name="playerName", DataFormat=DataFormat.Default)]
        public string playerName
        {
            get
            {
                return this._playerName;
            }
            set
            {
                this._playerName = value;
            }
        }

        [ProtoMember(5, IsRequired=true, Name="amount", DataFormat=DataFormat.TwosComplement)]
        public int amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }

        /// <summary>
        /// GetTimeString passes this value unchanged to the time module's ConvertToLocalTime.
        /// </summary>
        [ProtoMember(6, IsRequired=true, Name="time", DataFormat=DataFormat.TwosComplement)]
        public long time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
            }
        }

        /// <summary>
        /// True only when diaryType is 1, because the enum members take the implicit values 0 and 1
        /// in declaration order and Rob is second.
        /// </summary>
        private bool IsRobType()
        {
            return (diaryType == (int)RobType.Rob);
        }

        /// <summary>
        /// True only for diaryType 0, the value of the first enum member, Robbed.
        /// </summary>
        private bool IsRobbedType()
        {
            return (diaryType == (int)RobType.Robbed);
        }

        /// <summary>
        /// Pit type 6 names the money item and pit type 7 the shop coin; any other type gives an
        /// empty name.
        /// </summary>
        private string GetMoneyName()
        {
            IBagService service = TeldatiaModuleManager.dataModule.bagService;
            string moneyName = string.Empty;
            if (mineType == (int)AngelEyeService.AngelEyeGridType.Mine_Money)
            {
                // Both branches read name straight from GetItemDataById, so the bag service must
                // hold data for these item ids.
                return service.GetItemDataById(Constants.ItemId.MONEY).name;
            }
            if (mineType == (int)AngelEyeService.AngelEyeGridType.Mine_ShopCoin)
            {
                return service.GetItemDataById(Constants.ItemId.SHOP_COIN).name;
            }
            return moneyName;
        }

        /// <summary>
        /// Rob entries (diaryType 1) use the three-argument format and robbed entries (diaryType 0)
        /// the five-argument one; any other diaryType returns an empty string. GetMoneyName is
        /// called first in every case, even when the result ends up empty.
        /// </summary>
        public string GetMessage()
        {
            string moneyName = GetMoneyName();
            if (!IsRobType())
            {
                if (IsRobbedType())
                {
                    // moneyName fills both {0} and {4}. mineSerial is left-padded to three digits,
                    // so 7 becomes "007" and 1234 stays "1234".
                    return string.Format("您的{0}寶藏坑「{1}」被「{2}」搶奪了 「{3}」{4}。", moneyName, mineSerial.ToString().PadLeft(3, '0'), playerName, amount, moneyName);
                }
                return string.Empty;
            }
            // No mine serial appears here; the arguments are playerName, amount and moneyName, in
            // that order.
            return string.Format("您在「{0}」的寶藏坑中，搶奪了「{1}」{2}。", playerName, amount, moneyName);
        }

        /// <summary>
        /// HH gives a 24-hour clock, and every field except the year is zero-padded to two digits.
        /// </summary>
        public string GetTimeString() => 
            TeldatiaModuleManager.timeModule.ConvertToLocalTime(this.time).ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// The values are implicit (Robbed 0, Rob 1), so reordering the members changes which
        /// diaryType each check matches.
        /// </summary>
        private enum RobType
        {
            Robbed,
            Rob
        }
    }
}
