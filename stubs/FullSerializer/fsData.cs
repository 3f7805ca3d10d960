/*
 * Stands in for FullSerializer's fsData (a parsed JSON value), fsResult (the outcome of a step),
 * fsJsonParser and fsJsonPrinter. The JSON itself is held and written by Newtonsoft.Json.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public sealed class fsData
    {
        internal readonly JToken Token;

        internal fsData(JToken token)
        {
            Token = token;
        }
    }

    public struct fsResult
    {
        private readonly string error;

        private fsResult(string error)
        {
            this.error = error;
        }

        public static readonly fsResult Success = new fsResult(null);

        public static fsResult Fail(string error)
        {
            return new fsResult(error ?? "failed");
        }

        public bool Failed { get { return error != null; } }

        /// <summary>Throws when the step failed.</summary>
        public fsResult AssertSuccess()
        {
            if (Failed)
            {
                throw new Exception("FullSerializer: " + error);
            }
            return this;
        }

        /// <summary>This replacement gives no warnings, so this is AssertSuccess.</summary>
        public fsResult AssertSuccessWithoutWarnings()
        {
            return AssertSuccess();
        }
    }

    public static class fsJsonParser
    {
        public static fsResult Parse(string input, out fsData data)
        {
            data = null;
            if (string.IsNullOrEmpty(input))
            {
                return fsResult.Fail("no JSON to parse");
            }
            try
            {
                data = new fsData(JToken.Parse(input));
                return fsResult.Success;
            }
            catch (JsonException ex)
            {
                return fsResult.Fail(ex.Message);
            }
        }
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data)
        {
            return data == null ? "null" : data.Token.ToString(Formatting.None);
        }
    }
}
