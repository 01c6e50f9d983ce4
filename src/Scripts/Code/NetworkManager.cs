/*
 * Static lookups for network time, public IP and a location field for an IP. Each one sends an
 * uncached GET through HttpWebRequest and awaits it with Task.Factory.FromAsync. Any exception is
 * caught and turned into DateTime.MinValue or an empty string, so callers have to test for those
 * values. The string returned by GetIP is the kind of input GetLocationCode takes.
 */
using System;
using UnityEngine;
using System.Net;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Threading.Tasks;

public class NetworkManager
{
    /// <summary>
    /// 获取网络时间
    /// </summary>
    public async static Task<DateTime> GetTimeAsync()
    {
        // MinValue doubles as the failure result.
        DateTime dt = DateTime.MinValue;
        try
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://www.microsoft.com");
            webRequest.Method = "GET";
            webRequest.Accept = "text/html, application/xhtml+xml, */*";
            webRequest.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            // FromAsync wraps the Begin/End pair in an awaitable task, so waiting for the response
            // does not block the caller.
            HttpWebResponse response = (HttpWebResponse)await Task.Factory.FromAsync(webRequest.BeginGetResponse, webRequest.EndGetResponse, null);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                string todaysDates = response.Headers["date"];
                // The Date header is parsed with the invariant culture and a fixed English day and
                // month pattern. AssumeUniversal reads it as UTC, and because AdjustToUniversal is
                // not set, the result comes back converted to local time.
                dt = DateTime.ParseExact(todaysDates, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",CultureInfo.InvariantCulture.DateTimeFormat,DateTimeStyles.AssumeUniversal);
            }
            else
            {
                //通过获取spring timestamp获取网络时间
                WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
                // Polls with Task.Yield until the WWW request completes, instead of blocking.
                while (!www.isDone)
                    await Task.Yield();
                // Skips the first two characters of the body and reads the rest as milliseconds
                // after the epoch, so 86400000 gives one day after it.
                string timestamp = www.text.Substring(2);
                www.Dispose();
                // The epoch is converted to local time first, so this branch also returns a local
                // time.
                DateTime dt2 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                dt = dt2.AddMilliseconds(Convert.ToDouble(timestamp));
            }
            response.Close();
        }
        catch (Exception)
        {
            return DateTime.MinValue;
        }
        return dt;
    }

    /// <summary>
    /// 获取IP
    /// </summary>
    public async static Task<string> GetIP()
    {
        try
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://icanhazip.com/");
            webRequest.Method = "GET";
            webRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            HttpWebResponse response = (HttpWebResponse)await Task.Factory.FromAsync(webRequest.BeginGetResponse, webRequest.EndGetResponse, null);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                StreamReader reader = new StreamReader(response.GetResponseStream());
                // The body is returned exactly as read, without trimming.
                string ip = reader.ReadToEnd();
                reader.Close();
                response.Close();
                return ip;
            }
            else
            {
                response.Close();
                return string.Empty;
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 获取地理位置
    /// </summary>
    public async static Task<string> GetLocationCode(string ip)
    {
        try
        {
            // The ip argument is appended to the path unchanged.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://ip-api.com/xml/" + ip);
            webRequest.Method = "GET";
            webRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            HttpWebResponse response = (HttpWebResponse)await Task.Factory.FromAsync(webRequest.BeginGetResponse, webRequest.EndGetResponse, null);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string xmlText = reader.ReadToEnd();
                reader.Close();
                response.Close();
                XmlDocument xml = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities.
                xml.XmlResolver = null;
                xml.LoadXml(xmlText);
                var list = xml.GetElementsByTagName("query");
                // Returns the inner text of the third child of the first query element. If that
                // element or child is missing, the access throws and the catch returns an empty
                // string.
                return list[0].ChildNodes[2].InnerText;
            }
            else
            {
                response.Close();
                return string.Empty;
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

}
