/*
 * Describes a venue map marker with event and ticket counts and coordinates, keyed by id in
 * SQLite. The trigonometric properties recompute the cosine and sine of latitude and longitude, in
 * radians, on every read. A shared sentinel with Id -1 stands for no venue.
 */
using System;
using Newtonsoft.Json;
using SQLite;
namespace ObneRia.Core.Models
{
    public class MapVenue
    {
        private double costlat;
        private double sinlat;
        private double coslng;
        private double sinlng;

        [JsonIgnore]
        static MapVenue emptyMapVenue;

        [PrimaryKey]
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("ticketCount")]
        public int TicketCount { get; set; }
        [JsonProperty("hasTickets")]
        public bool HasTickets { get; set; }
        [JsonProperty("eventCount")]
        public int EventCount { get; set; }
        [JsonProperty("hasEvents")]
        public bool HasEvents { get; set; }
        [JsonProperty("lat")]

        public double Latitude { get; set; }
        [JsonProperty("lng")]
        public double Longitude { get; set; }
        /// <summary>
        /// Converts degrees to radians: 180 gives π, and 90 gives π/2.
        /// </summary>
        public static double deg2rad(double deg) {
            return deg * Math.PI / 180.0;
        }

        /// <summary>
        /// Each read recomputes from Latitude. For a latitude of 60 this returns cos(π/3) = 0.5.
        /// </summary>
        public double COSLAT {
            get {
                return (Math.Cos(deg2rad(Latitude)));
            }
            set {
                costlat = value;
            }
        }

        public double SINLAT {
            get {
                return (Math.Sin(deg2rad(Latitude)));
            }
            set {
                sinlat = value;
            }
        }

        public double COSLNG {
            get {
                return (Math.Cos(deg2rad(Longitude)));
            }
            set {
                coslng = value;
            }
        }

        public double SINLNG {
            get {
                return (Math.Sin(deg2rad(Longitude)));
            }
            set {
                sinlng = value;
            }
        }

        [JsonIgnore]
        public static MapVenue EmptyMapVenue
        {
            get
            {
                // Created on first access and reused afterwards, so every caller gets the same
                // instance.
                if (emptyMapVenue == null) {
                    emptyMapVenue = new MapVenue() {
                        HasEvents = false,
                        HasTickets = false,
                        Id = -1
                    };
                }
                return emptyMapVenue;
            }
        }
        /// <summary>
        /// Matches by Id alone, so any venue with Id -1 counts as empty, not only the shared
        /// instance. A null venue returns false.
        /// </summary>
        public static bool isEmptyMapVenue(MapVenue venue) {
            if (venue != null && venue.Id == -1) {
                return true;
            }
            return false;

        }
    }

}
