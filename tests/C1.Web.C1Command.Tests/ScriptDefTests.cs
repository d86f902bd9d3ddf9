using System.Collections.Specialized;
using System.ComponentModel;
using C1.Web.C1Command;
using Xunit;

namespace C1.Web.C1Command.Tests
{
	public class ScriptDefTests
	{
		static readonly TypeConverter Converter = TypeDescriptor.GetConverter(typeof(ScriptDefCollection));

		[Fact]
		public void ClientScriptsTextRoundTripsReservedCharacters()
		{
			ScriptDefCollection scripts = new ScriptDefCollection();
			scripts["on:x"] = "a();b(\"c:\\\\d\")";
			scripts["onclick"] = "go()";

			string text = Converter.ConvertToString(scripts);
			ScriptDefCollection back = (ScriptDefCollection)Converter.ConvertFrom(text);

			Assert.Equal(2, back.Count);
			Assert.Equal("on:x", back[0].EventName);
			Assert.Equal("a();b(\"c:\\\\d\")", back[0].ScriptCode);
			Assert.Equal("go()", back["onclick"]);
		}

		[Fact]
		public void ClientScriptsTextKeepsUnclosedLastPairAndDropsOddToken()
		{
			ScriptDefCollection open = (ScriptDefCollection)Converter.ConvertFrom("a:b");
			Assert.Equal("b", open["a"]);

			ScriptDefCollection odd = (ScriptDefCollection)Converter.ConvertFrom("a:b;c");
			Assert.Single(odd);
			Assert.Equal(-1, odd.Find("c"));
		}

		[Fact]
		public void AppendToDictionaryJoinsCodeForOneEventWithSemicolon()
		{
			StringDictionary events = new StringDictionary();
			events["onmousedown"] = "a()";
			events["onmouseover"] = "b();";
			ScriptDefCollection scripts = new ScriptDefCollection();
			scripts["onmousedown"] = "c(\"x\")";
			scripts["onmouseover"] = "d()";
			scripts["onclick"] = " ";
			scripts.AppendToDictionary(events);
			Assert.Equal("a();c(&#34;x&#34;)", events["onmousedown"]);
			Assert.Equal("b();d()", events["onmouseover"]);
			Assert.Null(events["onclick"]);
		}
	}
}
