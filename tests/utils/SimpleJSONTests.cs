/*
 * Checks SimpleJSON. It covers reading parsed values with conversions, what a missing key reads
 * as, and compact output that parses back to the same text. It also checks that malformed text
 * throws FormatException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using utils.SimpleJSON;
using Xunit;

namespace Game.Tests.utils
{
    public class SimpleJSONTests
    {
        [Fact]
        public void ParsesAndReadsWithConversions()
        {
            var node = JSON.Parse("{\"id\": 7, \"rate\": 1.5e1, \"name\": \"Jack \\\"Sparrow\\\"\\n\\u0041\", \"ok\": true, \"list\": [1, \"two\", null, {\"x\": -3}]}");

            Assert.Equal(JSONNodeType.Object, node.Tag);
            Assert.Equal(7, node["id"].AsInt);
            Assert.Equal(15.0, node["rate"].AsDouble);
            Assert.Equal("Jack \"Sparrow\"\nA", node["name"].Value);
            Assert.True(node["ok"].AsBool);
            // Nodes convert to int, string and bool implicitly, the same as AsInt, Value and
            // AsBool.
            int id = node["id"];
            string name = node["name"];
            bool ok = node["ok"];
            Assert.Equal(7, id);
            Assert.StartsWith("Jack", name);
            Assert.True(ok);
            Assert.True(node["name"] == "Jack \"Sparrow\"\nA");
            Assert.Equal(4, node["list"].AsArray.Count);
            Assert.Equal(new[] { "1", "two" }, node["list"].AsArray.Children.Take(2).Select(c => c.Value));
            // A JSON null element compares equal to C# null.
            Assert.True(node["list"].AsArray[2] == null);
            Assert.Equal(-3, node["list"].AsArray[3]["x"].AsInt);
            // Keys come back in the order they were written.
            Assert.Equal(new[] { "id", "rate", "name", "ok", "list" }, ((JSONObject)node).Select(kv => kv.Key));
            foreach (var child in node["list"].AsArray)
            {
                Assert.IsAssignableFrom<JSONNode>(child);
            }
        }

        [Fact]
        public void MissingKeysReadAsNullZeroFalseAndEmpty()
        {
            var node = JSON.Parse("{\"a\": {\"b\": 1}, \"s\": \"text\"}");
            // A missing key gives a node that equals null yet can still be indexed and converted.
            var missing = node["nope"];

            Assert.True(missing == null);
            Assert.False(missing != null);
            Assert.True(node["a"] != null);
            Assert.Equal(0, missing.AsInt);
            Assert.Equal(0.0, missing.AsDouble);
            Assert.False(missing.AsBool);
            Assert.Equal("", missing.Value);
            Assert.Empty(missing.AsArray);
            Assert.True(missing["deeper"]["deepest"] == null);
            // Text that is not a number reads as 0, and an object read as an array is empty.
            Assert.Equal(0, node["s"].AsInt);
            Assert.Empty(node["a"].AsArray);
            // A missing node is not equal to the empty string.
            Assert.False(missing == "");
        }

        [Fact]
        public void WritesCompactTextThatParsesBack()
        {
            var obj = new JSONObject { { "result", 3 }, { "name", "a\"b\\c\t" }, { "flag", false } };
            obj["list"] = new JSONArray { 1, "x", true };
            obj["none"] = new JSONNull();
            // Setting an existing key replaces its value in place, so result stays first with 4.
            obj["result"] = 4;

            string text = obj.ToString();
            Assert.Equal("{\"result\":4,\"name\":\"a\\\"b\\\\c\\t\",\"flag\":false,\"list\":[1,\"x\",true],\"none\":null}", text);
            var back = JSON.Parse(text);
            Assert.Equal(text, back.ToString());
            Assert.Equal("a\"b\\c\t", back["name"].Value);
            // A number is written back as its text, 0.25.
            Assert.Equal("0.25", JSON.Parse("0.25").ToString());
        }

        /// <summary>
        /// Each input breaks one rule: empty text, an unclosed object, a missing colon, a trailing
        /// comma, an unquoted key, an open string, trailing data, and a cut-off literal.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("{\"a\": 1")]
        [InlineData("{\"a\" 1}")]
        [InlineData("[1, 2,]")]
        [InlineData("{a: 1}")]
        [InlineData("\"open")]
        [InlineData("[1] 2")]
        [InlineData("tru")]
        public void MalformedTextThrows(string text)
        {
            Assert.Throws<FormatException>(() => JSON.Parse(text));
        }
    }
}
