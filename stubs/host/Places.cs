// Stand-in for the phone's location service and the platform geocoder (Maui Essentials' net10.0
// build has no platform part): the last known location is the one the user sets, and reverse
// geocoding finds the nearest place of a small table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Devices.Sensors;

sealed class Places : IGeolocation, IGeocoding
{
	static readonly (double Lat, double Lon, string City, string PostCode, string Area, string Country)[] sTable = {
		(51.5007, -0.1246, "London", "SW1A 0AA", "Greater London", "United Kingdom"),
		(53.4808, -2.2426, "Manchester", "M2 5DB", "Greater Manchester", "United Kingdom"),
		(55.9533, -3.1883, "Edinburgh", "EH1 1YZ", "City of Edinburgh", "United Kingdom"),
		(48.8566, 2.3522, "Paris", "75001", "Paris", "France"),
		(52.5200, 13.4050, "Berlin", "10117", "Berlin", "Germany"),
		(40.7128, -74.0060, "New York", "10007", "New York County", "United States"),
	};

	public Location Current;

	/// <summary>Makes this the device's location service and geocoder.</summary>
	public void Install ()
	{
		typeof (Geolocation).GetMethod ("SetDefault", BindingFlags.Static | BindingFlags.NonPublic).Invoke (null, new object[] { this });
		typeof (Geocoding).GetMethod ("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic).Invoke (null, new object[] { this });
	}

	public Task<Location> GetLastKnownLocationAsync () => Task.FromResult (Current);

	public Task<Location> GetLocationAsync (GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult (Current);

	/// <summary>The places within about 50 km, nearest first.</summary>
	public Task<IEnumerable<Placemark>> GetPlacemarksAsync (double latitude, double longitude)
	{
		var here = new Location (latitude, longitude);
		return Task.FromResult (sTable
			.Select (p => (p, km: Location.CalculateDistance (here, new Location (p.Lat, p.Lon), DistanceUnits.Kilometers)))
			.Where (x => x.km < 50).OrderBy (x => x.km)
			.Select (x => new Placemark {
				Locality = x.p.City, PostalCode = x.p.PostCode, SubAdminArea = x.p.Area, CountryName = x.p.Country,
			}));
	}

	public Task<IEnumerable<Location>> GetLocationsAsync (string address) =>
		Task.FromResult (sTable.Where (p => p.City.Equals (address, StringComparison.OrdinalIgnoreCase)).Select (p => new Location (p.Lat, p.Lon)));

	public bool IsListeningForeground => false;
	public bool IsEnabled => true;
	public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged { add { } remove { } }
	public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed { add { } remove { } }
	public Task<bool> StartListeningForegroundAsync (GeolocationListeningRequest request) => Task.FromResult (false);
	public void StopListeningForeground () { }
}
