/*
 * Reads the current time from an HTTP server's Date response header and caches it in a static
 * field. SetTime fetches it with retries, and GetTime returns whatever was last stored, so SetTime
 * must run first.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Globalization;
using UnityEngine;

public class IdleTime
{
    static DateTime dateTime;

    static System.DateTime GetNistTime()
    {
        try
        {
            var request = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
            var response = request.GetResponse();
            string dateString = response.Headers["date"];
            response.Close();
            // AssumeUniversal makes the parse treat the header's GMT time as UTC.
            return DateTime.ParseExact(dateString, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AssumeUniversal);
        }
        catch(Exception ex)
        {
            UnityEngine.Debug.Log(ex.ToString());
            // Year 1000 is the failure marker that SetTime checks for.
            return new System.DateTime(1000, 1, 1);
        }
    }

    public static bool SetTime() {
        int c_tries = 20;
        for (int i = 0; i < c_tries; i++)
        {
            // Each failed attempt leaves the year-1000 marker in dateTime, so after twenty
            // failures GetTime returns that marker.
            dateTime = GetNistTime();
            if (dateTime.Year != 1000)
            {
                UnityEngine.Debug.Log("Got DateTime: " + dateTime);
                return true;
            }
        }
        UnityEngine.Debug.Log("Unable to retrieve DateTime!");
        return false;
    }

    public static System.DateTime GetTime()
    {
        return dateTime;
    }
}
