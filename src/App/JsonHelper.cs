/*
 * Converts objects to and from JSON text and BSON with Newtonsoft.Json, building a default
 * JsonSerializer on each stream call. Only FromJson guards its input: empty or malformed text
 * yields default(T).
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Diagnostics;
using System.IO;
using Zennorio.Client.Enums;

namespace App
{
    public static class JsonHelper
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception ex)
            {
                // A parse failure is traced with a string-table prefix plus the exception message,
                // and breaks into any attached debugger before returning default(T).
                TraceWriter.WriteTrace(ProgramTraceType.JsonError, StringTable.GetString(1174085) + ex.Message);
                if (Debugger.IsAttached)
                    Debugger.Break();
                return default(T);
            }
        }

        public static string ToJson<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static void WriteBson<T>(Stream stream, T value)
        {
            // Disposing the writer also closes the caller's stream by default.
            using (BsonDataWriter bsonDataWriter = new BsonDataWriter(stream))
            {
                JsonSerializer jsonSerializer = new JsonSerializer();
                jsonSerializer.Serialize(bsonDataWriter, value);
            }
        }

        public static void WriteJson<T>(Stream stream, T value)
        {
            // Disposing the StreamWriter closes the passed stream too.
            using (StreamWriter streamWriter = new StreamWriter(stream))
            {
                using (JsonTextWriter jsonTextWriter = new JsonTextWriter(streamWriter))
                {
                    JsonSerializer jsonSerializer = new JsonSerializer();
                    jsonSerializer.Serialize(jsonTextWriter, value);
                    jsonTextWriter.Flush();
                }
            }
        }

        public static T ReadBson<T>(MemoryStream stream)
        {
            using (BsonDataReader bsonDataReader = new BsonDataReader(stream))
            {
                JsonSerializer jsonSerializer = new JsonSerializer();
                // Reading starts at the stream's current position.
                return jsonSerializer.Deserialize<T>(bsonDataReader);
            }
        }
    }
}
