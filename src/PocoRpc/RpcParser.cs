/*
 * Builds JSON-RPC 2.0 response text and keeps a name-to-delegate table of RPC methods.
 * FormatRawResponse and FormatResponse write UTF-8 into one reused ZString builder and return a
 * span over its buffer. FormatResult and FormatError fill dictionaries from TinyDictionaryPool and
 * pass them to PocoJson.Serialize. FormatJsonResult splices already-serialized JSON into a reused
 * StringBuilder. The hand-built paths write the id as a quoted string. Because the builders are
 * instance fields, a returned span is valid only until the next format call on the same parser.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Cysharp.Text;
using Poco;
using PocoCore;

namespace PocoRpc
{
    public class RpcParser
    {
        /// <summary>
        /// Handlers receive their parameters as a positional list and return the result object to
        /// be formatted.
        /// </summary>
        public delegate object RpcMethod(List<object> param);

        private PocoManager manager;
        private Utf8ValueStringBuilder utf8Builder;

        protected Dictionary<string, RpcMethod> rpcMethods = new Dictionary<string, RpcMethod>();

        public Newtonsoft.Json.JsonSerializerSettings JsonSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling.EscapeNonAscii
        };

        private StringBuilder stringBuilder = new StringBuilder();
        /// <summary>
        /// The hand-built formats start with this prefix, then append the id, the result and the
        /// closing brace themselves.
        /// </summary>
        private string responsePrefix = "{\"jsonrpc\":\"2.0\",\"id\":";

        public RpcParser(PocoManager pocoManager)
        {
            manager = pocoManager;
            utf8Builder = ZString.CreateUtf8StringBuilder();
        }

        public ReadOnlySpan<byte> FormatRawResponse(object id, ReadOnlySpan<byte> result)
        {
            utf8Builder.Clear();
            // For id 5 and result bytes abc, the output is
            // {"jsonrpc":"2.0","id":"5","result":"abc"}; the bytes are inserted verbatim between
            // the quotes.
            utf8Builder.AppendFormat("{0}\"{1}\",\"result\":\"", responsePrefix, id.ToString());

            utf8Builder.AppendLiteral(result);

            utf8Builder.Append("\"}");

            // The span points into utf8Builder's buffer, so the next Clear and write on this
            // parser overwrites it.
            return utf8Builder.AsSpan();
        }

        public ReadOnlySpan<byte> FormatResponse(object id, object result)
        {
            utf8Builder.Clear();

            // Only an exact object[] takes the array path. Any other type, including string[],
            // goes to the ToString branch.
            if (result.GetType() == typeof(object[]))
            {
                utf8Builder.AppendFormat("{0}\"{1}\",\"result\":", responsePrefix, id.ToString());

                object[] array = (object[])result;
                // An empty array writes [] and the loop does not run. For {true, "a", 3}, the loop
                // writes [true,"a",3], opening the bracket at i == 0 and closing it after the last
                // element.
                if (array.Length == 0)
                {
                    utf8Builder.Append("[]");
                }
                for (int i = 0; i < array.Length; i++)
                {
                    if (i == 0)
                    {
                        utf8Builder.Append('[');
                    }

                    // A null element fails here, at GetType.
                    Type type = array[i].GetType();

                    if (type == typeof(bool))
                    {
                        AppendBool(utf8Builder, (bool)array[i]);
                    }
                    else if (type == typeof(string))
                    {
                        AppendString(utf8Builder, (string)array[i]);
                    }
                    else if (type == typeof(int))
                    {
                        AppendInt(utf8Builder, (int)array[i]);
                    }
                    else
                    {
                        // Element types other than bool, string and int, such as float or long,
                        // raise this exception.
                        throw new Exception("Unexpted result value type");
                    }

                    if (i != (array.Length - 1))
                    { utf8Builder.Append(','); }
                    else
                    {
                        utf8Builder.Append(']');
                    }
                }
            }
            else
            {
                // A non-array result is written through ToString inside quotes, so an int 7 comes
                // out as "7".
                utf8Builder.AppendFormat("{0}\"{1}\",\"result\":\"{2}\"", responsePrefix, id.ToString(), result.ToString());
            }

            utf8Builder.Append("}");

            return utf8Builder.AsSpan();
        }

        private void AppendBool(Utf8ValueStringBuilder builder, bool value)
        {
            if (value == false)
            {
                utf8Builder.Append("false");
                return;
            }

            if (value == true)
            {
                utf8Builder.Append("true");
            }
        }

        private void AppendString(Utf8ValueStringBuilder builder, string value)
        {
            utf8Builder.Append('"');
            utf8Builder.Append(value);
            utf8Builder.Append('"');
        }

        private void AppendInt(Utf8ValueStringBuilder builder, int value)
        {
            utf8Builder.Append(value.ToString());
        }

        /// <summary>
        /// The dictionary comes from TinyDictionaryPool and goes back to it, cleared, once the text
        /// is written.
        /// </summary>
        public string FormatResult(object id, object result)
        {
            Dictionary<string, object> dictionary = TinyDictionaryPool.Instance.Get();
            dictionary["jsonrpc"] = "2.0";
            // Unlike the hand-built paths, the id is stored as it is, not converted to a string.
            dictionary["id"] = id;
            dictionary["result"] = result;

            string retStr = PocoJson.Serialize(dictionary);
            dictionary.Clear();
            TinyDictionaryPool.Instance.Return(dictionary);
            return retStr;
        }

        public string FormatJsonResult(object id, string result)
        {
            // A null result fails at GetType here.
            if (result.GetType() != typeof(string))
            {
                throw new Exception("Invalid result");
            }

            stringBuilder ??= new StringBuilder();
            stringBuilder.Clear();

            // The result is inserted without quotes, so it must already be JSON. For id 9 and
            // result [1,2], the output is {"jsonrpc":"2.0","id":"9","result":[1,2]}.
            stringBuilder.AppendFormat("{0}\"{1}\",\"result\":{2}", responsePrefix, id.ToString(), result);
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }

        public string FormatError(object id, IDictionary<string, object> data, Exception exception)
        {
            // Both dictionaries come from TinyDictionaryPool. The outer one holds jsonrpc, id and
            // error; the inner one holds code, message and, only when data is non-null, data.
            Dictionary<string, object> dictionary = TinyDictionaryPool.Instance.Get();
            dictionary["jsonrpc"] = "2.0";
            dictionary["id"] = id;

            Dictionary<string, object> dictionary2 = TinyDictionaryPool.Instance.Get();
            dictionary2["code"] = 1;
            // The code is always 1. Exception.ToString gives the exception type, message and stack
            // trace, not just the message.
            dictionary2["message"] = exception.ToString();

            if (data != null)
            {
                dictionary2["data"] = data;
            }

            dictionary["error"] = dictionary2;

            // Serialization has to finish before either dictionary is cleared, because the outer
            // dictionary holds the inner one under error.
            string retStr = PocoJson.Serialize(dictionary);
            dictionary2.Clear();
            TinyDictionaryPool.Instance.Return(dictionary2);
            dictionary.Clear();
            TinyDictionaryPool.Instance.Return(dictionary);
            return retStr;
        }

        /// <summary>
        /// Registering an existing name replaces the earlier delegate.
        /// </summary>
        public void RegisterMethod(string name, RpcMethod method)
        {
            rpcMethods[name] = method;
        }
    }
}
