using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using System.Web.UI;

using C1.Web.C1Command.Design;

namespace C1.Web.C1Command
{
	///<summary>
	/// Script definition, associates event name to script code.
	///</summary>
	public class ScriptDef : ICloneable
	{
		private string _event = string.Empty;
		private string _code = string.Empty;

		///<summary>
		/// Ctor
		///</summary>
		public ScriptDef() 
		{
		}
		///<summary>
		/// Ctor with event and code values provided
		///</summary>
		public ScriptDef(string eventName, string code) : this()
		{
			EventName = eventName;
			ScriptCode = code;
		}
		///<summary>
		/// The name of script callback event or event handler.
		///</summary>
		[PersistenceMode(PersistenceMode.Attribute),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor(typeof(EventNameEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public string EventName
		{
			get { return _event; }
			// A null value throws here; the stored name is always trimmed.
			set { _event = value.Trim(); }
		}
		///<summary>
		/// Script code for this event.
		///</summary>
		[PersistenceMode(PersistenceMode.Attribute),DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ScriptCode
		{
			get { return _code; }
			set { _code = value; }
		}
		///<summary>
		/// Returns the Event Code for this definition.
		///</summary>
		public override string ToString()
		{
			// Blank names show as "<unspecified>" in lists.
			return (!WebControlHelper.IsNullOrBlank(EventName)) ? EventName : "<unspecified>";
		}
		///<summary>
		/// Clone this defintion object.
		///</summary>
		public object Clone()
		{
			return new ScriptDef(EventName,ScriptCode);
		}
	}

	///<summary>
	/// Collection of Script definitions.
	///</summary>
	[TypeConverter(typeof(ScriptCollectionConverter))]
	public class ScriptDefCollection : CollectionBase
	{
		///<summary>
		/// Accessor for a definition by its ordinal position.
		///</summary>
		public ScriptDef this[int index]
		{
			get 
			{
				return (ScriptDef)base.InnerList[index]; 
			}
			set { base.InnerList[index] = value; }
		}
		///<summary>
		/// Accessor for a definition by its event name.
		///</summary>
		public string this[string eventName]
		{
			get 
			{
				int index = Find(eventName);
				// A missing name reads as an empty string, not null.
				return index != -1 ? this[index].ScriptCode : string.Empty;
			}
			set 
			{ 
				int index = Find(eventName);
				if (index != -1)
					this[index].ScriptCode = value;
				else
					Add(new ScriptDef(eventName,value));
			}
		}
		///<summary>
		/// Add a script to the collection.
		///</summary>
		public int Add(object value)
		{
			// Anything that is not a ScriptDef, null included, is rejected.
			if (!(value is ScriptDef))
				throw new NullReferenceException();
			return this.List.Add(value);
		}
		///<summary>
		/// Remove a specific named script definition.
		///</summary>
		public void Remove(string eventName)
		{
			int index = Find(eventName);
			if (index != -1)
				RemoveAt(index);
		}
		///<summary>
		/// Find a script definition in  the collection.
		///</summary>
		public int Find(string eventName)
		{
			for (int i=0;i<base.InnerList.Count;i++)
				if (string.Compare(this[i].EventName,eventName,true) == 0)
					return i;
			return -1;
		}
		///<summary>
		/// Copies all contents from another collection.
		///</summary>
		public void AssignFrom(ScriptDefCollection other)
		{
			// The source entries are cloned so the two collections share no ScriptDef objects.
			this.List.Clear();
			if (other != null)
				foreach(ScriptDef def in other)
					if (def != null)
						Add(def.Clone());
		}

		///<summary>
		/// Updates a case-sensitive event list with the script defined.
		///</summary>
		public void AppendToDictionary(StringDictionary events)
		{
			foreach (ScriptDef def in this)
				if (def != null && def.EventName != null && def.EventName.Trim().Length > 0
					&& def.ScriptCode != null && def.ScriptCode.Trim().Length > 0)
				{
					string code = events[def.EventName];
					// Code for an event that already has some is joined with ';', e.g. "a()" plus
					// "b()" gives "a();b()".
					if (code == null)
						code = string.Empty;
					else
						if (!code.TrimEnd().EndsWith(";"))
							code += ";";

					code += def.ScriptCode;

					// update the event interface to export the quote
					code = code.Replace("\"","&#34;");

					// Update the dictionary
					events[def.EventName] = code;
				}
		}
		///<summary>
		/// Converts a string to an object, used during streaming deserialization.
		///</summary>
		public static ScriptDefCollection Parse(string fromString, CultureInfo cInfo)
		{
			return ScriptCollectionConverter.FromString(fromString);
		}
		///<summary>
		/// Converter implementation for ScriptDefCollection class.
		/// Supports converstion to/from String for streaming serialization of this type.
		///</summary>
		public class ScriptCollectionConverter : TypeConverter
		{
			///<summary>Convert to a String type.</summary>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string) && value is ScriptDefCollection)
					return ToString((ScriptDefCollection)value);
				else
					return base.ConvertTo(context,culture,value,destinationType);
			}
			///<summary>Convert from a String type.</summary>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
					return true;
				else
					return base.CanConvertFrom(context, sourceType);
			}

			///<summary>Convert from a String type.</summary>
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value is string)
					return FromString((string)value);
				else
					return base.ConvertFrom(context,culture,value);
			}

			/// <summary>
			/// Puts a backslash before ':', ';' and '\', e.g. "a;b" becomes "a\;b", so these
			/// characters survive a round trip through FromString.
			/// </summary>
			private static string EscapeReserved(string val)
			{
				if (val == null)
					return string.Empty;
				StringBuilder buff = new StringBuilder(val.Length + 16);
				foreach (char c in val)
				{
					switch (c)
					{
						case ':' :
						case ';' :
						case '\\' :
							buff.Append('\\'); break;
					}
					buff.Append(c);
				}
				return buff.ToString();
			}

			///<summary> Convert a collection to a string format.</summary>
			public static string ToString(ScriptDefCollection scripts)
			{
				if (scripts == null || scripts.Count == 0)
					return string.Empty;

				StringBuilder buff = new StringBuilder();
				foreach (ScriptDef item in scripts)
					buff.AppendFormat("{0}:{1};",EscapeReserved(item.EventName),EscapeReserved(item.ScriptCode));
				return buff.ToString();
			}
			///<summary> Convert a string to a collection format.</summary>
			public static ScriptDefCollection FromString(string str)
			{
				StringCollection col = new StringCollection();
				StringBuilder buff = new StringBuilder();
				for(int i=0; i<str.Length; i++)
				{
					char c = str[i];
				
					switch (c)
					{
						case ':' :
						case ';' :
							col.Add(buff.ToString());
							buff.Length = 0;
							break;
						case '\\' :
							// A backslash takes the next character literally, whatever it is, so
							// an escaped ':' or ';' stays inside the current token.
							buff.Append(str[++i]);
							break;
						default :
							buff.Append(c);
							break;
					}
				}
				// A final token without a closing ';' is still kept, so "a:b" parses the same as
				// "a:b;".
				if (buff.Length > 0)
					col.Add(buff.ToString());

				ScriptDefCollection scripts = new ScriptDefCollection();
				// Tokens pair up as event name then code; an odd trailing token with no partner is
				// dropped.
				for (int i=0; i<col.Count-1; i+=2)
					scripts.Add(new ScriptDef(col[i],col[i+1]));

				return scripts;
			}
		}
	}

}
