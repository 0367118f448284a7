/*
 * Represents one scrolling announcement sent by the server: its type, display timing and an
 * encoded message. IsShowTime and SpecificTime answer when it should appear; SpecificTime turns
 * hour:minute strings into DateTime values for today and caches them for the current day.
 * contentCompile decodes the message, a comma-separated list whose first entry selects a template
 * from the MarqueeContextData table and whose other entries are typed parameters resolved through
 * the bag, partner and vip services. Most decoding failures are reported as the string "-1"
 * instead of an exception.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Data;
using Newtonsoft.Json;

namespace Packet
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Marquee")]
    public class Marquee : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both lists are created here because _specificTimes is readonly and specificTimes has
        /// only a getter; SpecificTime also relies on specificTimeList being non-null.
        /// </summary>
        public Marquee()
        {
            this._specificTimes = new global::System.Collections.Generic.List<string>();
            this.specificTimeList = new List<DateTime>();
        }

		private int _sid;
		private Marquee.MarqueeType _type;
		private string _message;
		private bool _isTimeLimit;
		private long _startTime;
		private long _endTime;
		private bool _isSpecificTime;
		private int _inervalTime;
		private int _repeat;

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

        /// <summary>
        /// Resolved from TeldatiaModuleManager on first use and then kept for later reads.
        /// </summary>
        ITimeModule timeModule_;
        private ITimeModule timeModule
        {
            get
            {
                if (this.timeModule_ == null)
                {
                    this.timeModule_ = TeldatiaModuleManager.timeModule;
                }
                return this.timeModule_;
            }
        }

        private DateTime starTime_;
        private DateTime endTime_;
        public DateTime StartTime
        {
            get
            {
                return this.starTime_;
            }
        }
        public DateTime EndTime
        {
            get
            {
                return this.endTime_;
            }
        }
        /// <summary>
        /// False whenever isTimeLimit is off; otherwise true only strictly between StartTime and
        /// EndTime, so both boundary instants count as outside.
        /// </summary>
        public bool IsShowTime()
        {
            if (!isTimeLimit)
            {
                return false;
            }
            var currentTime = this.timeModule.Now;            
            if(StartTime < currentTime && currentTime < EndTime)
            {
                return true;
            }
            return false;
        }

        private int Today;//今天几号
		/// <summary>
		/// Cached DateTimes built from specificTimes for the current day; SpecificTime clears it
		/// when Today, which holds a day-of-year number, differs from the current day.
		/// </summary>
		private List<DateTime> specificTimeList;
        /// <summary>
        /// When isSpecificTime is off, returns whatever specificTimeList already holds, which stays
        /// empty unless it was filled earlier. Otherwise the list is rebuilt at most once per day,
        /// one entry per string: "20:30" read on a given day gives that day at 20:30:00.
        /// </summary>
        public DateTime[] SpecificTime
        {
            get
            {
                if (!isSpecificTime)
                    return specificTimeList.ToArray();
                DateTime dateTime = this.timeModule.Now;
                if (this.Today != dateTime.DayOfYear)
                {
                    this.Today = dateTime.DayOfYear;
                    this.specificTimeList.Clear();
                }
                // A non-empty list means today's values were already built; an empty specificTimes
                // leaves it empty, so the loop below runs again on each read.
                if (this.specificTimeList.Count > 0)
                    return specificTimeList.ToArray();
                foreach (var time in this.specificTimes)
                {
                    // Each entry must contain a colon. Without one, timeParts[1] throws an
                    // IndexOutOfRangeException.
                    string[] timeParts = time.Split(':');
                    this.specificTimeList.Add(new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, timeParts[0].ToInt(), timeParts[1].ToInt(), 0));
                }
                return specificTimeList.ToArray();
            }
        }

        /// <summary>
        /// A null message gives null; any other message goes through MarqueeContentCompile, whose
        /// failure value is "-1".
        /// </summary>
        public string contentCompile()
        {
            if(this.message == null)
            {
                return null;
            }

            return MarqueeContentCompile(this.message);
        }
        
        /// <summary>
        /// Template table, loaded from source data on first use and loaded again whenever it is
        /// empty; entries are matched by their key.
        /// </summary>
        public List<MarqueeContextData> marqueeContextList;
        /// <summary>
        /// The first comma-separated entry is a template key or "-1", and each later entry is
        /// kind_value. Example: "12,value_100,itemName_5" fills template 12 with "100" and the name
        /// of item 5; "-1,value_a,value_b" uses no template and gives "ab".
        /// </summary>
        private string MarqueeContentCompile(string content)
        {
            if(this.marqueeContextList == null || this.marqueeContextList.Count == 0)
            {
                this.marqueeContextList = TeldatiaModuleManager.dataModule.LoadSourceData<MarqueeContextData>().ToList() ;
            }
            if (marqueeContextList.Count == 0){
                return "-1";
            }
            // Split always returns at least one element, so this test always passes and a single
            // entry goes to the key-only branch.
            string[] contentArray = content.Split(',');
            if (contentArray.Length > 0)
            {
                if(contentArray.Length > 1)
                {
                    string firstProtocalString = contentArray[0];
                    // Keeps every entry whose text differs from the first; the remaining entries
                    // are the parameters, and strings gets one result per remaining entry.
                    contentArray = contentArray.Where(x => x != contentArray[0]).ToArray();//第一个参数不用管
                    string[] strings = new string[contentArray.Length];
                    for (int i = 0; i < contentArray.Length; i++)
                    {
                        // Each parameter must split on '_' into exactly two parts; any other
                        // count, such as "value_a_b" or "100", aborts the whole message with "-1".
                        string[] strs = contentArray[i].Split('_');
                        if (strs.Length == 2)
                        {
                            switch (strs[0])
                            {
                                case "value":
                                    strings[i] = strs[1];
                                    break;
                                case "itemName":
                                    // TryParse leaves 0 when the text is not a number, so a
                                    // non-numeric id is looked up as 0.
                                    long itemId;long.TryParse(strs[1], out itemId);
                                    string itemName = TeldatiaModuleManager.dataModule.bagService.GetItemDataById(itemId).name;
                                    strings[i] = itemName;
                                    break;
                                case "partnerName":
                                    long partnerId; long.TryParse(strs[1], out partnerId);
                                    string partnerName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerDataByID(partnerId).name;
                                    strings[i] = partnerName;
                                    break;
                                case "vipName":
                                    long vipLevel; long.TryParse(strs[1], out vipLevel);
                                    string vipName = TeldatiaModuleManager.dataModule.vipService.GetVipDataByLevel(vipLevel).vipName;
                                    strings[i] = vipName;
                                    break;
                                case "abilityType":
                                    long abilityType; long.TryParse(strs[1], out abilityType);
                                    string abilityName = TeldatiaModuleManager.dataModule.partnerService.GetPartnerAbilityTypeName((int)abilityType);
                                    strings[i] = abilityName;
                                    break;
                                // Unknown kinds do not abort; they put "-1" into that parameter's
                                // slot.
                                default:
                                    strings[i] = "-1";
                                    break;
                            }
                        }
                        else
                        {
                            return "-1";
                        }
                    }
                    if (firstProtocalString != "-1")
                    {
                        int firstContentKey = -1;
                        // A key that fails to parse becomes 0 and is matched against table key 0.
                        int.TryParse(firstProtocalString, out firstContentKey);
                        var marqueeContextStr = this.marqueeContextList.FirstOrDefault(x => x.key == firstContentKey);
                        if (marqueeContextStr == null)
                        {
                            return "-1";
                        }
                        // The template's {n} placeholders take parameters by position; a
                        // placeholder index at or beyond the parameter count makes string.Format
                        // throw FormatException.
                        var desString = marqueeContextStr.value;
                        // Example: template "{0} got {1}" with ["Ann","Sword"] gives "Ann got
                        // Sword".
                        return string.Format(desString, strings);
                    }
                    else
                    {
                        // With key "-1" the parameters are joined in order with no separator.
                        StringBuilder sb = new StringBuilder();
                        for (int j = 0; j < strings.Length; j++)
                        {
                            sb.Append(strings[j]);
                        }
                        return sb.ToString();
                    }
                }
                else
                {
                    // A lone key returns the template text unformatted; a lone "-1" skips this
                    // block and reaches the final "-1".
                    if (contentArray[0] != "-1")
                    {
                        int firstContentKey = -1;
                        int.TryParse(contentArray[0], out firstContentKey);
                        var marqueeContextStr = this.marqueeContextList.FirstOrDefault(x => x.key == firstContentKey);
                        if (marqueeContextStr == null)
                        {
                            return "-1";
                        }
                        return marqueeContextStr.value;//原字符返回
                    }
                }
            }
            return "-1";
        }

		/// <summary>
		/// Members marked IsRequired = false carry a DefaultValue, which protobuf-net uses as the
		/// value to omit on write and assume when the field is absent on read.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(default(int))]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int sid
		{
			get { return _sid; }
			set { _sid = value; }
		}

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Packet.Marquee.MarqueeType type
        {
            get { return _type; }
            set { _type = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"isTimeLimit", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isTimeLimit
		{
			get { return _isTimeLimit; }
			set { _isTimeLimit = value; }
		}

		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"startTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long startTime
		{
			get { return _startTime; }
			set { _startTime = value; }
		}

		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}

		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"isSpecificTime", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(bool))]
		public bool isSpecificTime
		{
			get { return _isSpecificTime; }
			set { _isSpecificTime = value; }
		}

		/// <summary>
		/// Strings in hour:minute form; SpecificTime reads the part before the first colon as hour
		/// and the part after it as minute.
		/// </summary>
		private readonly global::System.Collections.Generic.List<string> _specificTimes;
		[global::ProtoBuf.ProtoMember(8, Name = @"specificTimes", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<string> specificTimes
		{
			get { return _specificTimes; }
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"inervalTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int inervalTime
		{
			get { return _inervalTime; }
			set { _inervalTime = value; }
		}

        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"repeat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int repeat
        {
            get { return _repeat; }
            set { _repeat = value; }
        }

        /// <summary>
        /// Numbers 0 to 2 are the values sent on the wire, so changing one changes how existing
        /// messages decode.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"MarqueeType")]
        public enum MarqueeType
        {
            [global::ProtoBuf.ProtoEnum(Name = @"IMMEDIATE_BACKEND", Value = 0)]
            IMMEDIATE_BACKEND = 0,

            [global::ProtoBuf.ProtoEnum(Name = @"IMMEDIATE_SERVER", Value = 1)]
            IMMEDIATE_SERVER = 1,

            [global::ProtoBuf.ProtoEnum(Name = @"DEFAULT", Value = 2)]
            DEFAULT = 2
        }
    }

}
