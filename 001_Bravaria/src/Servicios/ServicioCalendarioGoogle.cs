using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using System;
using System.Threading.Tasks;

namespace Bravaria.Servicios
{
    /// <summary>
    /// Reads the association's events from the Google Calendar API.
    /// </summary>
    public class ServicioCalendarioGoogle
    {
        const string idCalendario = "CALENDAR_ID@group.calendar.google.com";

        /// <summary>
        /// Single events between the two dates, ordered by start.
        /// </summary>
        public async Task<Events> DameEventos(DateTime desdeFecha, DateTime hastaFecha)
        {
            var servicio = new CalendarService(new BaseClientService.Initializer
            {
                ApiKey = "GOOGLE_API_KEY",
                ApplicationName = "Bravaria",
                // Unset, the library's own address is used.
                BaseUri = Environment.GetEnvironmentVariable("BRAVARIA_CALENDARIO_URL")
            });
            var peticion = servicio.Events.List(idCalendario);
            peticion.TimeMin = desdeFecha;
            peticion.TimeMax = hastaFecha;
            peticion.SingleEvents = true;
            peticion.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;
            return await peticion.ExecuteAsync();
        }
    }
}
