// Stand-in for the Google Calendar API v3 client: the service, Events.List and the event types that
// the Bravaria app reads, on the served Google.Apis request machinery.
using System;
using System.Collections.Generic;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public CalendarService(Initializer initializer) : base(initializer)
        {
            Events = new EventsResource(this);
        }

        public virtual EventsResource Events { get; }

        public override IList<string> Features => new string[0];
        public override string Name => "calendar";
        public override string BaseUri => BaseUriOverride ?? "https://www.googleapis.com/calendar/v3/";
        public override string BasePath => "calendar/v3/";
        public override string BatchUri => "https://www.googleapis.com/batch/calendar/v3";
        public override string BatchPath => "batch/calendar/v3";
    }

    public class EventsResource
    {
        readonly IClientService service;

        public EventsResource(IClientService service) => this.service = service;

        public virtual ListRequest List(string calendarId) => new ListRequest(service, calendarId);

        public class ListRequest : ClientServiceRequest<Events>
        {
            public ListRequest(IClientService service, string calendarId) : base(service)
            {
                CalendarId = calendarId;
                InitParameters();
            }

            public enum OrderByEnum
            {
                [StringValue("startTime")]
                StartTime,
                [StringValue("updated")]
                Updated
            }

            [RequestParameter("calendarId", RequestParameterType.Path)]
            public virtual string CalendarId { get; }

            [RequestParameter("timeMin", RequestParameterType.Query)]
            public virtual DateTime? TimeMin { get; set; }

            [RequestParameter("timeMax", RequestParameterType.Query)]
            public virtual DateTime? TimeMax { get; set; }

            [RequestParameter("singleEvents", RequestParameterType.Query)]
            public virtual bool? SingleEvents { get; set; }

            [RequestParameter("orderBy", RequestParameterType.Query)]
            public virtual OrderByEnum? OrderBy { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "calendars/{calendarId}/events";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("calendarId", new Parameter { Name = "calendarId", IsRequired = true, ParameterType = "path" });
                // Only four query parameters are registered here; the library's Events.list
                // request also declares others, such as maxResults, pageToken and q.
                foreach (var nombre in new[] { "timeMin", "timeMax", "singleEvents", "orderBy" })
                    RequestParameters.Add(nombre, new Parameter { Name = nombre, IsRequired = false, ParameterType = "query" });
            }
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    /// <summary>
    /// Only items and ETag are kept; the library's Events also has nextPageToken, so a long list
    /// cannot be paged through this stub.
    /// </summary>
    public class Events : IDirectResponseSchema
    {
        [JsonProperty("items")]
        public virtual IList<Event> Items { get; set; }

        public virtual string ETag { get; set; }
    }

    public class Event
    {
        [JsonProperty("summary")]
        public virtual string Summary { get; set; }

        [JsonProperty("description")]
        public virtual string Description { get; set; }

        [JsonProperty("htmlLink")]
        public virtual string HtmlLink { get; set; }

        [JsonProperty("start")]
        public virtual EventDateTime Start { get; set; }

        [JsonProperty("end")]
        public virtual EventDateTime End { get; set; }
    }

    public class EventDateTime
    {
        [JsonProperty("dateTime")]
        public virtual DateTime? DateTime { get; set; }

        [JsonProperty("date")]
        public virtual string Date { get; set; }
    }
}
