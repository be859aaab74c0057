using System;
using System.Net.Http;
using UnityEngine;

public static class TimeOnlineFunctions {

	// Unix time from the Date header of the AppTimeServerUrl answer; -1 when unset or unreachable
	public static long GetOnlineUnixTime () {
		string url = PlayerPrefs.GetString("AppTimeServerUrl");
		if (string.IsNullOrEmpty(url)) {
			return -1;
		}
		try {
			using (HttpClient client = new HttpClient()) {
				client.Timeout = TimeSpan.FromSeconds(5);
				using (HttpResponseMessage response = client.GetAsync(url).Result) {
					DateTimeOffset? date = response.Headers.Date;
					if (date == null) {
						return -1;
					}
					return date.Value.ToUnixTimeSeconds();
				}
			}
		} catch (Exception) {
			return -1;
		}
	}
}
