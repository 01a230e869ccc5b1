using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;

namespace dalridex.Wordpress
{
    /// <summary>
    /// Web requests and JSON reading shared by every API call.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Starts a GET of url on a new WebClient; completed is called with the answer.
        /// </summary>
        public static void Download(DownloadStringCompletedEventHandler completed, string url)
        {
            WebClient wc = new WebClient();
            wc.DownloadStringCompleted += completed;
            wc.DownloadStringAsync(new Uri(url));
        }

        /// <summary>
        /// Starts a POST of data to url on a new WebClient; completed is called with the answer.
        /// </summary>
        public static void Upload(UploadStringCompletedEventHandler completed, string url, string data)
        {
            WebClient wc = new WebClient();
            wc.UploadStringCompleted += completed;
            wc.UploadStringAsync(new Uri(url), data);
        }

        /// <summary>
        /// Reads a JSON answer into the data type T.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
