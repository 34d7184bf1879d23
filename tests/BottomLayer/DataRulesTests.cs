using System;
using System.IO;
using App;
using Xunit;
using Zennorio.Client.Models.Svc;

namespace Zennorio.Tests.BottomLayer
{
    /// <summary>The JSON, distance and date rules that server answers and stored state rest on.</summary>
    public class DataRulesTests
    {
        [Fact]
        public void Unreadable_json_gives_the_default_instead_of_throwing()
        {
            Assert.Null(JsonHelper.FromJson<CommandResult>("{not json"));
            Assert.Null(JsonHelper.FromJson<CommandResult>(""));
            Assert.Equal(7, JsonHelper.FromJson<CommandResult>("{\"Code\":7}").Code);
        }

        [Fact]
        public void Bson_written_by_the_helper_reads_back()
        {
            var written = new MemoryStream();
            JsonHelper.WriteBson(written, new CommandResult { Code = 42, Message = "m" });
            var read = JsonHelper.ReadBson<CommandResult>(new MemoryStream(written.ToArray()));
            Assert.Equal(42, read.Code);
            Assert.Equal("m", read.Message);
        }

        [Fact]
        public void Distance_is_great_circle_in_kilometres_or_miles()
        {
            var origin = new Vector2D { X = 0, Y = 0 };
            var oneDegreeEast = new Vector2D { X = 0, Y = 1 };
            Assert.Equal(111.19, GeoDistance.GetDistance(origin, oneDegreeEast, DistanceUnit.Kilometers), 2);
            Assert.Equal(69.12, GeoDistance.GetDistance(origin, oneDegreeEast, DistanceUnit.Miles), 2);
            Assert.Equal(0, GeoDistance.GetDistance(origin, origin, DistanceUnit.Miles));
        }

        [Fact]
        public void Dates_round_trip_through_unix_seconds_and_the_exact_format()
        {
            var noon = DateTimeHelper.UtcDateTime(2024, 2, 29, 12, 0, 0);
            long seconds = DateTimeHelper.ToUnixSeconds(noon);
            Assert.Equal(1709208000, seconds);
            Assert.Equal(noon, DateTimeHelper.FromUnixSeconds(seconds));
            Assert.Equal("2024-02-29 12:00:00", DateTimeHelper.FormatUnixDate(seconds));
            Assert.Null(DateTimeHelper.ParseExactOrNull("29/02/2024 12:00"));
            Assert.Equal(DateTime.MinValue, DateTimeHelper.ParseDateOrMin("not a date"));
        }
    }
}
